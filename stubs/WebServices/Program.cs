// Stand-in for the web services the POS calls at the addresses of its settings (Braviro.exe.config): the tax-id
// lookups of customer creation (SENIAT's getrif XML, the CNE's voter page, the Panama tax office's query page, the
// Tecactus API of Peru's registers at TECACTUS_API_URL), the loyalty API (GetMemberDetails, GetMemberBenefits, Redeem,
// SubmitPurchase, CancelPurchase, PayWithBudget, CancelBudgetPayment) and the currency quotes (quotes.csv).
// It answers from the files beside it: registry.txt (taxpayers by id), members.txt (loyalty members with their points
// and budgets, which the calls change and write back), gifts.txt (redeemable codes) and quotes.txt (rates).
// Usage: dotnet WebServices.dll [port]   (default 56617, on 127.0.0.1)
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

string folder = AppContext.BaseDirectory;
List<string[]> registry = Rows("registry.txt");
List<string[]> members = Rows("members.txt");
List<string[]> gifts = Rows("gifts.txt");
// Redemptions by transaction, purchases by confirmation and budget payments by id, as the loyalty calls make them.
var redeemed = new List<(string Transaction, string Code, string[] Member, int Points)>();
var purchases = new Dictionary<string, (string[] Member, int Points, string Transaction)>();
var payments = new Dictionary<string, (string[] Member, int Cents)>();
int port = args.Length > 0 ? int.Parse(args[0]) : 56617;
HttpListener listener = new HttpListener();
listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
listener.Prefixes.Add("http://localhost:" + port + "/");
listener.Start();
Console.WriteLine("Web services stand-in on 127.0.0.1:" + port);
while (true)
{
	HttpListenerContext context = listener.GetContext();
	try
	{
		string path = context.Request.Url.AbsolutePath;
		var query = System.Web.HttpUtility.ParseQueryString(context.Request.Url.Query);
		string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
		var form = System.Web.HttpUtility.ParseQueryString(body);
		if (path.EndsWith("/getrif"))
		{
			string[] t = Taxpayer(query["rif"]);
			Reply(context, 200, "text/xml", t == null ? "450" : "<?xml version=\"1.0\" encoding=\"ISO-8859-1\"?><rif:Rif xmlns:rif=\"rif\" rif:numeroRif=\"" + t[0] + "\"><rif:Nombre>" + t[1] + "</rif:Nombre><rif:AgenteRetencionIVA>" + t[3] + "</rif:AgenteRetencionIVA><rif:ContribuyenteIVA>" + t[4] + "</rif:ContribuyenteIVA><rif:Tasa>" + t[5] + "</rif:Tasa></rif:Rif>");
		}
		else if (path.EndsWith("/ce.php"))
		{
			string[] t = Taxpayer(query["nacionalidad"] + query["cedula"]);
			Reply(context, 200, "text/html", "<html><body><table>" + (t == null ? "<tr><td><b>Esta cédula de identidad no se encuentra inscrita en el Registro Electoral.</b></td></tr>"
				: "<tr><td align=\"left\"><b><font color=\"#00387b\">Cédula:</font></b></td><td align=\"left\">" + t[0] + "</td></tr><tr><td align=\"left\"><b><font color=\"#00387b\">Nombre:</font></b></td><td align=\"left\"><b>" + t[1] + "</b></td></tr>") + "</table></body></html>");
		}
		else if (path.EndsWith("/AdministrarParametro.aspx"))
		{
			// The query page; its search posts the form back and the answer holds the grid of the taxpayer found.
			string ruc = form.AllKeys.Where(k => k != null && k.EndsWith("C_RUC")).Select(k => form[k]).FirstOrDefault();
			string grid = "";
			if (ruc != null)
			{
				string[] t = Taxpayer(ruc);
				string cell = "<td style=\"white-space: nowrap;\">";
				grid = "<table id=\"Contenedor_Contenedor_grv\"><tr><th>RUC</th><th>Dirección</th><th>ITBMS</th><th>Nombre</th></tr>" + (t == null ? "<tr><td>No hay registros para mostrar</td></tr>"
					: "<tr>" + cell + t[0] + "</td>" + cell + t[2] + "</td>" + cell + t[4] + "</td>" + cell + t[1] + "</td></tr>") + "</table>";
			}
			Reply(context, 200, "text/html", "<html><body><form method=\"post\" id=\"form1\"><input type=\"text\" name=\"ctl00$Contenedor$Contenedor$C_RUC\" id=\"Contenedor_Contenedor_C_RUC\" value=\"" + WebUtility.HtmlEncode(ruc ?? "") + "\" /><input type=\"submit\" name=\"ctl00$Contenedor$Contenedor$botonBuscar\" value=\"Buscar\" id=\"Contenedor_Contenedor_botonBuscar\" />" + grid + "</form></body></html>");
		}
		else if (path.EndsWith("/sunat/query/ruc") || path.EndsWith("/reniec/dni"))
		{
			string[] t = Taxpayer(form["ruc"] ?? form["dni"]);
			string[] words = t == null ? null : t[1].Split(' ');
			object record = t == null ? "No se encontraron resultados." : form["ruc"] != null ? new { ruc = t[0], razon_social = t[1], direccion = t[2] }
				: new { dni = t[0], nombres = string.Join(" ", words.Take(Math.Max(1, words.Length - 2))), apellido_paterno = words.Length > 2 ? words[^2] : words.Length > 1 ? words[^1] : "", apellido_materno = words.Length > 2 ? words[^1] : "" };
			Reply(context, t == null ? 404 : 200, "application/json", JsonSerializer.Serialize(record));
		}
		else if (path.Contains("/alpha/api/"))
		{
			Reply(context, 200, "application/json", Loyalty(path.Substring(path.LastIndexOf('/') + 1), JsonNode.Parse(body)).ToJsonString());
		}
		else if (path.EndsWith("/quotes.csv"))
		{
			// s=VESUSD=X asks the price of one VES in USD; quotes.txt gives each pair one way, the other is its inverse.
			string pair = (query["s"] ?? "").Replace("=X", "");
			string[] q = Rows("quotes.txt").FirstOrDefault(r => pair.Length == 6 && (r[0] == pair || r[0] == pair.Substring(3) + pair.Substring(0, 3)));
			string price = q == null ? "N/A" : (q[0] == pair ? decimal.Parse(q[1], CultureInfo.InvariantCulture) : Math.Round(1m / decimal.Parse(q[1], CultureInfo.InvariantCulture), 6)).ToString(CultureInfo.InvariantCulture);
			Reply(context, 200, "text/csv", "\"" + pair + "=X\"," + price + "," + "\"" + DateTime.UtcNow.ToString("M/d/yyyy", CultureInfo.InvariantCulture) + "\",\"" + DateTime.UtcNow.ToString("h:mmtt", CultureInfo.InvariantCulture).ToLowerInvariant() + "\"" + "\r\n");
		}
		else
		{
			Reply(context, 404, "text/plain", "Not found: " + path);
		}
	}
	catch (Exception ex)
	{
		Reply(context, 500, "text/plain", ex.Message);
	}
}

