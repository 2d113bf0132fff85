/*
 * Drives the installer window through its private fields and buttons. OpenForm sets the static
 * fields the window reads, shows it and defers messages. Each test then fills text boxes, clicks
 * buttons with PerformClick and reads what the handler reported from AppHelpers' pending-message
 * fields, alongside the folder and button state. The folder test answers the modal folder dialog
 * from a timer, because the click blocks until that dialog closes.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using FenviNia;
using Norletia;
using Xunit;

namespace Tests.Installer
{
	// Choosing the install folder and installing or updating a station, through Norletia.InstallerForm as its Main
	// starts it.
	public class InstallerFormTests
	{
		private static void Click(InstallerForm form, string button)
		{
			Forms.Field<Button>(form, button).PerformClick();
		}

		private static InstallerForm OpenForm(bool userMode = false)
		{
			// These are static fields, so they are set before each window is built; otherwise a
			// value from an earlier test would carry over.
			typeof(InstallerForm).GetField("userMode", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, userMode);
			typeof(InstallerForm).GetField("displayName", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, "App1");
			typeof(InstallerForm).GetField("applicationNames", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, new[] { "App1" });
			typeof(InstallerForm).GetField("licenseArgument", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, 26);
			InstallerForm form = new InstallerForm();
			form.Show();
			// The pending message is reset after Show, so anything posted while the window loaded
			// does not count toward a test's asserts.
			AppHelpers.DeferMessages = true;
			AppHelpers.HasPendingMessage = false;
			return form;
		}

		[Fact]
		public void ChoosingAFolderFillsTheFolderField()
		{
			string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "install-" + Guid.NewGuid().ToString("N"))).FullName;
			using (InstallerForm form = OpenForm())
			{
				Forms.Field<FolderBrowserDialog>(form, "folderDialog").SelectedPath = folder;
				// PerformClick blocks while the folder dialog is open, so this timer polls every
				// 300 ms for another open form with an AcceptButton. It clicks that button once,
				// stopping itself first so it does not fire again.
				Timer accept = new Timer { Interval = 300 };
				accept.Tick += (sender, e) =>
				{
					foreach (Form open in Application.OpenForms)
						if (open != form && open.AcceptButton != null)
						{
							accept.Stop();
							open.AcceptButton.PerformClick();
							return;
						}
				};
				accept.Start();
				Click(form, "btnFolder");
				Assert.Equal(folder, Forms.Field<TextBox>(form, "txtFolder").Text);
			}
		}

		[Fact]
		public void InstallEndsInTheLicenceRefusalAndInstallsNothing()
		{
			// The folder is only named, not created, so the Directory.Exists check below shows the
			// refused install wrote nothing.
			string folder = Path.Combine(Path.GetTempPath(), "install-" + Guid.NewGuid().ToString("N"));
			using (InstallerForm form = OpenForm())
			{
				Forms.Field<TextBox>(form, "txtFolder").Text = folder;
				Forms.Field<TextBox>(form, "txtConnectServ").Text = TestDatabase.Server;
				Forms.Field<TextBox>(form, "txtConnectDataBase").Text = TestDatabase.Name;
				Forms.Field<TextBox>(form, "txtConnectUser").Text = TestDatabase.User;
				Forms.Field<TextBox>(form, "txtConnectPassword").Text = TestDatabase.Password;
				Forms.Field<TextBox>(form, "txtLicCompany").Text = "Casa Ana";
				Forms.Field<TextBox>(form, "txtLicBuyer").Text = "Ana";
				Forms.Field<TextBox>(form, "txtLicRUC").Text = "J-123";
				Forms.Field<TextBox>(form, "txtLicPhone").Text = "555 1234";
				Forms.Field<TextBox>(form, "txtLicEMail").Text = "ana";
				Forms.Field<TextBox>(form, "txtLicEMail2").Text = "example.com";
				Click(form, "btnInstall");
				Assert.True(AppHelpers.HasPendingMessage);
				Assert.True(AppHelpers.PendingErrorIcon);
				Assert.Equal("ERROR", AppHelpers.PrimaryCode);
				Assert.False(Directory.Exists(folder));
				Assert.True(Forms.Field<Button>(form, "btnInstall").Enabled);
			}
		}

		[Fact]
		public void InstallWithMissingFieldsIsRefusedBeforeConnecting()
		{
			using (InstallerForm form = OpenForm())
			{
				// A sentinel value: if it is still unchanged after the click, the handler stopped
				// before reaching the step that sets 'ERROR' in the full install test.
				AppHelpers.PrimaryCode = "unchanged";
				Forms.Field<TextBox>(form, "txtConnectServ").Text = "";
				Click(form, "btnInstall");
				Assert.True(AppHelpers.HasPendingMessage);
				Assert.Equal("unchanged", AppHelpers.PrimaryCode);
			}
		}
	
		[Fact]
		public void ChannelLoginWithAnUnknownUserIsRefusedAndInstallStaysDisabled()
		{
			using (InstallerForm form = OpenForm(true))
			{
				Forms.Field<TextBox>(form, "txtLicUser").Text = "nobody";
				Click(form, "btnAccessUser");
				Assert.StartsWith("Usuario no encontrado", AppHelpers.PendingMessage);
				Assert.True(AppHelpers.PendingErrorIcon);
				Assert.False(Forms.Field<Button>(form, "btnInstall").Enabled);
			}
		}
	}
}
