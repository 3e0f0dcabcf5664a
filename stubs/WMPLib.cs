// Stand-in for Windows Media Player's COM library (WMPLib), a host program that these machines
// lack. It holds only the members that src/ calls and plays nothing: a media's duration is read
// from its file with TagLibSharp.
namespace WMPLib
{
	public enum WMPOpenState
	{
		wmposUndefined = 0,
		wmposMediaOpen = 13
	}

	public interface IWMPMedia
	{
		/// <summary>
		/// Length in seconds.
		/// </summary>
		double duration { get; }
	}

	public interface IWMPControls
	{
		void stop();
	}

	public class WindowsMediaPlayer : IWMPControls
	{
		private IWMPMedia oCurrentMedia;

		public WMPOpenState openState { get; private set; }
		public IWMPControls controls { get { return this; } }

		public IWMPMedia currentMedia
		{
			get { return this.oCurrentMedia; }
			set
			{
				this.oCurrentMedia = value;
				this.openState = value == null ? WMPOpenState.wmposUndefined : WMPOpenState.wmposMediaOpen;
			}
		}

		/// <summary>
		/// Throws when the file can't be read.
		/// </summary>
		public IWMPMedia newMedia(string sUrl)
		{
			using(TagLib.File oFile = TagLib.File.Create(sUrl))
			{
				return new Media(oFile.Properties.Duration.TotalSeconds);
			}//end using
		}

		public void stop()
		{
		}

		public void close()
		{
		}

		private class Media : IWMPMedia
		{
			internal Media(double nDuration)
			{
				this.duration = nDuration;
			}

			public double duration { get; private set; }
		}
	}
}
