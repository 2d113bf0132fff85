// Shared by the fiscal-printer stand-ins (TfhkaNet, TFHKADIR, FiscalPrinterLibPA, ZFPCOMLib, VmaxCom, AxVMAXOCX,
// FiscalPrinterBematech, FiscalCLAndesDLL, EpsonFPHostControlX): the paper journal a device would print and the
// document counters it keeps. Both live in the folder named by FISCAL_JOURNAL_DIR (default ./FiscalJournal):
// <device>.txt is the journal, <device>.counters the counters, so document numbers go on counting across runs.
using System;
using System.Collections.Generic;
using System.IO;

namespace StandIns
{
	internal sealed class FiscalJournal
	{
		private readonly string device;

		internal FiscalJournal(string device)
		{
			this.device = device;
		}

		internal static string Folder
		{
			get
			{
				string folder = Environment.GetEnvironmentVariable("FISCAL_JOURNAL_DIR");
				return string.IsNullOrEmpty(folder) ? Path.Combine(Environment.CurrentDirectory, "FiscalJournal") : folder;
			}
		}

		private string PathOf(string extension)
		{
			Directory.CreateDirectory(Folder);
			return Path.Combine(Folder, device + extension);
		}

		internal void Write(string text)
		{
			File.AppendAllText(PathOf(".txt"), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "  " + text + Environment.NewLine);
		}

		private Dictionary<string, int> ReadCounters()
		{
			Dictionary<string, int> counters = new Dictionary<string, int>();
			string file = PathOf(".counters");
			if (File.Exists(file))
			{
				foreach (string line in File.ReadAllLines(file))
				{
					int equals = line.IndexOf('=');
					int value;
					if (equals > 0 && int.TryParse(line.Substring(equals + 1), out value))
					{
						counters[line.Substring(0, equals)] = value;
					}
				}
			}
			return counters;
		}

		/// <summary>The last number the counter gave, 0 before the first.</summary>
		internal int Last(string counter)
		{
			int value;
			return ReadCounters().TryGetValue(counter, out value) ? value : 0;
		}

		/// <summary>Counts the counter up by one, keeps it, and returns the new number.</summary>
		internal int Next(string counter)
		{
			Dictionary<string, int> counters = ReadCounters();
			int value;
			counters.TryGetValue(counter, out value);
			counters[counter] = ++value;
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, int> entry in counters)
			{
				lines.Add(entry.Key + "=" + entry.Value);
			}
			File.WriteAllLines(PathOf(".counters"), lines.ToArray());
			return value;
		}

		/// <summary>The number the device is registered under: its model and the port it was opened on.</summary>
		internal string MachineNumber(string port)
		{
			return device + "-" + (port ?? "").Trim();
		}
	}
}