// The loyalty API: the member is the request's first customer, by government id or else phone number.
JsonObject Loyalty(string method, JsonNode call)
{
	JsonNode customer = call["Customers"]?[0];
	string[] member = members.FirstOrDefault(m => customer != null && (Text(customer["GovID"]) != "" ? m[2] == Text(customer["GovID"]) : m[1] == Text(customer["PhoneNumber"])));
	int total = (int)(call["TotalSum"]?.GetValue<decimal>() ?? 0);
	string transaction = Text(call["TransactionID"]);
	if (method == "CancelPurchase")
	{
		if (!purchases.Remove(Text(call["Confirmation"]), out var purchase))
			return Refuse("Compra no encontrada");
		Change(purchase.Member, 7, -purchase.Points);
		foreach (var r in redeemed.Where(r => r.Transaction == purchase.Transaction).ToList())
		{
			Change(r.Member, 7, r.Points);
			redeemed.Remove(r);
		}
		return Accept();
	}
	if (method == "CancelBudgetPayment")
	{
		if (!payments.Remove(Text(call["PaymentUID"]), out var payment))
			return Refuse("Pago no encontrado");
		Change(payment.Member, 8, payment.Cents);
		JsonObject cancelled = Accept();
		cancelled["NewPointsSet"] = new JsonObject { ["Points"] = payment.Member[7], ["WeightedPoints"] = payment.Member[8] };
		return cancelled;
	}
	if (member == null)
		return Refuse("Socio no encontrado");
	JsonObject result = Accept();
	if (method == "GetMemberDetails")
	{
		result["Membership"] = new JsonArray(new JsonObject { ["Key"] = member[0], ["PhoneNumber"] = member[1], ["GovID"] = member[2], ["FirstName"] = member[3], ["LastName"] = member[4], ["Email"] = member[5], ["AddressLine1"] = member[6], ["Points"] = member[7], ["WeightedPoints"] = member[8], ["BudgetWeighted"] = member[8], ["Status"] = "Active", ["MembershipStatus"] = "Active" });
	}
	else if (method == "GetMemberBenefits")
	{
		int sum = total * int.Parse(member[9]) / 100;
		result["Discounts"] = new JsonArray(sum == 0 ? Array.Empty<JsonNode>() : new JsonNode[] { new JsonObject { ["Description"] = "Descuento de socio " + member[9] + "%", ["Sum"] = sum } });
	}
	else if (method == "Redeem")
	{
		// A code is paid in points once per transaction; asked again in the same one it gives the same benefits.
		JsonArray discounts = new JsonArray(), items = new JsonArray();
		string[] codes = call["RedeemCodes"].AsArray().Select(Text).ToArray();
		string unknown = codes.FirstOrDefault(c => !gifts.Any(g => g[0] == c));
		if (unknown != null)
			return Refuse("Código no válido: " + unknown);
		string[][] owed = gifts.Where(g => codes.Contains(g[0]) && !redeemed.Any(r => r.Transaction == transaction && r.Code == g[0])).ToArray();
		if (int.Parse(member[7]) < owed.Sum(g => int.Parse(g[1])))
			return Refuse("Puntos insuficientes");
		foreach (string[] gift in owed)
		{
			Change(member, 7, -int.Parse(gift[1]));
			redeemed.Add((transaction, gift[0], member, int.Parse(gift[1])));
		}
		foreach (string[] gift in gifts.Where(g => codes.Contains(g[0])))
		{
			if (int.Parse(gift[2]) > 0)
				discounts.Add(new JsonObject { ["Description"] = gift[0], ["Sum"] = int.Parse(gift[2]) });
			foreach (string item in gift[3].Split(',', StringSplitOptions.RemoveEmptyEntries))
				items.Add(item);
		}
		result["Discounts"] = discounts.Count == 0 ? null : discounts;
		result["ItemCodes"] = items;
	}
	else if (method == "SubmitPurchase")
	{
		// One point per unit paid (in hundredths, as the total in cents); the negative total of a return takes them back.
		string confirmation = "C" + Guid.NewGuid().ToString("N").Substring(0, 12);
		purchases[confirmation] = (member, total, transaction);
		Change(member, 7, total);
		result["Status"] = "Ok";
		result["Confirmation"] = confirmation;
		result["ExpectedTotalSum"] = total.ToString();
	}
	else if (method == "PayWithBudget")
	{
		// Without a code the member is sent one; with the member's code the budget pays what it can of the total.
		string code = Text(call["VerificationCode"]);
		int budget = int.Parse(member[8]);
		int charge = call["AllowPartialPayment"]?.GetValue<bool>() == true ? Math.Min(total, budget) : total;
		if (code == "")
			return Refuse("Código de verificación enviado al socio");
		if (code != member[10])
			return Refuse("Código de verificación no válido");
		if (charge <= 0 || charge > budget)
			return Refuse("Saldo insuficiente");
		Change(member, 8, -charge);
		string uid = "P" + Guid.NewGuid().ToString("N").Substring(0, 12);
		payments[uid] = (member, charge);
		result["PaymentUID"] = uid;
		result["ActualCharge"] = -charge;
	}
	else
		return Refuse("Método desconocido: " + method);
	return result;
}

