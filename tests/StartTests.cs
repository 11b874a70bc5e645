using System.Diagnostics;
using System.Threading;
using LicenseManager;
using Xunit;

namespace LicenseManager.Tests
{
	/// <summary>
	/// Tests of the program's start.
	/// </summary>
	public class StartTests
	{
		/// <summary>
		/// The built program starts and keeps running its hidden main window.
		/// </summary>
		[Fact]
		public void ProgramStartsAndKeepsRunning()
		{
			Process process = Process.Start(new ProcessStartInfo("mono", "\"" + typeof(MainForm).Assembly.Location + "\"") { UseShellExecute = false });
			try
			{
				Thread.Sleep(4000);
				Assert.False(process.HasExited, "the program ended at its start");
			}
			finally
			{
				if (!process.HasExited)
					process.Kill();
				process.WaitForExit();
			}
		}
	}
}
