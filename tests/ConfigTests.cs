/*
 * Tests that Config keeps its settings in VME\config.xml under the folder the registry names as
 * Common Documents, so that a second Config, or one loaded after a hand-written file, sees them.
 * The constructor makes a unique temp folder with a VME subfolder and points the HKLM Shell
 * Folders value at it, which needs write access to HKLM. Dispose deletes the folder. The loaded
 * helper returns a Config that has read the file, as the example program does at start.
 */
namespace VMEManagerx64.Tests
{
	using System;
	using System.IO;
	using Microsoft.Win32;
	using Xunit;

	/// <summary>
	/// Each test points "Common Documents" in the registry at a fresh folder that holds VME\.
	/// </summary>
	public class ConfigTests : IDisposable
	{
		private readonly string sShare;
		private readonly string sFile;

		public ConfigTests()
		{
			this.sShare = Path.Combine(Path.GetTempPath(), "vme-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Path.Combine(this.sShare, "VME"));
			this.sFile = Path.Combine(this.sShare, "VME", "config.xml");
			using(RegistryKey oKey = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\explorer\Shell Folders"))
			{
				oKey.SetValue("Common Documents", this.sShare);
			}//end using
		}

		public void Dispose()
		{
			Directory.Delete(this.sShare, true);
		}

		private Config loaded()
		{
			Config oConfig = new Config();
			oConfig.loadConfigFile();
			return oConfig;
		}

		[Fact]
		public void settingsSavedByOneConfigAreLoadedByAnother()
		{
			Config oConfig = new Config();
			// getPath is expected to give the share, then VME, then a trailing backslash.
			Assert.Equal(this.sShare + "\\VME\\", oConfig.getPath());
			oConfig.setEncodingPort(8181);
			oConfig.setVMEPort(6060);
			oConfig.setLive(false);
			oConfig.setDefaultProfile("c:\\profiles\\low.prx");
			oConfig.setPrimaryServer("server1");
			oConfig.setPrimaryServerPort(7070);
			oConfig.setScheduleMonitor(true);
			oConfig.setSchedulePath("c:\\schedule");
			oConfig.setScheduleLive(true);
			oConfig.setScheduleFrom("02:00 am");
			oConfig.setScheduleTo("04:00 am");
			oConfig.setScheduleProfile("night");
			oConfig.setScheduleMove(false);
			// The second argument false leaves this change unsaved, so a fresh load still reads
			// false; the setStatus call below writes the file, and the reload after it sees true.
			oConfig.setLibraryMonitor(true, false);
			Assert.False(this.loaded().getLibraryMonitor());
			oConfig.setStatus("idle");

			Config oOther = this.loaded();
			Assert.Equal(8181, oOther.getEncodingPort());
			Assert.Equal(6060, oOther.getVMEPort());
			Assert.False(oOther.getLive());
			Assert.True(oOther.getLibraryMonitor());
			Assert.Equal("c:\\profiles\\low.prx", oOther.getDefaultProfile());
			Assert.Equal("server1", oOther.getPrimaryServer());
			Assert.Equal(7070, oOther.getPrimaryServerPort());
			Assert.True(oOther.getScheduleMonitor());
			Assert.Equal("c:\\schedule", oOther.getSchedulePath());
			Assert.True(oOther.getScheduleLive());
			Assert.Equal("02:00 am", oOther.getScheduleFrom());
			Assert.Equal("04:00 am", oOther.getScheduleTo());
			Assert.Equal("night", oOther.getScheduleProfile());
			Assert.False(oOther.getScheduleMove());
		}

		[Fact]
		public void missingFileGivesDefaultsAndBadValuesTheirFallbacks()
		{
			Config oConfig = this.loaded();
			Assert.Equal(8080, oConfig.getEncodingPort());
			Assert.Equal(5050, oConfig.getVMEPort());
			Assert.True(oConfig.getLive());
			Assert.Equal("", oConfig.getDefaultProfile());
			Assert.Equal("01:00 am", oConfig.getScheduleFrom());
			Assert.True(oConfig.getScheduleMove());

			// 99999999999 does not fit an int, so encodingport keeps its 8080 default, and the
			// unreadable primaryserverport falls back to the vmeport of 6000. The test expects "n"
			// to leave live true while "N" turns schedulemove false.
			File.WriteAllText(this.sFile, "<vme><encodingport value=\"99999999999\"/><vmeport value=\"6000\"/>"
				+ "<primaryserverport value=\"none\"/><live value=\"n\"/><schedulemove value=\"N\"/></vme>");
			oConfig = this.loaded();
			Assert.Equal(8080, oConfig.getEncodingPort());
			Assert.Equal(6000, oConfig.getPrimaryServerPort());
			Assert.True(oConfig.getLive());
			Assert.False(oConfig.getScheduleMove());
		}

		[Fact]
		public void schedulePropsTakeFlagTextAndEmptyLeavesValues()
		{
			Config oConfig = new Config();
			Assert.True(oConfig.setScheduleProps("c:\\in", "05:00 pm", "06:00 pm", "high", "Y", "false", "TRUE"));
			// The empty strings and the null in this call leave the path, times and profile from
			// the first call, as the reload below shows.
			Assert.True(oConfig.setScheduleProps("", null, "", "", "", "maybe", "n"));

			Config oOther = this.loaded();
			Assert.Equal("c:\\in", oOther.getSchedulePath());
			Assert.Equal("05:00 pm", oOther.getScheduleFrom());
			Assert.Equal("06:00 pm", oOther.getScheduleTo());
			Assert.Equal("high", oOther.getScheduleProfile());
			Assert.True(oOther.getScheduleLive());
			Assert.False(oOther.getScheduleMove());
			Assert.False(oOther.getScheduleMonitor());

			// Without the VME folder the file can't be written, and setScheduleProps returns
			// false.
			Directory.Delete(Path.Combine(this.sShare, "VME"), true);
			Assert.False(oConfig.setScheduleProps("c:\\out", "", "", "", "", "", ""));
		}

		[Fact]
		public void statusAndErrorReloadTheFile()
		{
			// The reader loads before the writer saves, so getStatus and getError can return the
			// new values only by reading the file again. That reload also replaces the never-saved
			// profile with the file's empty one.
			Config oReader = this.loaded();
			Config oWriter = new Config();
			oWriter.setStatus("encoding");
			oWriter.setError("disk full");
			oReader.setDefaultProfile("unsaved", false);

			Assert.Equal("encoding", oReader.getStatus());
			Assert.Equal("disk full", oReader.getError());
			Assert.Equal("", oReader.getDefaultProfile());
		}

		[Fact]
		public void primaryServerAndPortFallBack()
		{
			Config oConfig = new Config();
			oConfig.setVMEPort(6001);
			// An empty primary server and a port of 0 come back on load as the machine name and
			// the VME port, 6001 here. The hand-written file below checks the same for values
			// Config never saved.
			oConfig.setPrimaryServer("");
			oConfig.setPrimaryServerPort(0);
			Assert.Equal(Environment.MachineName, this.loaded().getPrimaryServer());
			Assert.Equal(6001, this.loaded().getPrimaryServerPort());

			File.WriteAllText(this.sFile, "<vme><vmeport value=\"6002\"/><primaryserver value=\"\"/><primaryserverport value=\"0\"/></vme>");
			oConfig = this.loaded();
			Assert.Equal(Environment.MachineName, oConfig.getPrimaryServer());
			Assert.Equal(6002, oConfig.getPrimaryServerPort());
		}
	}
}
