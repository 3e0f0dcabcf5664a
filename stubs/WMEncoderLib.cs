// Stand-in for Windows Media Encoder's COM library (WMEncoderLib), a host program that these
// machines lack. It holds only the members that src/ calls and encodes nothing: a run goes at
// real-time pace over the source's duration, read with TagLibSharp, from the sources' mark-in,
// and every stop archives a copy of the source file.
namespace WMEncoderLib
{
	using System;
	using System.Collections.Generic;

	public enum WMENC_ENCODER_STATE
	{
		WMENC_ENCODER_STARTING = 1,
		WMENC_ENCODER_RUNNING = 2,
		WMENC_ENCODER_STOPPING = 4,
		WMENC_ENCODER_STOPPED = 5
	}

	public enum WMENC_SOURCE_TYPE
	{
		WMENC_AUDIO = 1,
		WMENC_VIDEO = 2
	}

	public enum WMENC_BROADCAST_PROTOCOL
	{
		WMENC_PROTOCOL_HTTP = 1
	}

	public delegate void _IWMEncoderEvents_OnStateChangeEventHandler(WMENC_ENCODER_STATE enumState);

	public interface IWMEncProfile
	{
		string Name { get; }
	}

	public interface IWMEncProfile2 : IWMEncProfile
	{
		void LoadFromFile(string sFileName);
		void LoadFromIWMProfile(IWMEncProfile oProfile);
	}

	public interface WMEncProfile2 : IWMEncProfile2
	{
	}

	public interface IWMEncProfileCollection
	{
		int Count { get; }
		IWMEncProfile Item(int iIndex);
	}

	public interface IWMEncSource
	{
		int MarkIn { get; set; }
		void SetInput(string sInput, string sScheme, string sStreamName);
	}

	public interface IWMEncVideoSource2 : IWMEncSource
	{
	}

	public interface IWMEncSourceGroup
	{
		IWMEncProfile Profile { get; set; }
		IWMEncSource AddSource(WMENC_SOURCE_TYPE enumType);
		short get_SourceCount(WMENC_SOURCE_TYPE enumType);
		IWMEncSource get_Source(WMENC_SOURCE_TYPE enumType, short iIndex);
	}

	public interface IWMEncSourceGroupCollection
	{
		IWMEncSourceGroup Add(string sName);
		IWMEncSourceGroup Item(string sName);
	}

	public interface IWMEncBroadcast
	{
		void set_PortNumber(WMENC_BROADCAST_PROTOCOL enumProtocol, int iPort);
		int get_PortNumber(WMENC_BROADCAST_PROTOCOL enumProtocol);
	}

	public interface IWMEncFile
	{
		string LocalFileName { get; set; }
	}

	public interface IWMEncStatistics
	{
		/// <summary>
		/// Source time encoded in this run, in tens of seconds.
		/// </summary>
		decimal EncodingTime { get; }
	}

	public class WMEncProfile2Class : WMEncProfile2
	{
		public string Name { get; internal set; }

		/// <summary>
		/// A .prx profile is XML, its name in the root element's name attribute.
		/// </summary>
		public void LoadFromFile(string sFileName)
		{
			System.Xml.XmlDocument oDocument = new System.Xml.XmlDocument();
			oDocument.Load(sFileName);
			this.Name = oDocument.DocumentElement.GetAttribute("name");
		}

		public void LoadFromIWMProfile(IWMEncProfile oProfile)
		{
			this.Name = oProfile.Name;
		}
	}

	public class WMEncoderApp
	{
		/// <summary>
		/// Whether the encoder's window is shown; there is no window.
		/// </summary>
		public bool Visible { get; set; }

		public WMEncoder Encoder { get; } = new WMEncoder();
	}

	public class WMEncoder : IWMEncSourceGroupCollection, IWMEncProfileCollection, IWMEncBroadcast, IWMEncFile, IWMEncStatistics
	{
		private static readonly string[] sPROFILES =
		{
			"Windows Media Video 8 for Dial-up Access (28.8 Kbps)",
			"Windows Media Video 8 for Local Area Network (384 Kbps)",
			"Windows Media Video 8 for Broadband (NTSC, 1400 Kbps)",
			"Windows Media Audio 8 for Broadband (128 Kbps)"
		};
		private readonly Dictionary<string, SourceGroup> ocGroups = new Dictionary<string, SourceGroup>();
		private readonly System.Diagnostics.Stopwatch oRunTime = new System.Diagnostics.Stopwatch();
		private System.Threading.Timer oAutoStopTimer;
		private int iRun;
		private int iHttpPort;
		private string sSourceFile;
		private TimeSpan tsToEncode;

		public event _IWMEncoderEvents_OnStateChangeEventHandler OnStateChange;

		public WMENC_ENCODER_STATE RunState { get; private set; } = WMENC_ENCODER_STATE.WMENC_ENCODER_STOPPED;
		public int ErrorState { get { return 0; } }
		public bool EnableAutoArchive { get; set; }
		public bool AutoIndex { get; set; }
		public bool AutoStop { get; set; }
		public string LocalFileName { get; set; }
		public IWMEncSourceGroupCollection SourceGroupCollection { get { return this; } }
		public IWMEncProfileCollection ProfileCollection { get { return this; } }
		public IWMEncBroadcast Broadcast { get { return this; } }
		public IWMEncFile File { get { return this; } }
		public IWMEncStatistics Statistics { get { return this; } }
		public int Count { get { return sPROFILES.Length; } }

