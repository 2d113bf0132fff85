// Stand-in for Tecactus, the client of the Tecactus web API for Peru's registers (Tecactus.Api.Sunat.Ruc for a RUC,
// Tecactus.Api.Reniec.Dni for a DNI). It asks the API over HTTP as the client does (a form POST with the account's
// token as bearer, JSON answer) at the base address TECACTUS_API_URL, default http://localhost:56617/api, a service on
// this machine. A malformed number, an error status or a message instead of a record throws.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Net;
using System.Text;
using System.Web.Script.Serialization;

namespace Tecactus.Api
{
	internal static class TecactusHttp
	{
		internal static Dictionary<string, object> Post(string token, string path, string name, string value)
		{
			string baseUrl = Environment.GetEnvironmentVariable("TECACTUS_API_URL");
			if (string.IsNullOrEmpty(baseUrl))
			{
				baseUrl = "http://localhost:56617/api";
			}
			using (WebClient client = new WebClient())
			{
				client.Headers[HttpRequestHeader.Accept] = "application/json";
				client.Headers[HttpRequestHeader.Authorization] = "Bearer " + token;
				byte[] answer = client.UploadValues(baseUrl.TrimEnd('/') + "/" + path, "POST", new NameValueCollection { { name, value } });
				object record = new JavaScriptSerializer().DeserializeObject(Encoding.UTF8.GetString(answer));
				if (!(record is Dictionary<string, object>))
				{
					throw new InvalidOperationException(record == null ? "Respuesta vacía." : record.ToString());
				}
				return (Dictionary<string, object>)record;
			}
		}

		internal static string Text(Dictionary<string, object> record, string name)
		{
			object value;
			return record.TryGetValue(name, out value) && value != null ? value.ToString() : "";
		}

		internal static void CheckDigits(string value, int length, string message)
		{
			foreach (char c in value ?? "")
			{
				if (!char.IsDigit(c))
				{
					throw new ArgumentException(message);
				}
			}
			if ((value ?? "").Length != length)
			{
				throw new ArgumentException(message);
			}
		}
	}
}

namespace Tecactus.Api.Sunat
{
	public class Company
	{
		public string razon_social;
		public string direccion;
	}

	public class Ruc
	{
		private readonly string token;

		public Ruc(string token)
		{
			this.token = token;
		}

		public Company get(string ruc)
		{
			TecactusHttp.CheckDigits(ruc, 11, "RUC no es válido.");
			Dictionary<string, object> record = TecactusHttp.Post(token, "sunat/query/ruc", "ruc", ruc);
			return new Company { razon_social = TecactusHttp.Text(record, "razon_social"), direccion = TecactusHttp.Text(record, "direccion") };
		}
	}
}

namespace Tecactus.Api.Reniec
{
	public class Person
	{
		public string nombres;
		public string apellido_paterno;
		public string apellido_materno;
	}

	public class Dni
	{
		private readonly string token;

		public Dni(string token)
		{
			this.token = token;
		}

		public Person get(string dni)
		{
			TecactusHttp.CheckDigits(dni, 8, "DNI no es válido.");
			Dictionary<string, object> record = TecactusHttp.Post(token, "reniec/dni", "dni", dni);
			return new Person { nombres = TecactusHttp.Text(record, "nombres"), apellido_paterno = TecactusHttp.Text(record, "apellido_paterno"), apellido_materno = TecactusHttp.Text(record, "apellido_materno") };
		}
	}
}
