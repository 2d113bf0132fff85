using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using FenviNia;
using Norletia;
using Xunit;

namespace Tests.Installer
{
	// Jobs 32 and 33 through Norletia.InstallerForm, as its Main starts it.
	public class InstallerFormTests
	{
		private static T Field<T>(object form, string name)
		{
			return (T)typeof(InstallerForm).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
		}

		private static void Click(InstallerForm form, string button)
		{
			Field<Button>(form, button).PerformClick();
		}

		private static InstallerForm OpenForm(bool userMode = false)
		{
			typeof(InstallerForm).GetField("userMode", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, userMode);
			typeof(InstallerForm).GetField("displayName", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, "App1");
			typeof(InstallerForm).GetField("applicationNames", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, new[] { "App1" });
			typeof(InstallerForm).GetField("licenseArgument", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, 26);
			InstallerForm form = new InstallerForm();
			form.Show();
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
				Field<FolderBrowserDialog>(form, "folderDialog").SelectedPath = folder;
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
				Assert.Equal(folder, Field<TextBox>(form, "txtFolder").Text);
			}
		}

		[Fact]
		public void InstallEndsInTheLicenceRefusalAndInstallsNothing()
		{
			string folder = Path.Combine(Path.GetTempPath(), "install-" + Guid.NewGuid().ToString("N"));
			using (InstallerForm form = OpenForm())
			{
				Field<TextBox>(form, "txtFolder").Text = folder;
				Field<TextBox>(form, "txtConnectServ").Text = TestDatabase.Server;
				Field<TextBox>(form, "txtConnectDataBase").Text = TestDatabase.Name;
				Field<TextBox>(form, "txtConnectUser").Text = TestDatabase.User;
				Field<TextBox>(form, "txtConnectPassword").Text = TestDatabase.Password;
				Field<TextBox>(form, "txtLicCompany").Text = "Casa Ana";
				Field<TextBox>(form, "txtLicBuyer").Text = "Ana";
				Field<TextBox>(form, "txtLicRUC").Text = "J-123";
				Field<TextBox>(form, "txtLicPhone").Text = "555 1234";
				Field<TextBox>(form, "txtLicEMail").Text = "ana";
				Field<TextBox>(form, "txtLicEMail2").Text = "example.com";
				Click(form, "btnInstall");
				Assert.True(AppHelpers.HasPendingMessage);
				Assert.True(AppHelpers.PendingErrorIcon);
				Assert.Equal("ERROR", AppHelpers.PrimaryCode);
				Assert.False(Directory.Exists(folder));
				Assert.True(Field<Button>(form, "btnInstall").Enabled);
			}
		}

		[Fact]
		public void InstallWithMissingFieldsIsRefusedBeforeConnecting()
		{
			using (InstallerForm form = OpenForm())
			{
				AppHelpers.PrimaryCode = "unchanged";
				Field<TextBox>(form, "txtConnectServ").Text = "";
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
				Field<TextBox>(form, "txtLicUser").Text = "nobody";
				Click(form, "btnAccessUser");
				Assert.StartsWith("Usuario no encontrado", AppHelpers.PendingMessage);
				Assert.True(AppHelpers.PendingErrorIcon);
				Assert.False(Field<Button>(form, "btnInstall").Enabled);
			}
		}
	}
}
