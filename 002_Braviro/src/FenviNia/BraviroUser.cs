/*
 * Keeps an in-memory list of users, each tied to a vendor row, loaded from and saved to
 * SATALIA_USERS. LoadUsers creates or upgrades the table and reloads Users and VendorNames from
 * active vendors only. If ContainsOption finds ConfigUsuarios in no user's Config, LoadUsers
 * appends ConfigUsuarios and ConfigApp to every user. Each password is held both as plain text and
 * in the scrambled form stored in the database: the constructor unscrambles the stored form, and
 * SetPassword rescrambles. FindUser by vendor id registers a new user when none matches, so the
 * next SaveUsers writes it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Norletia;

namespace FenviNia
{
	internal class BraviroUser
	{
		internal static List<BraviroUser> Users = new List<BraviroUser>();
		internal static Dictionary<string, string> VendorNames = new Dictionary<string, string>();
		internal const string UserTable = "SATALIA_USERS";
		internal string VendorId;
		internal string Code;
		internal string AltCode;
		internal string Password;
		internal string EncodedPassword;
		internal string Config;
		internal int State;
		internal string Alias;
		
		internal BraviroUser(string vendorId, string code, string encodedPassword, string config, string altCode, int state, string _alias)
		{
			this.VendorId = vendorId;
			this.Code = code;
			this.EncodedPassword = encodedPassword;
			this.Config = config;
			this.Password = BraviroUser.Unscramble(this.EncodedPassword);
			this.State = state;
			this.AltCode = altCode;
			this.Alias = _alias;
		}
		
		/// <summary>
		/// Each character becomes three: the character code shifted by a random offset from -16 to
		/// 15, a marker of 32 or 64 plus offset+16, and a filler from 64 to 126. Output is three
		/// times the input length and differs on every call. Only the low byte of each input
		/// character is kept. Example: 'A' (65) with offset -3 gives 62, then 45 or 77, then a
		/// filler.
		/// </summary>
		internal static string Scramble(string plain)
		{
			Random random = new Random();
			string text = "";
			for (int i = 0; i < plain.Length; i++)
			{
				int code = (byte)plain[i];
				int offset = random.Next(32) - 16;
				code += offset;
				text += (char)code;
				text += (char)((random.Next(2) + 1) * 32 + (offset + 16));
				text += (char)(64 + random.Next(63));
			}
			return text;
		}
		
		/// <summary>
		/// Reads the text in groups of three and recovers each offset as marker % 32 - 16. Example:
		/// 62 and 45 give 45 % 32 - 16 = -3, so 62 + 3 = 65 ('A'). Trailing characters beyond a
		/// multiple of three are ignored, and an empty input gives "".
		/// </summary>
		internal static string Unscramble(string scrambled)
		{
			string text = "";
			for (int i = 0; i < scrambled.Length / 3; i++)
			{
				int code = (byte)scrambled[i * 3];
				int offset = (byte)scrambled[i * 3 + 1];
				offset %= 32;
				offset -= 16;
				code -= offset;
				text += (char)code;
			}
			return text;
		}
		
		/// <summary>
		/// An empty or unchanged password leaves both fields as they are. The return value is
		/// always "".
		/// </summary>
		internal string SetPassword(string password)
		{
			if (password != "" && this.Password != password)
			{
				this.Password = password;
				this.EncodedPassword = BraviroUser.Scramble(this.Password);
			}
			return "";
		}
		
		/// <summary>
		/// Returns the first user whose AltCode matches exactly, case-sensitively, or null if none
		/// does.
		/// </summary>
		internal static BraviroUser FindByAltCode(string altCode)
		{
			using (List<BraviroUser>.Enumerator enumerator = BraviroUser.Users.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					BraviroUser current = enumerator.Current;
					if (current.AltCode == altCode)
					{
						return current;
					}
				}
			}
			return null;
		}
		
		/// <summary>
		/// Matching ignores case because both sides are uppercased. A search by code returns null
		/// on no match, but a search by vendor id falls through to create a user.
		/// </summary>
		internal static BraviroUser FindUser(string key, bool byCode)
		{
			key = key.ToUpper();
			foreach (BraviroUser current in BraviroUser.Users)
			{
				if (byCode)
				{
					if (!(current.Code.ToUpper() == key))
					{
						continue;
					}
					return current;
				}
				else if (current.VendorId.ToUpper() == key)
				{
					return current;
				}
			}
			if (byCode)
			{
				return null;
			}
			// The new user has the uppercased key as VendorId, empty code, password and config,
			// and State 25. It is added to Users but not saved until SaveUsers runs.
			BraviroUser user = new BraviroUser(key, "", "", "", "", 25, "");
			BraviroUser.Users.Add(user);
			return user;
		}
		
		internal static void LoadUsers(DbConnection connection)
		{
			// When the CREATE does not succeed, these two statements bring an older table to the
			// current shape by widening Config and adding AltCode.
			if (!AppHelpers.TryExecute(connection, "CREATE TABLE dbo.SATALIA_USERS ( CodVend varchar(10) PRIMARY KEY, Code varchar(32), AltCode varchar(16), Config varchar(512), Password varchar(128), State INT DEFAULT 0 )"))
			{
				AppHelpers.TryExecute(connection, "ALTER TABLE dbo.SATALIA_USERS ALTER COLUMN Config varchar(512);");
				AppHelpers.TryExecute(connection, "ALTER TABLE dbo.SATALIA_USERS ADD AltCode varchar(16);");
			}
			// The inner join drops any user whose CodVend has no SAVEND row.
			System.Data.DataTable dataTable = AppHelpers.GetDataTable(connection, "SELECT * FROM SATALIA_USERS s WITH (NOLOCK) INNER JOIN SAVEND u ON s.CodVend = u.CodVend ");
			BraviroUser.Users.Clear();
			BraviroUser.VendorNames.Clear();
			foreach (DataRow dataRow in dataTable.Rows)
			{
				// Only vendors with Activo "1" are loaded, and for a duplicate CodVend the first
				// row wins. State must be a non-null int column, since unboxing DBNull throws.
				if (dataRow["Activo"].ToString() == "1" && !BraviroUser.VendorNames.ContainsKey(dataRow["CodVend"].ToString()))
				{
					BraviroUser.VendorNames.Add(dataRow["CodVend"].ToString(), dataRow["Descrip"].ToString());
					BraviroUser.Users.Add(new BraviroUser(dataRow["CodVend"].ToString(), dataRow["Code"].ToString(), dataRow["Password"].ToString(), dataRow["Config"].ToString(), dataRow["AltCode"].ToString(), (int)dataRow["State"], ""));
				}
			}
			// If at least one user already has ConfigUsuarios, loading ends here. Otherwise every
			// user gets both options.
			foreach (BraviroUser current in BraviroUser.Users)
			{
				if (MainForm.ContainsOption(current.Config, "ConfigUsuarios"))
				{
					return;
				}
			}
			foreach (BraviroUser current2 in BraviroUser.Users)
			{
				current2.Config += ":ConfigUsuarios::ConfigApp:";
			}
		}
		
		internal static void SaveUsers(DbConnection connection)
		{
			if (connection != null)
			{
				foreach (BraviroUser current in BraviroUser.Users)
				{
					// The INSERT creates a row with placeholder values for a vendor not yet in the
					// table. The UPDATE then writes all fields, so new and existing users take the
					// same path, with EncodedPassword stored as Password.
					string text2 = "INSERT INTO SATALIA_USERS (CodVend, Code, Config) VALUES (" + AppHelpers.QuoteSql(current.VendorId) + ", 'X','X')";
					AppHelpers.TryExecute(connection, text2);
					text2 = "UPDATE SATALIA_USERS SET Code=" + AppHelpers.QuoteSql(current.Code) + ", AltCode=" + AppHelpers.QuoteSql(current.AltCode) + ", Password=" + AppHelpers.QuoteSql(current.EncodedPassword) + ", Config=" + AppHelpers.QuoteSql(current.Config) + ", State = " + current.State + " WHERE CodVend=" + AppHelpers.QuoteSql(current.VendorId);
					AppHelpers.ExecuteQuery(connection, text2);
				}
				return;
			}
			// A null connection saves nothing and shows this message instead.
			AppHelpers.ShowOrDeferMessage("No se pudieron guardar los usuarios", true);
		}
	}
}
