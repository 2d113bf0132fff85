/*
 * Helpers that depend on the POS's configuration and forms. They read the connection string from
 * the configuration, show modal dialogs while tracking the owner form, suspend or resume layout,
 * minimize windows, and POST JSON. They also manage a report query file. LoadQueryFile fills a
 * name-to-SQL dictionary from the file. LoadQueryTable then fills configuration values into a
 * named query and runs it, and it returns null for a name the last load did not find.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Net;
using System.Text;
using System.Web.Script.Serialization;
using System.Windows.Forms;

namespace FenviNia
{
	// The POS's part of the helpers: what needs its configuration, reports, forms or loyalty calls.
	internal static partial class AppHelpers
	{
		internal static Iris.ReportService AppShell = new Iris.ReportService();
		internal static string QueryFileName = "";
		private static Dictionary<string, string> Queries = new Dictionary<string, string>();
		
		static partial void ReadConfiguredConnection( ref string connectionString )
		{
			connectionString = Norletia.MainForm.ReadConfigValue("ConnectionString");
		}
		
		internal static void ShowFormModal( Form form )
		{
			// The previous OwnerForm is put back when ShowDialog returns, so dialogs opened from
			// inside this one unwind in order.
			Form owner = AppHelpers.OwnerForm;
			AppHelpers.OwnerForm = form;
			form.ShowDialog();
			AppHelpers.OwnerForm = owner;
		}
		
		internal static void SetRedraw( Control control, bool redraw )
		{
			// False only suspends layout; true resumes it, performing the pending layout, and
			// repaints.
			if( !redraw )
			{
				control.SuspendLayout();
				return;
			}
			control.ResumeLayout(true);
			control.Refresh();
		}
		
		internal static void MinimizeAllWindows( Form form )
		{
			foreach( Form open in Application.OpenForms )
				if( open != form )
					open.WindowState = FormWindowState.Minimized;
			// Every other open form is minimized first, the given form last.
			form.WindowState = FormWindowState.Minimized;
		}
		
		// Posts the parameters as JSON and reads the answer as T; null when the call fails.
		internal static T PostJsonRequest<T>( string url, object parameters ) where T : class
		{
			JavaScriptSerializer serializer = new JavaScriptSerializer();
			try
			{
				string request = serializer.Serialize(parameters);
				AppHelpers.LogToJsonFile(request);
				WebClient client = new WebClient();
				client.Encoding = Encoding.UTF8;
				client.Headers[HttpRequestHeader.ContentType] = "application/json";
				// Any failure, whether serializing, a network or HTTP error status from WebClient,
				// or a reply that does not parse as T, lands in the catch and gives null; request
				// and reply are logged before parsing.
				string response = client.UploadString(url, "POST", request);
				AppHelpers.LogToJsonFile(response);
				return serializer.Deserialize<T>(response);
			}
			catch( Exception ex )
			{
				AppHelpers.LogToTimeline("JSON ERROR: " + url + "; " + ex.Message);
				return null;
			}
		}
		
		// Info\<QueryFileName>.sql holds the report queries, each under a line [Name].
		internal static bool LoadQueryFile()
		{
			AppHelpers.Queries.Clear();
			string name = "";
			string text = AppHelpers.ReadFileText(AppHelpers.GetExecutableDirectory() + "Info\\" + AppHelpers.QueryFileName + ".sql");
			// CRLF becomes LF before splitting, so lines carry no stray \r; each stored line gets
			// \r\n back.
			foreach( string line in AppHelpers.SplitKeepEmpty(text.Replace("\r\n", "\n"), "\n") )
			{
				// "[Ventas]" starts a query named Ventas; a repeated header resets that entry to
				// empty, so the last section of a name wins, and lines before the first header are
				// dropped.
				if( line.StartsWith("[") && line.EndsWith("]") )
				{
					name = line.Substring(1, line.Length - 2);
					AppHelpers.Queries[name] = "";
				}
				else if( name != "" )
					AppHelpers.Queries[name] += line + "\r\n";
			}
			// False when the file holds no [Name] header at all.
			return AppHelpers.Queries.Count != 0;
		}
		
		// Runs a query of the loaded file; **PARAM**key**PARAM** in it stands for the configuration value of key.
		internal static DataTable LoadQueryTable( DbConnection connection, string name )
		{
			if( !AppHelpers.Queries.ContainsKey(name) )
				return null;
			// Splitting on the marker puts each key at an odd index: "x=**PARAM**useEsta**PARAM**"
			// gives ["x=", "useEsta", ""], and part 1 is replaced by the configuration value of
			// useEsta exactly as read.
			string[] parts = AppHelpers.SplitKeepEmpty(AppHelpers.Queries[name], AppHelpers.ParamMarker);
			for( int i = 1; i < parts.Length; i += 2 )
				parts[i] = Norletia.MainForm.ReadConfigValue(parts[i]);
			return AppHelpers.GetDataTable(connection, string.Concat(parts));
		}
	}
}