// Changes a member's points (column 7) or budget (column 8), both in hundredths, and writes the members back.
void Change(string[] member, int column, int by)
{
	member[column] = (int.Parse(member[column]) + by).ToString();
	File.WriteAllLines(Path.Combine(folder, "members.txt"), File.ReadAllLines(Path.Combine(folder, "members.txt")).Where(l => l.StartsWith("#")).Concat(members.Select(m => string.Join("\t", m))));
}

// The taxpayer with this id (dashes and spaces aside, any case): id, name, address, withholding agent, IVA taxpayer, rate.
string[] Taxpayer(string id)
{
	string key = (id ?? "").Replace("-", "").Replace(" ", "").ToUpperInvariant();
	return registry.FirstOrDefault(t => t[0].Replace("-", "").Replace(" ", "").ToUpperInvariant() == key && key != "");
}

List<string[]> Rows(string file)
{
	return File.ReadAllLines(Path.Combine(folder, file)).Where(l => l.Trim() != "" && !l.StartsWith("#")).Select(l => l.Split('\t')).ToList();
}

static string Text(JsonNode node)
{
	return node == null ? "" : node.ToString();
}

static JsonObject Accept()
{
	return new JsonObject { ["Result"] = "Y" };
}

static JsonObject Refuse(string message)
{
	return new JsonObject { ["Result"] = "N", ["ErrorMessage"] = message };
}

static void Reply(HttpListenerContext context, int status, string type, string text)
{
	byte[] bytes = Encoding.UTF8.GetBytes(text);
	context.Response.StatusCode = status;
	context.Response.ContentType = type + "; charset=utf-8";
	context.Response.OutputStream.Write(bytes, 0, bytes.Length);
	context.Response.Close();
}
