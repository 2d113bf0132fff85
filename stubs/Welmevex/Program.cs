// Stand-in for the Welmevex licence and update web service (SOAP 1.1, namespace http://tempuri.org/) that the
// programs' DorriNix.Welmevex proxy calls at the URL of its setting. It is a licence server: it refuses every
// licence request (GetKey, ExtractSFID) and knows no user (GetUserInfo); GetUpdate has no update to offer.
// Usage: dotnet Welmevex.dll [port]   (default 56615, on 127.0.0.1)
using System;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml.Linq;

XNamespace soap = "http://schemas.xmlsoap.org/soap/envelope/";
XNamespace tempuri = "http://tempuri.org/";
int port = args.Length > 0 ? int.Parse(args[0]) : 56615;
HttpListener listener = new HttpListener();
listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
listener.Prefixes.Add("http://localhost:" + port + "/");
listener.Start();
Console.WriteLine("Welmevex stand-in on 127.0.0.1:" + port);
while (true)
{
	HttpListenerContext context = listener.GetContext();
	try
	{
		XElement call = XDocument.Load(context.Request.InputStream).Root.Element(soap + "Body").Elements().First();
		string method = call.Name.LocalName;
		XElement result = new XElement(tempuri + (method + "Result"));
		if (method == "GetKey")
			result.Value = "BLOCKED_ERROR";
		else if (method == "ExtractSFID")
			result.Value = "NO_SFIDF_ERROR";
		else if (method == "GetUserInfo")
			result.Add(new XElement(tempuri + "infoError", "USER_NO_FOUND_ERROR"));
		else if (method == "GetUpdate")
			result.Add(new XElement(tempuri + "upl_CODE", (string)call.Element(tempuri + "upl_CODE")), new XElement(tempuri + "upl_ID", (string)call.Element(tempuri + "upl_ID")));
		else
			throw new InvalidOperationException("Unknown method " + method);
		Reply(context, 200, new XElement(tempuri + (method + "Response"), result));
	}
	catch (Exception ex)
	{
		Reply(context, 500, new XElement(soap + "Fault", new XElement("faultcode", "soap:Client"), new XElement("faultstring", ex.Message)));
	}
}

static void Reply(HttpListenerContext context, int status, XElement body)
{
	XNamespace soap = "http://schemas.xmlsoap.org/soap/envelope/";
	byte[] bytes = Encoding.UTF8.GetBytes(new XDocument(new XElement(soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", soap), new XElement(soap + "Body", body))).ToString());
	context.Response.StatusCode = status;
	context.Response.ContentType = "text/xml; charset=utf-8";
	context.Response.OutputStream.Write(bytes, 0, bytes.Length);
	context.Response.Close();
}
