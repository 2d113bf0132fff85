// Stand-in for CDO (Collaboration Data Objects for Windows 2000, the CDO.Message mail object). Send does not reach a
// mail server: it writes the message it would send, as an .eml file (headers, then the HTML body), into the folder
// named by MAIL_OUTBOX_DIR (default ./MailOutbox). The SMTP server, port and SSL of the configuration in force are
// noted in an X-Smtp-Server header; the password is not written. Like CDO, it refuses a message without sender or
// recipient.
using System;
using System.IO;
using System.Text;

namespace CDO
{
	public enum CdoSendUsing { cdoSendUsingPort = 2 }

	public enum CdoProtocolsAuthentication { cdoBasic = 1 }

	public interface IConfiguration
	{
		ADODB.Fields Fields { get; }
	}

	public interface Message
	{
		IConfiguration Configuration { get; }
		string HTMLBody { get; set; }
		string Subject { get; set; }
		string From { get; set; }
		string To { get; set; }
		void Send();
	}

	public class ConfigurationClass : IConfiguration
	{
		public ADODB.Fields Fields { get; } = new ADODB.Fields();
	}

	public class MessageClass : Message
	{
		private const string Schema = "http://schemas.microsoft.com/cdo/configuration/";

		public IConfiguration Configuration { get; } = new ConfigurationClass();
		public string HTMLBody { get; set; }
		public string Subject { get; set; }
		public string From { get; set; }
		public string To { get; set; }

		public void Send()
		{
			if (string.IsNullOrEmpty(From) || string.IsNullOrEmpty(To))
			{
				throw new InvalidOperationException("At least one recipient and the sender are required.");
			}
			string folder = Environment.GetEnvironmentVariable("MAIL_OUTBOX_DIR");
			if (string.IsNullOrEmpty(folder))
			{
				folder = Path.Combine(Environment.CurrentDirectory, "MailOutbox");
			}
			Directory.CreateDirectory(folder);
			ADODB.Fields fields = Configuration.Fields;
			StringBuilder mail = new StringBuilder();
			mail.Append("X-Smtp-Server: " + fields.InForce(Schema + "smtpserver") + ":" + fields.InForce(Schema + "smtpserverport") + " ssl=" + fields.InForce(Schema + "smtpusessl") + "\r\n");
			mail.Append("Date: " + DateTime.Now.ToString("r") + "\r\n");
			mail.Append("From: " + From + "\r\n");
			mail.Append("To: " + To + "\r\n");
			mail.Append("Subject: " + Subject + "\r\n");
			mail.Append("MIME-Version: 1.0\r\nContent-Type: text/html; charset=utf-8\r\n\r\n");
			mail.Append(HTMLBody);
			string name = DateTime.Now.ToString("yyyyMMdd-HHmmss-fff");
			string file = Path.Combine(folder, name + ".eml");
			for (int copy = 1; File.Exists(file); copy++)
			{
				file = Path.Combine(folder, name + "-" + copy + ".eml");
			}
			File.WriteAllText(file, mail.ToString(), new UTF8Encoding(false));
		}
	}
}
