using System;
using System.Reflection;
using System.Windows.Forms;

[assembly: AssemblyConfiguration("CORECLASS_BRAVIRO")]

namespace Norletia
{
	internal static class Program
	{
		// The POS: `insertLicense <key> <connection string, spaces as %SPC%>` as the installer starts it, or no arguments.
		[STAThread]
		internal static void Main(string[] args)
		{
			if (args.Length == 3 && args[0] == InstallerForm.LicenseCommandName)
			{
				FenviNia.AppHelpers.LicenseId = args[1];
				FenviNia.AppHelpers.LicenseHolder = args[2].Replace("%SPC%", " ");
			}
			Application.Run(new MainForm());
		}
	}
}
