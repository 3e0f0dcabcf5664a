/*
 * Drives VMEncoder against WMEncoderLib's WMEncoder. Each test writes a silent four-second WAV,
 * which that encoder times with TagLibSharp and runs through at real-time pace, then checks the
 * states, percentages, archived copy, log and error text. The field helper reads VMEncoder's
 * private encoder objects by reflection to check what it handed them. Dispose stops any run still
 * going before it deletes the folder.
 */
namespace VMEManagerx64.Tests
{
	using System;
	using System.IO;
	using System.Reflection;
	using System.Text;
	using System.Threading;
	using Xunit;

	/// <summary>
	/// Each test encodes a silent WAV file of four seconds, written to a fresh folder.
	/// </summary>
	public class VMEncoderTests : IDisposable
	{
		private const string sSTANDARDPROFILE = "Windows Media Video 8 for Broadband (NTSC, 1400 Kbps)";
		private readonly string sFolder;
		private readonly string sSource;
		private readonly string sOutput;
		private readonly string sLog;
		private readonly VMEncoder oVMEncoder;

		public VMEncoderTests()
		{
			this.sFolder = Path.Combine(Path.GetTempPath(), "vmencoder-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(this.sFolder);
			this.sSource = Path.Combine(this.sFolder, "source.wav");
			this.sOutput = Path.Combine(this.sFolder, "archive.wmv");
			this.sLog = Path.Combine(this.sFolder, "encoder.log");
			this.writeSource(4);
			this.oVMEncoder = new VMEncoder(this.sLog);
		}

		private void writeSource(int iSeconds)
		{
			// One channel of one-byte samples at 8000 Hz is 8000 bytes a second, so four seconds
			// give 32000.
			int iBytes = 8000 * iSeconds;
			using(BinaryWriter oWriter = new BinaryWriter(File.Create(this.sSource)))
			{
				// RIFF header and PCM format: one channel of 8-bit samples at 8000 Hz.
				oWriter.Write(Encoding.ASCII.GetBytes("RIFF"));
				// The RIFF size counts everything after this field: 4 bytes of WAVE, 24 of fmt
				// chunk and 8 of data header make 36, so four seconds give 32036.
				oWriter.Write(36 + iBytes);
				oWriter.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
				oWriter.Write(16);
				oWriter.Write((short) 1);
				oWriter.Write((short) 1);
				oWriter.Write(8000);
				oWriter.Write(8000);
				oWriter.Write((short) 1);
				oWriter.Write((short) 8);
				oWriter.Write(Encoding.ASCII.GetBytes("data"));
				oWriter.Write(iBytes);
				oWriter.Write(new byte[iBytes]);
			}//end using
		}

		public void Dispose()
		{
			this.oVMEncoder.stopEncode();
			Directory.Delete(this.sFolder, true);
		}

		private object field(string sName)
		{
			return typeof(VMEncoder).GetField(sName, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(this.oVMEncoder);
		}

		private bool start(double nPercentage)
		{
			// Every run uses port 8123 with live on; nPercentage is how far into the source the
			// run begins.
			return this.oVMEncoder.startEncode(this.sSource, nPercentage, 8123, this.sOutput, true, false);
		}

		[Fact]
		public void startsLiveThenStopsAndArchives()
		{
			Assert.True(this.start(0));
			Assert.Equal(VMEncoder.iSTARTED, this.oVMEncoder.getState());
			Assert.Equal(sSTANDARDPROFILE, this.oVMEncoder.getProfileName());
			Assert.Equal(this.sOutput, this.oVMEncoder.getOutputFile());
			WMEncoderLib.WMEncoder oEncoder = (WMEncoderLib.WMEncoder) this.field("oEncoder");
			Assert.Equal(8123, oEncoder.Broadcast.get_PortNumber(WMEncoderLib.WMENC_BROADCAST_PROTOCOL.WMENC_PROTOCOL_HTTP));

			Assert.True(this.oVMEncoder.stopEncode());
			Assert.Equal(VMEncoder.iSTOPPED, this.oVMEncoder.getState());
			Assert.Equal(0, this.oVMEncoder.getPecentDone());
			// WMEncoder copies the source to the archive file when a run stops with auto-archive
			// on, so the output matches the source byte for byte.
			Assert.Equal(File.ReadAllBytes(this.sSource), File.ReadAllBytes(this.sOutput));
			Assert.False(this.oVMEncoder.hasAutoStopped());
			string sLogText = File.ReadAllText(this.sLog);
			Assert.Contains("\t4\tEncoder starting", sLogText);
			Assert.Contains("\t4\tEncoder stopping.", sLogText);
		}

		[Fact]
		public void profileFileGivesItsNameAndAMissingOneTheStandard()
		{
			string sProfile = Path.Combine(this.sFolder, "low.prx");
			// LoadFromFile takes the root element's name attribute, so getProfileName is expected
			// to give Low bandwidth.
			File.WriteAllText(sProfile, "<profile version=\"589824\" name=\"Low bandwidth\"><streamconfig/></profile>");
			this.oVMEncoder.setProfileFile(sProfile);
			Assert.True(this.start(0));
			Assert.Equal("Low bandwidth", this.oVMEncoder.getProfileName());
			Assert.True(this.oVMEncoder.stopEncode());

			// A profile file that does not exist leaves the standard broadband video profile in
			// use.
			this.oVMEncoder.setProfileFile(Path.Combine(this.sFolder, "none.prx"));
			Assert.True(this.start(0));
			Assert.Equal(sSTANDARDPROFILE, this.oVMEncoder.getProfileName());
		}

		[Fact]
		public void startsHalfwayAndStopsByItselfAtTheEnd()
		{
			// Starting at 50 of a four-second source leaves two seconds, after which the auto-stop
			// timer ends the run. The loop waits up to 100 polls of 100 ms, ten seconds in all.
			Assert.True(this.start(50));
			Assert.Equal(50, this.oVMEncoder.getPecentDone());
			for(int i = 0; i < 100 && !this.oVMEncoder.hasAutoStopped(); i++)
			{
				Thread.Sleep(100);
			}//end for
			Assert.True(this.oVMEncoder.hasAutoStopped());
			Assert.Equal(100, this.oVMEncoder.getPecentDone());

			// A source with no duration gives 0, not a number made of a division by zero.
			this.writeSource(0);
			Assert.True(this.start(0));
			Assert.Equal(0, this.oVMEncoder.getPecentDone());
		}

		[Fact]
		public void pauseHoldsThePointAndResumesFromIt()
		{
			Assert.True(this.start(0));
			// 1.3 of 4 seconds is about 32 percent; the 25 to 75 range allows for timing slack.
			Thread.Sleep(1300);
			Assert.True(this.oVMEncoder.pauseUnpause());
			Assert.Equal(VMEncoder.iPAUSED, this.oVMEncoder.getState());
			int iPercentage = this.oVMEncoder.getPecentDone();
			Assert.InRange(iPercentage, 25, 75);
			Thread.Sleep(500);
			// The figure must hold while paused, and resuming must go on from it, not from the
			// start.
			Assert.Equal(iPercentage, this.oVMEncoder.getPecentDone());

			Assert.True(this.oVMEncoder.pauseUnpause());
			Assert.Equal(VMEncoder.iSTARTED, this.oVMEncoder.getState());
			Assert.Equal(iPercentage, this.oVMEncoder.getPecentDone());
			Assert.False(this.oVMEncoder.hasAutoStopped());
		}

		[Fact]
		public void showOrHideEncoderTogglesItsWindow()
		{
			WMEncoderLib.WMEncoderApp oApp = (WMEncoderLib.WMEncoderApp) this.field("oEncoderApp");
			this.oVMEncoder.showOrHideEncoder();
			Assert.True(oApp.Visible);
			this.oVMEncoder.showOrHideEncoder();
			Assert.False(oApp.Visible);
		}

		[Fact]
		public void refusesWhatItCannotDo()
		{
			// A missing source makes the start fail, and getError carries the encoder's error
			// prefix.
			Assert.False(this.oVMEncoder.startEncode(Path.Combine(this.sFolder, "missing.wav"), 0, 8123, this.sOutput, false, false));
			Assert.StartsWith("Windows Media Encoder Error:", this.oVMEncoder.getError());

			Assert.True(this.start(0));
			// A second start during a run is refused as busy. A close during the run only logs a
			// level 3 warning, so the stop below still succeeds.
			Assert.False(this.start(0));
			Assert.StartsWith("VME Error: Encoder is busy", this.oVMEncoder.getError());
			this.oVMEncoder.close();
			Assert.Contains("\t3\tCould not close encoder as it is in use.", File.ReadAllText(this.sLog));
			Assert.True(this.oVMEncoder.stopEncode());

			// Once closed, the encoder refuses to start.
			this.oVMEncoder.close();
			Assert.False(this.start(0));
			Assert.Equal("VME Error: Encoder not ready.", this.oVMEncoder.getError());
		}
	}
}
