extern alias pos;
using System;
using System.IO;
using pos::Norletia;
using Xunit;
using AppHelpers = pos::FenviNia.AppHelpers;

namespace Tests.Pos
{
	// The launcher (Norletia.MainForm) as Program.Main runs it, on a fresh station.
	public class LauncherTests
	{
		[Fact]
		public void AFreshStationStopsAtActivation()
		{
			Environment.SetEnvironmentVariable("CONFX_SETTINGS", Path.Combine(Path.GetTempPath(), "confx-" + Guid.NewGuid().ToString("N")));
			MainForm.ReloadConfig();
			AppHelpers.DeferMessages = true;
			using (MainForm form = new MainForm())
			{
				form.Show();
				System.Windows.Forms.Application.DoEvents();
				Assert.True(Forms.Field<System.Windows.Forms.Control>(form, "setupPanel").Visible);
				Assert.False(Forms.Field<System.Windows.Forms.Control>(form, "launchButton").Enabled);
			}
		}
	}
}
