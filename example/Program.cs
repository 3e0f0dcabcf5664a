namespace VMEManagerx64.Example
{
	using System;

	/// <summary>
	/// Encodes the file named by the first argument into the file named by the second, with the
	/// settings in the VME folder, and prints the percentage done until the encoder stops.
	/// </summary>
	public static class Program
	{
		public static int Main(string[] args)
		{
			Config oConfig = new Config();
			oConfig.loadConfigFile();
			VMEncoder oEncoder = new VMEncoder(oConfig.getPath() + "encoder.log");
			oEncoder.setProfileFile(oConfig.getDefaultProfile());
			FrmProgress oProgress = new FrmProgress();
			oProgress.Show();
			int iResult = 0;
			if(oEncoder.startEncode(args[0], 0, oConfig.getEncodingPort(), args[1], oConfig.getLive(), false))
			{
				int iSteps = 0;
				while(!oEncoder.hasAutoStopped())
				{
					int iPercentage = oEncoder.getPecentDone();
					Console.WriteLine(iPercentage + "%");
					// One step of the bar for every fifth of the source.
					for(; iSteps < iPercentage / 20; iSteps++)
					{
						oProgress.incProgress();
					}//end for
					System.Windows.Forms.Application.DoEvents();
					System.Threading.Thread.Sleep(500);
				}//end while
				Console.WriteLine(oEncoder.getPecentDone() + "%");
			}
			else
			{
				Console.WriteLine(oEncoder.getError());
				iResult = 1;
			}//end if
			oProgress.Close();
			oEncoder.close();
			return iResult;
		}//end Main
	}
}