		public decimal EncodingTime
		{
			get { return (decimal) Math.Min(this.oRunTime.Elapsed.TotalSeconds, this.tsToEncode.TotalSeconds) / 10; }
		}

		public IWMEncProfile Item(int iIndex)
		{
			return new WMEncProfile2Class { Name = WMEncoder.sPROFILES[iIndex] };
		}

		public IWMEncSourceGroup Add(string sName)
		{
			SourceGroup oGroup = new SourceGroup();
			this.ocGroups.Add(sName, oGroup);
			return oGroup;
		}

		public IWMEncSourceGroup Item(string sName)
		{
			return this.ocGroups[sName];
		}

		public void set_PortNumber(WMENC_BROADCAST_PROTOCOL enumProtocol, int iPort)
		{
			this.iHttpPort = iPort;
		}

		public int get_PortNumber(WMENC_BROADCAST_PROTOCOL enumProtocol)
		{
			return this.iHttpPort;
		}

		public void Reset()
		{
			this.ocGroups.Clear();
		}

		/// <summary>
		/// Takes the first source of the first group, and what is left of it after its mark-in.
		/// </summary>
		public void PrepareToEncode(bool lPrepare)
		{
			Source oSource = null;
			foreach(SourceGroup oGroup in this.ocGroups.Values)
			{
				oSource = oGroup.ocSources[0];
				break;
			}//end foreach
			if(oSource == null)
			{
				throw new InvalidOperationException("No source to encode.");
			}//end if
			this.sSourceFile = oSource.sInput;
			try
			{
				using(TagLib.File oFile = TagLib.File.Create(this.sSourceFile))
				{
					this.tsToEncode = oFile.Properties.Duration - TimeSpan.FromMilliseconds(oSource.MarkIn);
				}//end using
			}
			catch(Exception exc)
			{
				throw new InvalidOperationException("Cannot read the source " + this.sSourceFile + ": " + exc.Message, exc);
			}//end try
			if(this.tsToEncode < TimeSpan.Zero)
			{
				this.tsToEncode = TimeSpan.Zero;
			}//end if
		}

		public void Start()
		{
			int iThisRun;
			lock(this)
			{
				iThisRun = ++this.iRun;
				this.oRunTime.Restart();
				this.RunState = WMENC_ENCODER_STATE.WMENC_ENCODER_RUNNING;
			}//end lock
			this.raiseStateChange(WMENC_ENCODER_STATE.WMENC_ENCODER_RUNNING);
			if(this.AutoStop)
			{
				// A stop at the end of the source comes from this timer's thread, as a real event does.
				this.oAutoStopTimer = new System.Threading.Timer(o => this.stop(iThisRun), null, this.tsToEncode, System.Threading.Timeout.InfiniteTimeSpan);
			}//end if
		}

		public void Stop()
		{
			this.stop(this.iRun);
		}

		/// <summary>
		/// Ends run iTheRun if it still runs; a late timer of an earlier run does nothing.
		/// </summary>
		private void stop(int iTheRun)
		{
			lock(this)
			{
				if(iTheRun != this.iRun || this.RunState != WMENC_ENCODER_STATE.WMENC_ENCODER_RUNNING)
				{
					return;
				}//end if
				this.oRunTime.Stop();
				if(this.oAutoStopTimer != null)
				{
					this.oAutoStopTimer.Dispose();
					this.oAutoStopTimer = null;
				}//end if
				if(this.EnableAutoArchive)
				{
					System.IO.File.Copy(this.sSourceFile, this.LocalFileName, true);
				}//end if
				this.RunState = WMENC_ENCODER_STATE.WMENC_ENCODER_STOPPED;
			}//end lock
			this.raiseStateChange(WMENC_ENCODER_STATE.WMENC_ENCODER_STOPPED);
		}

		private void raiseStateChange(WMENC_ENCODER_STATE enumState)
		{
			_IWMEncoderEvents_OnStateChangeEventHandler oHandler = this.OnStateChange;
			if(oHandler != null)
			{
				oHandler(enumState);
			}//end if
		}

		private class SourceGroup : IWMEncSourceGroup
		{
			internal readonly List<Source> ocSources = new List<Source>();

			public IWMEncProfile Profile { get; set; }

			public IWMEncSource AddSource(WMENC_SOURCE_TYPE enumType)
			{
				Source oSource = new Source(enumType);
				this.ocSources.Add(oSource);
				return oSource;
			}

			public short get_SourceCount(WMENC_SOURCE_TYPE enumType)
			{
				return (short) this.ocSources.FindAll(o => o.enumType == enumType).Count;
			}

			public IWMEncSource get_Source(WMENC_SOURCE_TYPE enumType, short iIndex)
			{
				return this.ocSources.FindAll(o => o.enumType == enumType)[iIndex];
			}
		}

		private class Source : IWMEncVideoSource2
		{
			internal readonly WMENC_SOURCE_TYPE enumType;
			internal string sInput;

			internal Source(WMENC_SOURCE_TYPE enumTheType)
			{
				this.enumType = enumTheType;
			}

			/// <summary>
			/// Where encoding begins, in milliseconds of the source.
			/// </summary>
			public int MarkIn { get; set; }

			public void SetInput(string sInput, string sScheme, string sStreamName)
			{
				this.sInput = sInput;
			}
		}
	}
}
