namespace VMEManagerx64
{
	using System;

	/// <summary>
	/// Appends lines to a log file: the date and time, the level (2 error, 3 warning,
	/// 4 information) and the message, tab separated.
	/// </summary>
	public class Logging
	{
		/// <summary>
		/// The encoder's state events arrive on another thread, so writes are taken one at a time.
		/// </summary>
		private static readonly object oLOCK = new object();

		public void addToLog(string sLogName, int iLevel, string sMessage)
		{
			lock(Logging.oLOCK)
			{
				System.IO.File.AppendAllText(sLogName, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "\t" + iLevel + "\t" + sMessage + Environment.NewLine);
			}//end lock
		}//end addToLog
	}
}
