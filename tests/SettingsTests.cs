using System;
using System.IO;
using System.Windows.Forms;
using LicenseManager;
using Xunit;

namespace LicenseManager.Tests
{
	/// <summary>
	/// Tests of the <see cref="Settings"/> jobs. Each test gets its own local application data
	/// folder through XDG_DATA_HOME, restored afterwards.
	/// </summary>
	public class SettingsTests : IDisposable
	{
		/// <summary>
		/// The XDG_DATA_HOME value before the test.
		/// </summary>
		private readonly string oldDataHome = Environment.GetEnvironmentVariable("XDG_DATA_HOME");

		/// <summary>
		/// The temporary folder of the test.
		/// </summary>
		private readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

		/// <summary>
		/// Initializes a new instance of the <see cref="SettingsTests"/> class.
		/// </summary>
		public SettingsTests()
		{
			Directory.CreateDirectory(folder);
			Environment.SetEnvironmentVariable("XDG_DATA_HOME", folder);
		}

		/// <summary>
		/// Restores XDG_DATA_HOME and removes the temporary folder.
		/// </summary>
		public void Dispose()
		{
			Environment.SetEnvironmentVariable("XDG_DATA_HOME", oldDataHome);
			Directory.Delete(folder, true);
		}

		/// <summary>
		/// Writes a settings file holding the given elements.
		/// </summary>
		private static string WriteSettings(string filename, string elements)
		{
			Directory.CreateDirectory(Path.GetDirectoryName(filename));
			File.WriteAllText(filename, "<?xml version=\"1.0\" encoding=\"utf-8\"?><Settings>" + elements + "</Settings>");
			return filename;
		}

		[Fact]
		public void LoadReadsTypedValues()
		{
			Settings settings = new Settings();
			settings.Load(WriteSettings(Path.Combine(folder, "Settings.xml"),
				"<Value Key=\"AutoRun\">False</Value><Value Key=\"Page\">3</Value><Value Key=\"SerialNumber\">SN-1</Value>" +
				"<Value Key=\"LoginPort\">https</Value><Value Key=\"Page\">5</Value><Item Key=\"NetOnly\">True</Item>" +
				"<Value Key=\"LoginServer\">login.local</Value>"));

			Assert.False(settings.AutoRun);
			// Page appears twice and the later value, 5, is expected. The Item element is expected
			// to be ignored, so NetOnly stays false.
			Assert.Equal(5, settings.Page);
			Assert.Equal("SN-1", settings.SerialNumber);
			// The port name "https" is expected to read as 443.
			Assert.Equal(443, settings.LoginPort);
			Assert.False(settings.NetOnly);
			// LoginUseSsl defaults to true, yet a loaded file without that key is expected to
			// leave it false.
			Assert.False(settings.LoginUseSsl);
		}

		[Fact]
		public void LoadOfMissingFileKeepsDefaults()
		{
			Settings settings = new Settings();
			settings.Load(Path.Combine(folder, "missing.xml"));

			Assert.True(settings.AutoRun);
			Assert.True(settings.LoginUseSsl);
		}

		[Fact]
		public void LoadReadsTheFileOfTheEdition()
		{
			string academic = Application.StartupPath + "\\Rebro-A.exe";
			string standard = Application.StartupPath + "\\Rebro.exe";
			string settingsFolder = folder + "\\TALDEVIA Systems\\Rebro LicenseManager\\";
			// The folder names 29 and 20 match the fid values GetRebroExePath reports for the
			// academic and standard executables.
			WriteSettings(settingsFolder + "29\\Settings.xml", "<Value Key=\"Page\">29</Value>");
			WriteSettings(settingsFolder + "20\\Settings.xml", "<Value Key=\"Page\">20</Value>");
			try
			{
				File.WriteAllText(academic, "");
				Settings settings = new Settings();
				settings.Load();
				Assert.Equal(29, settings.Page);

				// The academic executable still exists here, yet the standard edition's folder is
				// expected.
				File.WriteAllText(standard, "");
				settings = new Settings();
				settings.Load();
				Assert.Equal(20, settings.Page);
			}
			finally
			{
				// The dummy executables sit in the startup folder, outside the temporary folder,
				// so Dispose would not remove them.
				File.Delete(academic);
				File.Delete(standard);
			}
		}

		[Fact]
		public void PasswordsComeBackAsSet()
		{
			Settings settings = new Settings();
			settings.Password = "pässwort-パスワード";
			settings.LoginPassword = "ログイン-secret";
			Assert.Equal("pässwort-パスワード", settings.Password);
			Assert.Equal("ログイン-secret", settings.LoginPassword);

			settings.Password = "";
			Assert.Equal("", settings.Password);

			settings.Load(WriteSettings(Path.Combine(folder, "Settings.xml"),
				"<Value Key=\"Password\">not base64!</Value><Value Key=\"LoginPassword\">not base64!</Value>"));
			// A stored password that cannot be decoded is expected to read back as empty rather
			// than throw.
			Assert.Equal("", settings.Password);
			Assert.Equal("", settings.LoginPassword);
		}

		[Fact]
		public unsafe void GetRebroExePathFollowsPriority()
		{
			Settings settings = new Settings();
			settings.Electric = true;
			settings.Academic = true;
			string exePath = null;
			int fid = 0;

			// A true first argument wins over both Electric and Academic. fid is passed by
			// pointer, hence unsafe.
			settings.GetRebroExePath(true, ref exePath, &fid);
			Assert.Equal(Application.StartupPath + "\\Rebro-D.exe", exePath);
			Assert.Equal(40, fid);

			settings.GetRebroExePath(false, ref exePath, &fid);
			Assert.Equal(Application.StartupPath + "\\Rebro-E.exe", exePath);
			Assert.Equal(24, fid);

			settings.Electric = false;
			settings.GetRebroExePath(false, ref exePath, &fid);
			Assert.Equal(Application.StartupPath + "\\Rebro-A.exe", exePath);
			Assert.Equal(29, fid);

			settings.Academic = false;
			settings.GetRebroExePath(false, ref exePath, &fid);
			Assert.Equal(Application.StartupPath + "\\Rebro.exe", exePath);
			Assert.Equal(20, fid);
		}

		[Fact]
		public void HaspSettingKeepsTheServerAddress()
		{
			string server = "old";
			Assert.True(Settings.LoadHaspSetting(ref server));
			// With no Sentinel folder present, loading still succeeds and clears the server.
			Assert.Equal("", server);

			Directory.CreateDirectory(folder + "\\SafeNet Sentinel\\Sentinel LDK");
			Assert.True(Settings.SaveHaspSetting("ライセンス.example"));
			Assert.True(Settings.LoadHaspSetting(ref server));
			Assert.Equal("ライセンス.example", server);

			Assert.True(Settings.SaveHaspSetting(""));
			Assert.True(Settings.LoadHaspSetting(ref server));
			Assert.Equal("", server);

			// Dispose restores the variable afterwards. Saving is expected to fail when the base
			// folder is missing.
			Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(folder, "missing"));
			Assert.False(Settings.SaveHaspSetting("ライセンス.example"));
		}
	}
}
