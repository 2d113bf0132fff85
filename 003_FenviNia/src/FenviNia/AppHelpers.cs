/*
 * Static helpers used across the program for files and processes, message boxes and the wait
 * cursor, text formatting and parsing, and database access. Messages pass through ReportMessage,
 * which always appends to the timeline file and then shows a message box or holds it in
 * PendingMessage, depending on SuppressUi and DeferMessages. Database work goes through
 * SqlFactory: OpenConnection records LastConnectionError, ExecuteCommand records LastError, and
 * reads go through GetDataTableInTransaction, which retries a failed fill once.
 * OpenDatabaseConnection also resets and then fills PrimaryCode and SecondaryCode from the
 * database it opens.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Web;
using System.Windows.Forms;
using Shell32;

namespace FenviNia
{
	internal static partial class AppHelpers
	{
		internal const bool DisabledFlag = false;
		internal const string NullMarker = "**NULL**";
		internal const string DontGenerateMarker = "DONTGENERATE";
		internal const string FieldSeparator = ";ç*;ç*";
		internal const string NewLine = "\r\n";
		internal const string JsLogPrefix = "-**JSLOG**-\r\n";
		/// <summary>
		/// QuoteSql removes this marker from every value it quotes.
		/// </summary>
		internal const string ParamMarker = "**PARAM**";
		internal const string TimestampFormat = "yyyy-MM-ddTHH:mm:ss";
		/// <summary>
		/// Set together with HasPendingMessage and PendingErrorIcon when ShowOrDeferMessage holds a
		/// message back. A later deferred message overwrites this one, and nothing here clears
		/// them.
		/// </summary>
		internal static string PendingMessage = "";
		/// <summary>
		/// Static fields initialize in declaration order, so ApplicationDirectory and
		/// ApplicationFileName depend on this line coming first.
		/// </summary>
		internal static string EntryAssemblyPath = Assembly.GetEntryAssembly().Location;
		internal static string ApplicationDirectory = Path.GetDirectoryName(AppHelpers.EntryAssemblyPath);
		internal static string ApplicationFileName = Path.GetFileName(AppHelpers.EntryAssemblyPath);
		/// <summary>
		/// Written by BeginWaitCursor and restored by EndWaitCursor, so the two calls must be
		/// paired. Nesting them loses the outer cursor.
		/// </summary>
		internal static Cursor SavedCursor;
		internal static bool HasPendingMessage = false;
		internal static bool PendingErrorIcon = false;
		/// <summary>
		/// Owner window for the message boxes that ShowOrDeferMessage shows. When null, the box has
		/// no owner.
		/// </summary>
		internal static Form OwnerForm = null;
		internal static bool DeferMessages = false;
		internal static string ScratchText;
		/// <summary>
		/// PrimaryCode and SecondaryCode are cleared and then filled by OpenDatabaseConnection on
		/// every call.
		/// </summary>
		internal static string PrimaryCode = "";
		internal static string SecondaryCode = "";
		internal static string LicenseId = "";
		internal static string LicenseHolder = "";
		internal static bool RetailModeEnabled = false;
		internal static string UploadFinishedText = "finishUpload";
		/// <summary>
		/// When true, message boxes and cursor changes are skipped, but LogToTimeline still writes.
		/// </summary>
		internal static bool SuppressUi = false;
		/// <summary>
		/// Shared by RandomChars. RandomLetters creates its own generator instead.
		/// </summary>
		internal static Random RandomSource = new Random();
		internal static string AppTitle = "";
		/// <summary>
		/// Set by OpenConnection to the exception message on failure and to "" on success.
		/// </summary>
		internal static string LastConnectionError = "";
		/// <summary>
		/// ExecuteCommand resets this at the start of every call, so it only describes the most
		/// recent command.
		/// </summary>
		internal static string LastError;
		/// <summary>
		/// QuoteSql doubles backslashes only while this is true.
		/// </summary>
		private static bool EscapeBackslashes = false;
		internal static bool ShowDetailedErrors = false;
		/// <summary>
		/// One-shot switch: OpenConnection sends its failure text to the timeline instead of a
		/// message box, then resets this to false after every attempt.
		/// </summary>
		internal static bool UseLogForConnectionErrors = false;
		
		/// <summary>
		/// Win32 call that InstallFonts uses to make a freshly copied font usable in the current
		/// session. It returns the number of fonts added, or 0 on failure.
		/// </summary>
		[DllImport("gdi32.dll", EntryPoint = "AddFontResourceW", SetLastError=true)]
		internal static extern int AddFontResource([In,MarshalAs(UnmanagedType.LPWStr)]string lpszFileName);
		
		/// <summary>
		/// Appends one entry per folder to the process PATH, each built from the executable
		/// directory plus the folder. Only this process and the children it starts see the change.
		/// The new value is returned.
		/// </summary>
		internal static string AppendToPath(params string[] folders)
		{
			string original = Environment.GetEnvironmentVariable("PATH");
			string path = original;
			foreach( string folder in folders )
			{
				string current = path;
				string[] parts = new string[]{
					current,
					";",
					AppHelpers.GetExecutableDirectory(),
					"\\",
					folder
				};
				path = string.Concat(parts);
			}
			Environment.SetEnvironmentVariable("PATH", path, EnvironmentVariableTarget.Process);
			return path;
		}
		
		/// <summary>
		/// Lists only the files at the top level of the directory, not those in subdirectories. A
		/// missing directory throws.
		/// </summary>
		internal static List<string> ListFileNames( string directory, bool fullPath )
		{
			List<string> names = new List<string>();
			DirectoryInfo info = new DirectoryInfo(directory);
			foreach( FileInfo file in info.GetFiles() )
			{
				if( fullPath )
					names.Add(file.FullName);
				else
				names.Add(file.Name);
			}

			return names;
		}
		
		internal static string GetExecutableDirectory()
		{
			// The trailing backslash lets callers append a file name directly.
			return Path.GetDirectoryName(Application.ExecutablePath) + "\\";
		}
		
		/// <summary>
		/// A missing file and an empty file both give "", so callers cannot tell the two apart.
		/// </summary>
		internal static string ReadFileText( string path )
		{
			if( File.Exists(path) )
			{
				return File.ReadAllText(path);
			}
			return "";
		}
		
		/// <summary>
		/// If path has no directory part, GetDirectoryName gives "" and StartProcess falls back to
		/// the application base directory.
		/// </summary>
		internal static void LaunchFile( string path, bool elevated )
		{
			AppHelpers.StartProcess(Path.GetDirectoryName(path), Path.GetFileName(path), "", elevated);
		}
		
		/// <summary>
		/// Starts the file without waiting for it to exit, and does nothing at all if the file does
		/// not exist. Elevation needs UseShellExecute with the "runas" verb. The non-elevated path
		/// starts the process directly.
		/// </summary>
		internal static void StartProcess( string directory, string fileName, string arguments, bool elevated )
		{
			Process process = new Process();
			if( directory == "" )
				directory = AppDomain.CurrentDomain.BaseDirectory;
			process.StartInfo.FileName = directory + "\\" + fileName;
			process.StartInfo.Arguments = arguments;
			process.StartInfo.WorkingDirectory = directory;
			if( !elevated )
				process.StartInfo.UseShellExecute = false;
			else
			{
				process.StartInfo.UseShellExecute = true;
				process.StartInfo.Verb = "runas";
			}
			if( File.Exists(process.StartInfo.FileName) )
				process.Start();
		}
		
		internal static bool ExtractResource( string directory, string resourceName )
		{
			return AppHelpers.ExtractResourceTo(directory, resourceName, resourceName);
		}
		
		/// <summary>
		/// Looks up the manifest resource under the "XSU." prefix and returns false if it is not
		/// there. The output file is created or overwritten with the bytes from a single Read into
		/// the buffer.
		/// </summary>
		internal static bool ExtractResourceTo( string directory, string resourceName, string fileName )
		{
			Stream resource = Assembly.GetExecutingAssembly().GetManifestResourceStream("XSU." + resourceName);
			if( resource == null )
				return false;
			FileStream output = new FileStream(directory + "\\" + fileName, FileMode.Create, FileAccess.Write);
			byte[] buffer = new byte[0x1800000];
			output.Write(buffer, 0, resource.Read(buffer, 0, buffer.Length));
			output.Close();
			resource.Close();
			return true;
		}
		
		/// <summary>
		/// Creates the Shell COM object late-bound and calls its NameSpace method to get a Shell32
		/// Folder for the path.
		/// </summary>
		private static Folder GetShellFolder( string path )
		{
			Type shellType = typeof(Shell);
			object shell = Activator.CreateInstance(shellType);
			return (Folder)shellType.InvokeMember("NameSpace", BindingFlags.InvokeMethod, null, shell, new object[]{ path });
		}
		
		internal static void CopyShellFolder( string source, string destination )
		{
			// The destination is created first so that the shell can resolve it as a namespace
			// folder before CopyHere is called.
			if( !Directory.Exists(destination) )
				Directory.CreateDirectory(destination);
			Folder sourceFolder = AppHelpers.GetShellFolder(source);
			Folder destinationFolder = AppHelpers.GetShellFolder(destination);
			FolderItems items = sourceFolder.Items();
			destinationFolder.CopyHere(items, 20);
		}
		
		/// <summary>
		/// Copies each .TTF file from the relative "Fonts" directory into the Windows Fonts folder,
		/// loads it, and registers it under HKLM. The relative path resolves against the current
		/// working directory. Fonts already present are skipped. Any exception, such as missing
		/// admin rights, is swallowed, so an install can stop partway.
		/// </summary>
		internal static void InstallFonts()
		{
			try
			{
				string[] fontFiles = Directory.GetFiles("Fonts", "*.TTF");
				Microsoft.Win32.RegistryKey fontsKey = Microsoft.Win32.Registry.LocalMachine.CreateSubKey("SOFTWARE\\Microsoft\\Windows NT\\CurrentVersion\\Fonts");
				string fileName;
				string target;
				foreach( string fontFile in fontFiles )
				{
					fileName = Path.GetFileName(fontFile);
					target = Environment.GetEnvironmentVariable("WINDIR") + "\\Fonts\\" + fileName;
					if( !File.Exists(target) )
					{
						File.Copy(fontFile, target);
						AddFontResource(target);
						// Replace is case-sensitive, so only a lowercase ".ttf" is removed from
						// the registry value name.
						fontsKey.SetValue(fileName.Replace(".ttf", ""), fileName);
					}
				}
				fontsKey.Close();
			}
			catch
			{
			}
		}
		
		/// <summary>
		/// Runs a hidden console program and returns its exit code. directory is joined to fileName
		/// with no separator, so it must end in a backslash or be "" (as RegisterOcx passes) so the
		/// program is found by name.
		/// </summary>
		internal static int RunConsoleProcess( string directory, string fileName, string arguments )
		{
			Process process = new Process();
			process.StartInfo.Arguments = arguments;
			process.StartInfo.FileName = directory + fileName;
			process.StartInfo.RedirectStandardOutput = true;
			process.StartInfo.RedirectStandardError = true;
			process.StartInfo.UseShellExecute = false;
			process.StartInfo.WindowStyle = ProcessWindowStyle.Minimized;
			process.StartInfo.WorkingDirectory = AppHelpers.ApplicationDirectory;
			process.Start();
			StreamReader output = process.StandardOutput;
			// Standard output is drained before WaitForExit so the child cannot block on a full
			// output pipe.
			output.ReadToEnd();
			process.WaitForExit();
			return process.ExitCode;
		}
		
		internal static void ReportMessage( string message, bool isError )
		{
			if( !AppHelpers.SuppressUi )
			{
				AppHelpers.LogToTimeline(message);
				// The message is logged in both branches; only the message box depends on
				// SuppressUi.
				AppHelpers.ShowOrDeferMessage(message, isError);
				return;
			}
			AppHelpers.LogToTimeline(message);
		}
		
		internal static void BeginWaitCursor()
		{
			if( AppHelpers.SuppressUi )
				return;
			AppHelpers.SavedCursor = Cursor.Current;
			Cursor.Current = Cursors.WaitCursor;
			return;
		}
		
		internal static void EndWaitCursor()
		{
			if( AppHelpers.SuppressUi )
				return;
			Cursor.Current = AppHelpers.SavedCursor;
			return;
		}
		
		internal static void ShowMessageBox( Form owner, string message, bool isError )
		{
			// Error messages get the Hand icon and all others get Asterisk, always titled with
			// AppTitle.
			MessageBoxIcon icon = MessageBoxIcon.Asterisk;
			if( isError )
				icon = MessageBoxIcon.Hand;
			MessageBox.Show(owner, message, AppHelpers.AppTitle, MessageBoxButtons.OK, icon);
		}
		
		internal static bool ConfirmQuestion( string text, bool literal )
		{
			// When literal is false, the text is wrapped in a Spanish "are you sure you want to
			// ...?" phrase: for example, "salir" becomes "Está seguro que desea salir?". Returns
			// true only for Yes.
			return MessageBox.Show((literal) ? text : ("Está seguro que desea " + text + "?"), AppHelpers.AppTitle, MessageBoxButtons.YesNo) == DialogResult.Yes;
		}
		
		internal static bool AskRetry( string message )
		{
			return MessageBox.Show(message, AppHelpers.AppTitle, MessageBoxButtons.RetryCancel) == DialogResult.Retry;
		}
		
		internal static bool ConfirmPrompt( string text )
		{
			return AppHelpers.ConfirmQuestion(text, false);
		}
		
		/// <summary>
		/// With DeferMessages set, nothing is shown and only the last message and its icon choice
		/// are kept for later display.
		/// </summary>
		internal static void ShowOrDeferMessage( string message, bool isError )
		{
			if( !AppHelpers.DeferMessages )
			{
				AppHelpers.ShowMessageBox(AppHelpers.OwnerForm, message, isError);
				return;
			}
			AppHelpers.HasPendingMessage = true;
			AppHelpers.PendingMessage = message;
			AppHelpers.PendingErrorIcon = isError;
		}
		
		internal static void CopyToClipboard( string text )
		{
			// Clipboard calls need an STA thread. The copied text is then reported with the error
			// flag set.
			Clipboard.Clear();
			Clipboard.SetText(text);
			AppHelpers.ReportMessage(text, true);
		}
		
		internal static void RestrictToDigits( KeyPressEventArgs e )
		{
			AppHelpers.FilterKeyPress(e, false);
		}
		
		internal static void RestrictToDecimal( KeyPressEventArgs e )
		{
			AppHelpers.FilterKeyPress(e, true);
		}
		
		internal static void FilterKeyPress( KeyPressEventArgs e, bool allowDecimalPoint )
		{
			// Setting Handled drops the keystroke. Digits and control keys such as Backspace
			// always pass, and '.' passes only when allowDecimalPoint is true.
			if( (!char.IsDigit(e.KeyChar)) && (!char.IsControl(e.KeyChar)) && ((e.KeyChar != '.') || (!allowDecimalPoint)) )
				e.Handled = true;
		}
		
		/// <summary>
		/// Selects the first item that exactly matches text, case-sensitively. With no match, the
		/// selection is left unchanged. Each item is cast to string, so a non-string item throws.
		/// </summary>
		internal static void SelectComboItem( ComboBox comboBox, string text )
		{
			int index = 0;
			foreach( string item in comboBox.Items )
			{
				if( item == text )
				{
					comboBox.SelectedIndex = index;
					break;
				}
				index++;
			}
		}
		
		/// <summary>
		/// Reports a Spanish "connection error while trying to &lt;action&gt;, operation cancelled"
		/// message and closes the connection if one was passed. A null connection is allowed.
		/// </summary>
		internal static void ReportConnectionError( DbConnection connection, string action )
		{
			AppHelpers.ReportMessage("Error de conección al tratar de " + action + ". Operación cancelada", true);
			if( connection != null )
				connection.Close();
		}
		
		/// <summary>
		/// Saves a .lnk on the current user's desktop that points to directory\fileName, uses the
		/// target's first icon, and opens in a normal window.
		/// </summary>
		internal static void CreateDesktopShortcut( string name, string directory, string fileName )
		{
			fileName = directory + "\\" + fileName;
			IWshRuntimeLibrary.WshShellClass shell = new IWshRuntimeLibrary.WshShellClass();
			IWshRuntimeLibrary.IWshShortcut shortcut = (IWshRuntimeLibrary.IWshShortcut)shell.CreateShortcut(Environment.GetFolderPath(Environment.SpecialFolder.Desktop) + "\\" + name + ".lnk");
			shortcut.TargetPath = fileName;
			shortcut.WindowStyle = 1;
			shortcut.IconLocation = fileName + ",0";
			shortcut.Description = "StorePoint Register";
			shortcut.WorkingDirectory = directory;
			shortcut.Save();
		}
		
		internal static bool RegisterOcx( string path )
		{
			// The "/s" switch keeps regsvr32 silent. Success means exit code 0.
			return AppHelpers.RunConsoleProcess("", "regsvr32.exe", "/s \"" + path + "\"") == 0;
		}
		
		internal static void RegisterControls( string directory )
		{
			// The three registrations run in order, and their results are ignored.
			AppHelpers.RegisterOcx(directory + "\\mscomm32.ocx");
			AppHelpers.RegisterOcx(directory + "\\vmax.ocx");
			AppHelpers.RegisterOcx(directory + "\\FiscalPA110901.Ocx");
		}
		
		/// <summary>
		/// An empty connectionString means the configured connection from GetSqlConnection is used.
		/// After opening, the product query's first column goes to SecondaryCode. The machine query
		/// row is required: without it, PrimaryCode becomes "ERROR", the connection is closed and
		/// null is returned. GetFirstRow also returns null when its query fails.
		/// </summary>
		internal static DbConnection OpenDatabaseConnection( string connectionString )
		{
			AppHelpers.SecondaryCode = (AppHelpers.PrimaryCode = "");
			DbConnection connection;
			if( connectionString == "" )
				connection = AppHelpers.GetSqlConnection();
			else
			connection = AppHelpers.OpenConnection(connectionString);
			if( connection != null )
			{
				DataRow machineRow = AppHelpers.GetFirstRow(connection, Norletia.InstallerForm.GetMachineCode());
				DataRow productRow = AppHelpers.GetFirstRow(connection, Norletia.InstallerForm.GetProductCode());
				if( productRow != null )
					AppHelpers.SecondaryCode = productRow[0].ToString();
				if( machineRow != null )
				{
					AppHelpers.PrimaryCode = machineRow[0].ToString();
					if( AppHelpers.PrimaryCode == "" )
						AppHelpers.PrimaryCode = "SFX" + AppHelpers.GetMacAddress();
					return connection;
				}
				AppHelpers.PrimaryCode = "ERROR";
				connection.Close();
				return null;
			}
			return null;
		}
		
		internal static SqlConnection GetSqlConnection()
		{
			string connectionString = "";
			AppHelpers.ReadConfiguredConnection(ref connectionString);
			if( connectionString == "" )
				return null;
			// The cast assumes OpenConnection produced a SqlConnection. A null result passes
			// through as null.
			return (SqlConnection)AppHelpers.OpenConnection(connectionString);
		}
		
		// The program that has a stored connection string fills it in; without one there is no connection.
		static partial void ReadConfiguredConnection( ref string connectionString );
		
		/// <summary>
		/// Returns the boxed value, or null when the key is absent, so a stored null and a missing
		/// key look the same. A null key throws.
		/// </summary>
		internal static object GetDictionaryValue<TElement>( Dictionary<string, TElement> dictionary, string key )
		{
			if( dictionary.ContainsKey(key) )
				return dictionary[key];
			return null;
		}
		
		internal static decimal RoundDecimal( decimal value, int decimals )
		{
			// Math.Round rounds half to even, and the tiny factor pushes exact halves upward. For
			// example, 2.5 with 0 decimals becomes 2.5000000000000000025, which rounds to 3
			// instead of 2.
			return Math.Round(value * 1.000000000000000001m, decimals);
		}
		
		/// <summary>
		/// Converts the integer part to uppercase Spanish words. First it builds a raw phrase of
		/// "digit place" pairs, then rewrites it with an ordered table of replacements. The (int)
		/// cast drops any fraction and throws for values outside the int range. Zero and every
		/// negative number give "CERO", because no digit is ever greater than zero.
		/// </summary>
		internal static string NumberToSpanishWords( decimal number )
		{
			string[] places = new string[]{
				"",
				"diez",
				"cientos",
				"mil",
				"diez",
				"cientos",
				"millones",
				"diez",
				"cientos",
				"millardos",
				"diez",
				"cientos"
			};
			string[] digits = new string[]{
				"cero",
				"uno",
				"dos",
				"tres",
				"cuatro",
				"cinco",
				"seis",
				"siete",
				"ocho",
				"nueve"
			};
			int remaining = (int)number;
			string text = "";
			bool started = false;
			int position;
			int digit;
			int i;
			int value;
			int j;
			// From the highest place down, each digit is remaining divided by 10^position. Output
			// starts at the first non-zero digit, and each digit's value is subtracted. For 21
			// this gives "dos diez uno".
			for( position = places.Length - 1; position >= 0; position-- )
			{
				digit = remaining;
				for( i = 0; i < position; i++ )
					digit /= 10;
				if( digit > 0 )
					started = true;
				if( started )
				{
					string current = text;
					string[] parts = new string[]{
						current,
						digits[digit],
						" ",
						places[position],
						" "
					};
					text = string.Concat(parts);
				}
				value = digit;
				if( value != 0 )
				{
					for( j = 0; j < position; j++ )
						value *= 10;
					remaining -= value;
				}
			}
			// The "END" sentinel lets the table match phrases that end the number, such as
			// "cientoEND"; the final entry then removes it.
			text = text.Trim() + "END";
			string[] patterns = new string[]{
				"uno diez",
				"dos diez ",
				"tres diez",
				"cuatro diez",
				"cinco diez",
				"seis diez",
				"siete diez",
				"ocho diez",
				"nueve diez",
				"uno cientos",
				" cientos",
				"cincocientos",
				"sietecientos",
				"nuevecientos",
				"uno mil",
				"uno millones",
				"y cero",
				"cerocientos",
				"cero diez",
				"cero mil",
				"cero millones",
				" cero",
				"veintimil",
				"diez uno",
				"diez dos",
				"diez tres",
				"diez cuatro",
				"diez cinco",
				"diez seis",
				"diez siete",
				"diez ocho",
				"diez nueve",
				"veinticero",
				"ciento mil",
				"cientoEND",
				"END"
			};
			string[] replacements = new string[]{
				"diez",
				"veinti",
				"treinta y",
				"cuarenta y",
				"cincuenta y",
				"sesenta y",
				"setenta y",
				"ochenta y",
				"noventa y",
				"ciento",
				"cientos",
				"quinientos",
				"setecientos",
				"novecientos",
				"mil",
				"un millón",
				"cero",
				"",
				"",
				"mil",
				"millones",
				"",
				"veinte mil",
				"once",
				"doce",
				"trece",
				"catorce",
				"quince",
				"dieciseis",
				"diecisiete",
				"dieciocho",
				"diecinueve",
				"veinte",
				"cien mil",
				"cien",
				""
			};
			// The order of the pairs matters, and double spaces are collapsed after each
			// replacement. For "dos diez unoEND", "dos diez " becomes "veinti", giving
			// "VEINTIUNO". For 15, "uno diez" becomes "diez" first, and then "diez cinco" becomes
			// "quince".
			for( int k = 0; k < patterns.Length; k++ )
				text = text.Replace(patterns[k], replacements[k]).Replace("  ", " ");
			if( text == "" )
				text = "cero";
			return text.Trim().ToUpper();
		}
		
		internal static string BytesToAscii( params byte[] bytes )
		{
			// Bytes above 127 decode as '?'.
			return Encoding.ASCII.GetString(bytes);
		}
		
		internal static byte CharsToAsciiByte( params char[] chars )
		{
			// Only the first character's byte is returned. An empty array throws.
			return Encoding.ASCII.GetBytes(chars)[0];
		}
		
		/// <summary>
		/// Both directories are joined to fileName with no separator, so each must end in a
		/// backslash. An existing target is renamed first with 12 random capital letters added,
		/// such as "a.txt" becoming "a_QKZPLMWRTBCA.txt", and then the source is moved in.
		/// </summary>
		internal static void MoveFileWithBackup( string fileName, string sourceDirectory, string targetDirectory )
		{
			string source = sourceDirectory + fileName;
			string target = targetDirectory + fileName;
			if( File.Exists(target) )
			{
				string backup = targetDirectory + Path.GetFileNameWithoutExtension(fileName) + "_" + AppHelpers.RandomChars(12, 'A', 'Z') + Path.GetExtension(fileName);
				File.Move(target, backup);
			}
			File.Move(source, target);
		}
		
		/// <summary>
		/// Counts seconds from local midnight on 2000-01-01, not from the Unix epoch. The fraction
		/// is truncated, and the count fits in an int until about 2068.
		/// </summary>
		internal static int GetUnixTimeNow()
		{
			TimeSpan elapsed = DateTime.Now.Subtract(new DateTime(2000, 1, 1));
			return (int)elapsed.TotalSeconds;
		}
		
		/// <summary>
		/// Same epoch as GetUnixTimeNow. FromUnixTime reverses it to whole-second precision.
		/// </summary>
		internal static int ToUnixTime( DateTime date )
		{
			return (int)date.Subtract(new DateTime(2000, 1, 1)).TotalSeconds;
		}
		
		internal static DateTime FromUnixTime( int seconds )
		{
			return new DateTime(2000, 1, 1).AddSeconds((double)seconds);
		}
		
		/// <summary>
		/// Greedy word wrap on single spaces. A line that reaches exactly width is emitted at once,
		/// and a word that reaches width characters is split off as its own line. "ab cd ef" at
		/// width 5 gives ["ab cd", "ef"]; "abcdefg" at width 3 gives ["abc", "def", "g"]; "" gives
		/// an empty list.
		/// </summary>
		internal static List<string> WrapText( string text, int width )
		{
			List<string> lines = new List<string>();
			string line = "";
			string word = "";
			for( int i = 0; i < text.Length; i++ )
			{
				char c = text[i];
				if( (c == ' ') || (i == text.Length - 1) )
				{
					if( (i == text.Length - 1) && (c != ' ') )
						word += c;
					string combined = (line + " " + word).Trim();
					if( combined.Length > width )
					{
						lines.Add(line);
						line = word;
					}
					else
					{
						if( combined.Length == width )
						{
							lines.Add(combined);
							line = "";
						}
						else
						{
							line = combined;
						}
					}
					word = "";
					if( (i == text.Length - 1) && (line != "") )
						lines.Add(line);
				}
				else
				{
					word += c;
					if( word.Length == width )
					{
						if( line != "" )
							lines.Add(line);
						lines.Add(word);
						line = (word = "");
					}
				}
			}
			return lines;
		}
		
		/// <summary>
		/// Walks from the right and inserts a comma after every third digit of the integer part.
		/// Without a point, counting starts at once; otherwise a huge counter keeps decimals
		/// ungrouped until '.' resets it to 3. "1234567" gives "1,234,567" and "1234.5" gives
		/// "1,234.5".
		/// </summary>
		internal static string FormatThousands( string number )
		{
			string result = "";
			int counter = 999;
			if( number.IndexOf(".") == -1 )
				counter = 3;
			for( int i = number.Length - 1; i != -1; i-- )
			{
				string character = number.Substring(i, 1);
				if( counter == 0 )
				{
					character += ",";
					counter = 2;
				}
				else
				{
					counter--;
				}
				if( character == "." )
					counter = 3;
				result = character + result;
			}
			return result;
		}
		
		internal static string RandomLetters( int length )
		{
			string result = "";
			Random random = new Random();
			// The character codes are 67 to 86, that is, 'C' through 'V'.
			for( int i = 0; i < length; i++ )
				result += (char)(67 + random.Next(20));
			return result;
		}
		
		internal static string RandomChars( int length, char first, char last )
		{
			string result = "";
			for( int i = 0; i < length; i++ )
				result += (char)((byte)first + AppHelpers.RandomSource.Next((byte)last + 1 - (byte)first));
			return result;
		}
		
		internal static string InvertChars( string text )
		{
			string result = "";
			for( int i = 0; i < text.Length; i++ )
				result += (char)(255 - (byte)text[i]);
			return result;
		}
		
		internal static void DeleteFileIfExists( string path )
		{
			if( File.Exists(path) )
				File.Delete(path);
		}
		
		/// <summary>
		/// Truncates to cents and adds 0.01 when anything was cut off, so 1.231 becomes 1.24 and
		/// 1.23 stays. For negatives the remainder is never positive, so -1.231 becomes -1.23.
		/// </summary>
		internal static decimal RoundUpCents( decimal value )
		{
			decimal truncated = Math.Truncate(value * new decimal(100)) / new decimal(100);
			decimal rest = value - truncated;
			if( rest > new decimal(0) )
				truncated += new decimal(1, 0, 0, false, 2);
			return truncated;
		}
		
		internal static string PadText( string text, int width, bool padLeft )
		{
			if( !padLeft )
				return text.PadRight(width);
			return text.PadLeft(width);
		}
		
		internal static string DefaultIfEmpty( string text, string defaultValue )
		{
			if( text == "" )
				return defaultValue;
			return text;
		}
		
		internal static int MaxValue( IEnumerable<int> values )
		{
			// Returns -1 for an empty sequence or one with only negative values.
			int max = -1;
			foreach( int value in values )
				if( value > max )
					max = value;
			return max;
		}
		
		/// <summary>
		/// Copies the current culture and changes only its number format, to a '.' decimal
		/// separator and no group separator, on the current thread only.
		/// </summary>
		internal static void SetInvariantCulture()
		{
			System.Globalization.CultureInfo culture = (System.Globalization.CultureInfo)Thread.CurrentThread.CurrentCulture.Clone();
			culture.NumberFormat.NumberDecimalSeparator = ".";
			culture.NumberFormat.NumberGroupSeparator = "";
			Thread.CurrentThread.CurrentCulture = culture;
		}
		
		internal static string RepeatChar( char c, int count )
		{
			if( count < 1 )
				return "";
			return new string(c, count);
		}
		
		internal static bool IsValidEmail( string email )
		{
			string[] parts = AppHelpers.SplitNonEmpty(email, "@");
			if( parts.Length != 2 )
				return false;
			if( parts[0] == "" )
				return false;
			if( AppHelpers.SplitNonEmpty(parts[1], ".").Length < 2 )
				return false;
			return true;
		}
		
		internal static string[] SplitNonEmpty( string text, string separator )
		{
			string[] separators;
			string[] items = new string[]{
				separator
			};
			separators = items;
			return text.Split(separators, StringSplitOptions.RemoveEmptyEntries);
		}
		
		internal static string[] SplitKeepEmpty( string text, string separator )
		{
			string[] separators;
			string[] items = new string[]{
				separator
			};
			separators = items;
			return text.Split(separators, StringSplitOptions.None);
		}
		
		/// <summary>
		/// Repeats the replacement until search no longer occurs, so replacing "  " with " "
		/// collapses any run of spaces. search must be non-empty and must not occur in replacement,
		/// or the loop never ends.
		/// </summary>
		internal static string ReplaceAll( string text, string search, string replacement )
		{
			for( ; text.IndexOf(search) > -1; text = text.Replace(search, replacement) )
				;
			return text;
		}
		
		/// <summary>
		/// Builds a SQL IN list with single quotes doubled and nulls turned into empty strings.
		/// ["a", "O'Neil"] gives "('a', 'O''Neil')". An empty input gives "".
		/// </summary>
		internal static string ToSqlList( IEnumerable<string> values )
		{
			List<string> escaped = new List<string>();
			foreach( string value in values )
				escaped.Add(value == null ? "" : value.Replace("'", "''"));
			string joined = AppHelpers.JoinWith(escaped, "', '");
			if( joined == "" )
				return joined;
			return "('" + joined + "')";
		}
		
		internal static string JoinWith( IEnumerable<string> values, string separator )
		{
			// The flag is set after the first item, so separators go only between items.
			bool first = false;
			string result = "";
			foreach( string value in values )
			{
				if( first )
					result += separator;
				result += value;
				first = true;
			}
			return result;
		}
		
		internal static bool IsNullOrEmpty( object value )
		{
			return AppHelpers.ToStringOrEmpty(value) == "";
		}
		
		internal static string ToStringOrEmpty( object value )
		{
			// DBNull and null both become "", which is what IsNullOrEmpty relies on.
			if( value == DBNull.Value )
				return "";
			if( value == null )
				return "";
			return value.ToString();
		}
		
		internal static string RemoveAccents( string text )
		{
			// Uppercasing first means lowercase accented letters are also mapped. The result is
			// always uppercase.
			return text.ToUpper().Replace("Ñ", "N").Replace("Á", "A").Replace("É", "E").Replace("Í", "I").Replace("Ó", "O").Replace("Ú", "U");
		}
		
		internal static int CountOccurrences( string text, string search )
		{
			// Counts non-overlapping matches by how much text shrinks when they are removed. An
			// empty search throws from Replace.
			return (text.Length - text.Replace(search, "").Length) / search.Length;
		}
		
		internal static string CleanText( string text )
		{
			return AppHelpers.FilterChars(text, true, true);
		}
		
		/// <summary>
		/// Accepts only '0'-'9' and 'A'-'Z'. An empty string returns true.
		/// </summary>
		internal static bool IsUpperAlphaNumeric( string text )
		{
			char[] chars = text.ToCharArray();
			foreach( char c in chars )
			{
				byte code = (byte)c;
				if( (code < 48) || (code > 57) )
				{
					if( (code < 65) || (code > 90) )
						return false;
				}
			}

			return true;
		}
		
		internal static string RemoveControlChars( string text )
		{
			return AppHelpers.FilterChars(text, true, false);
		}
		
		/// <summary>
		/// The caller owns the returned stream, and closing it releases the response. A non-success
		/// HTTP status throws WebException.
		/// </summary>
		internal static Stream GetWebStream( CookieContainer cookies, string url )
		{
			HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
			request.CookieContainer = cookies;
			HttpWebResponse response = (HttpWebResponse)request.GetResponse();
			return response.GetResponseStream();
		}
		
		internal static string ReadStreamToEnd( Stream stream )
		{
			return new StreamReader(stream).ReadToEnd();
		}
		
		internal static string ExtractBetween( string text, string start, string end )
		{
			// Uses the first start and then the first end after it. "<a>x</a>" with "<a>" and
			// "</a>" gives "x". If either marker is missing, "" is returned.
			int startIndex = text.IndexOf(start);
			if( startIndex == -1 )
				return "";
			startIndex += start.Length;
			text = text.Substring(startIndex);
			int endIndex = text.IndexOf(end);
			if( endIndex == -1 )
				return "";
			return text.Substring(0, endIndex);
		}
		
		/// <summary>
		/// removeControl drops control characters, and lettersAndDigitsOnly keeps only letters and
		/// digits. CleanText applies both; RemoveControlChars applies the first.
		/// </summary>
		private static string FilterChars( string text, bool removeControl, bool lettersAndDigitsOnly )
		{
			string result = "";
			char[] chars = text.ToCharArray();
			foreach( char c in chars )
				if( (!char.IsControl(c)) || (!removeControl) )
					if( char.IsLetterOrDigit(c) || (!lettersAndDigitsOnly) )
						result += c;
			return result;
		}
		
		/// <summary>
		/// Keeps every '-' and '.' wherever they appear, so "a-1.2.3" becomes "-1.2.3".
		/// </summary>
		internal static string ExtractNumeric( string text )
		{
			string result = "";
			char[] chars = text.ToCharArray();
			foreach( char c in chars )
				if( (char.IsDigit(c)) || (c == '-') || (c == '.') )
					result += c;
			return result;
		}
		
		/// <summary>
		/// Keeps digits and only the first '.', dropping any sign, so "-1.2.3" becomes "1.23".
		/// </summary>
		internal static string ExtractDecimal( string text )
		{
			string result = "";
			char[] chars = text.ToCharArray();
			bool hasPoint = false;
			foreach( char c in chars )
				if( (char.IsDigit(c)) || ((c == '.') && !hasPoint) )
				{
					if( c == '.' )
						hasPoint = true;
					result += c;
				}
			return result;
		}
		
		internal static string ExtractDigits( string text )
		{
			string result = "";
			char[] chars = text.ToCharArray();
			foreach( char c in chars )
				if( char.IsDigit(c) )
					result += c;
			return result;
		}
		
		/// <summary>
		/// "abcde" in chunks of 2 gives ["ab", "cd", "e"]. A chunkSize of 0 throws on non-empty
		/// text.
		/// </summary>
		internal static List<string> SplitIntoChunks( string text, int chunkSize )
		{
			List<string> chunks = new List<string>();
			char[] chars = text.ToCharArray();
			string chunk = "";
			for( int i = 0; i < chars.Length; i++ )
			{
				chunk += chars[i];
				if( i % chunkSize == chunkSize - 1 )
				{
					chunks.Add(chunk);
					chunk = "";
				}
			}
			if( chunk != "" )
				chunks.Add(chunk);
			return chunks;
		}
		
		internal static void LogToJsonFile( string text )
		{
			// The Info folder under the base directory must already exist. The entry is prefixed
			// with the same text as JsLogPrefix.
			string path = AppDomain.CurrentDomain.BaseDirectory + "Info\\" + AppHelpers.AppTitle + ".Como.jsn";
			TextWriter writer = new StreamWriter(path, true);
			writer.WriteLine("-**JSLOG**-\r\n" + text + "\r\n");
			writer.Close();
		}
		
		internal static void LogToTimeline( string text )
		{
			// Each call opens, appends one line stamped with the local time in the current
			// culture's format, and closes the file.
			string path = AppDomain.CurrentDomain.BaseDirectory + AppHelpers.AppTitle + ".timeline";
			TextWriter writer = new StreamWriter(path, true);
			writer.WriteLine(DateTime.Now.ToString() + " " + text);
			writer.Close();
		}
		
		internal static void EnsureDirectory( string path )
		{
			if( !Directory.Exists(path) )
				Directory.CreateDirectory(path);
			return;
		}
		
		/// <summary>
		/// Returns true once the file is gone, including when it never existed. A failing delete is
		/// retried every 150 ms; after 100 retries (about 15 seconds) an empty error message is
		/// reported and false is returned.
		/// </summary>
		internal static bool DeleteFileWithRetry( string path )
		{
			int attempts = 0;
			while( File.Exists(path) )
			{
				try
				{
					File.Delete(path);
				}
				catch
				{
					if( attempts == 100 )
					{
						AppHelpers.ReportMessage("", true);
						return false;
					}
					Thread.Sleep(150);
					attempts++;
				}
			}
			return true;
		}
		
		internal static string PassThrough( string text )
		{
			// Every query in GetDataTableInTransaction passes through here, and it returns the
			// text unchanged.
			return text;
		}
		
		internal static DbConnection OpenConnection( string connectionString )
		{
			DbConnection connection;
			try
			{
				// A 10-second timeout is appended to every connection string. On failure, null is
				// returned after the message goes to the timeline or a message box.
				connection = SqlFactory.CreateConnection(connectionString + ";Connection Timeout=10;");
				connection.Open();
				AppHelpers.LastConnectionError = "";
			}
			catch( Exception ex )
			{
				if( AppHelpers.UseLogForConnectionErrors )
					AppHelpers.LogToTimeline("SPEC ERROR: " + ex.Message);
				else
				AppHelpers.ShowOrDeferMessage("SPEC ERROR: " + ex.Message, true);
				AppHelpers.LastConnectionError = ex.Message;
				connection = null;
			}
			AppHelpers.UseLogForConnectionErrors = false;
			return connection;
		}
		
		internal static bool TryExecute( DbConnection connection, string sql )
		{
			return AppHelpers.TryExecuteWithParams(connection, sql, null);
		}
		
		/// <summary>
		/// Swallows any exception and reports it only as false, leaving LastError untouched.
		/// </summary>
		internal static bool TryExecuteWithParams( DbConnection connection, string sql, Dictionary<string, string> parameters )
		{
			try
			{
				AppHelpers.ExecuteWithParameters(connection, sql, parameters);
				return true;
			}
			catch( Exception )
			{
			}
			return false;
		}
		
		/// <summary>
		/// Runs a non-query with an optional set of string parameters. When SqlFactory reports
		/// error number 1205, it waits 250 ms and tries again, up to 6 more times. Any other error
		/// is stored in LastError. It returns false only when an error occurred and the connection
		/// is no longer open; otherwise it returns true even on error, so callers must check
		/// LastError.
		/// </summary>
		internal static bool ExecuteCommand( DbConnection connection, DbTransaction transaction, string sql, bool reportErrors, Dictionary<string, string> parameters = null )
		{
			AppHelpers.LastError = "";
			DbCommand command = SqlFactory.CreateCommand(sql, connection, transaction);
			command.CommandType = CommandType.Text;
			if( parameters != null )
				foreach( string name in parameters.Keys )
					SqlFactory.AddParameter(command, name, SqlFactory.GetLimit(), -1, parameters[name]);
			string error = "";
			int retries = 6;
			while( true )
			{
				try
				{
					command.ExecuteNonQuery();
				}
				catch( DbException ex )
				{
					if( SqlFactory.GetErrorNumber(ex) == 1205 && retries > 0 )
					{
						Thread.Sleep(250);
						retries--;
						continue;
					}
					error = ex.Message;
				}
				catch( Exception ex )
				{
					error = ex.Message;
				}
				break;
			}
			AppHelpers.LastError = error;
			if( error != "" )
			{
				if( connection.State != ConnectionState.Open )
					return false;
				if( reportErrors )
				{
					// An empty message is reported, while the timeline line records the SQL and
					// the error text.
					AppHelpers.ReportMessage("", true);
					AppHelpers.LogToTimeline("ERROR NO FATAL EN : " + sql + "; " + error);
				}
			}
			return true;
		}
		
		/// <summary>
		/// Exceptions propagate to the caller; TryExecuteWithParams is the variant that catches
		/// them.
		/// </summary>
		internal static void ExecuteWithParameters( DbConnection connection, string sql, Dictionary<string, string> parameters )
		{
			DbCommand command = SqlFactory.CreateCommand(sql, connection);
			command.CommandType = CommandType.Text;
			if( parameters != null )
				foreach( string name in parameters.Keys )
					SqlFactory.AddParameter(command, name, SqlFactory.GetLimit(), -1, parameters[name]);
			command.ExecuteNonQuery();
		}
		
		internal static void ExecuteQuery( DbConnection connection, string sql )
		{
			AppHelpers.ExecuteWithParameters(connection, sql, null);
		}
		
		internal static DataRow GetFirstRow( DbConnection connection, string sql )
		{
			return AppHelpers.GetFirstRowInTransaction(connection, null, sql);
		}
		
		/// <summary>
		/// Returns null both when the query failed and when it returned no rows.
		/// </summary>
		internal static DataRow GetFirstRowInTransaction( DbConnection connection, DbTransaction transaction, string sql )
		{
			DataTable table = AppHelpers.GetDataTableInTransaction(connection, transaction, sql);
			if( table == null )
				return null;
			if( table.Rows.Count != 0 )
				return table.Rows[0];
			return null;
		}
		
		internal static DataTable GetDataTable( DbConnection connection, string sql )
		{
			return AppHelpers.GetDataTableInTransaction(connection, null, sql);
		}
		
		internal static DataTable GetDataTableInTransaction( DbConnection connection, DbTransaction transaction, string sql )
		{
			try
			{
				sql = (AppHelpers.PassThrough(sql));
				DbCommand command = SqlFactory.CreateCommand(sql, connection);
				command.CommandType = CommandType.Text;
				// The transaction is set after the command is created because this CreateCommand
				// overload is given only the connection.
				command.Transaction = transaction;
				DbDataAdapter adapter = SqlFactory.CreateAdapter(command);
				DataTable table = AppHelpers.FillDataTable(adapter, sql);
				if( table == null )
				{
					// FillDataTable reports each failure itself, so a query that fails twice
					// produces two reports before null is returned.
					Thread.Sleep(1000);
					table = AppHelpers.FillDataTable(adapter, sql);
				}
				return table;
			}
			catch( Exception ex )
			{
				// Exceptions raised outside the fill, such as during command setup, are shown with
				// the SQL text and, when ShowDetailedErrors is set, reported again.
				AppHelpers.ShowOrDeferMessage("SPEC ERROR: " + ex.Message + "\n" + sql, true);
				if( AppHelpers.ShowDetailedErrors )
					AppHelpers.ReportMessage("ERROR: " + ex.Message + "\n" + sql, true);
			}
			return null;
		}
		
		internal static DataTable FillDataTable( DbDataAdapter adapter, string sql )
		{
			DataTable table = new DataTable();
			try
			{
				adapter.Fill(table);
				return table;
			}
			catch( Exception )
			{
				AppHelpers.ReportMessage("Error al cargar tabla: " + sql, true);
			}
			return null;
		}
		
		internal static void CloseConnection( DbConnection connection )
		{
			// Closes and then disposes the connection. A null connection throws.
			connection.Close();
			connection.Dispose();
		}
		
		internal static string EncodeText( string text )
		{
			string result = "";
			int step = 0;
			foreach( char c in text.ToCharArray() )
			{
				// The counter runs 1 to 12 and then 0, so the shifts repeat as
				// 1,2,3,4,5,6,0,1,2,3,4,5,0. "AA" becomes "BC". DecodeText subtracts the same
				// sequence, and the byte casts wrap, so decoding reverses encoding for characters
				// up to 255.
				step = (step + 1) % 13;
				result += (char)(byte)((byte)c + step % 7);
			}
			return result;
		}
		
		internal static string DecodeText( string text )
		{
			string result = "";
			int step = 0;
			foreach( char c in text.ToCharArray() )
			{
				step = (step + 1) % 13;
				result += (char)(byte)((byte)c - step % 7);
			}
			return result;
		}
		
		internal static DateTime Today()
		{
			// Today's local date at midnight. DatePart keeps only the year, month and day.
			return AppHelpers.DatePart(DateTime.Now);
		}
		
		internal static DateTime DatePart( DateTime date )
		{
			return new DateTime(date.Year, date.Month, date.Day);
		}
		
		internal static string GetMacAddress()
		{
			string address = "";
			long speed = 0;
			// Picks the up adapter with a non-empty address and the highest speed; with `>=`, a
			// later adapter wins a tie. The address is hex with no separators, or "" if no adapter
			// qualifies.
			foreach( NetworkInterface adapter in NetworkInterface.GetAllNetworkInterfaces() )
				if( (adapter.OperationalStatus == OperationalStatus.Up) && (adapter.Speed >= speed) && (adapter.GetPhysicalAddress().ToString() != "") )
				{
					speed = adapter.Speed;
					address = adapter.GetPhysicalAddress().ToString();
				}
			return address;
		}
		
		internal static string QuoteSql( string text )
		{
			// Null becomes "''". "O'Neil" becomes "'O''Neil'", with the parameter marker and
			// control characters removed.
			if( text == null )
				text = "";
			text = text.Replace("'", "''").Replace("**PARAM**", "");
			if( AppHelpers.EscapeBackslashes )
				text = text.Replace("\\", "\\\\");
			return "'" + AppHelpers.RemoveControlChars(text) + "'";
		}
		
		internal static object NullIfDbNull( object value )
		{
			// Turns DBNull into null and returns every other value unchanged.
			if( DBNull.Value == value )
				return null;
			return value;
		}
	}
}
