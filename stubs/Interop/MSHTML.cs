// Stand-in for MSHTML, the HTML document object model of Internet Explorer (IHTMLDocument3.getElementById,
// IHTMLElement.innerHTML and click, IHTMLInputElement.value), done with what .NET has: the document is the page text
// the SHDocVw stand-in fetched; an element is found by its id in it; a value typed into an input is kept, and clicking
// a submit button (or an ASP.NET __doPostBack link) posts the element's form, with those values, and loads the answer.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;

namespace MSHTML
{
	public interface IHTMLElement
	{
		string innerHTML { get; }
		void click();
	}

	public interface IHTMLInputElement
	{
		string value { get; set; }
	}

	public interface IHTMLDocument3
	{
		IHTMLElement getElementById(string id);
	}

	public class HTMLDocumentClass : IHTMLDocument3
	{
		private static readonly Regex Attribute = new Regex("([\\w:.-]+)\\s*=\\s*(?:\"([^\"]*)\"|'([^']*)'|([^\\s>]+))");
		private readonly CookieContainer cookies = new CookieContainer();
		internal readonly Dictionary<string, string> TypedValues = new Dictionary<string, string>();
		internal string Url = "";
		internal string Html = "";

		/// <summary>Gets the page (or posts the form body to it) and makes the answer the document.</summary>
		internal void Load(string url, string postBody)
		{
			HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
			request.CookieContainer = cookies;
			request.Timeout = 30000;
			request.UserAgent = "Mozilla/5.0";
			if (postBody != null)
			{
				byte[] body = Encoding.UTF8.GetBytes(postBody);
				request.Method = "POST";
				request.ContentType = "application/x-www-form-urlencoded";
				request.Referer = Url;
				using (Stream stream = request.GetRequestStream())
				{
					stream.Write(body, 0, body.Length);
				}
			}
			using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
			using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8, true))
			{
				Html = reader.ReadToEnd();
				Url = response.ResponseUri.ToString();
			}
			TypedValues.Clear();
		}

		internal static Dictionary<string, string> Attributes(string tag)
		{
			Dictionary<string, string> attributes = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			foreach (Match match in Attribute.Matches(tag))
			{
				string value = match.Groups[2].Success ? match.Groups[2].Value : match.Groups[3].Success ? match.Groups[3].Value : match.Groups[4].Value;
				attributes[match.Groups[1].Value] = WebUtility.HtmlDecode(value);
			}
			return attributes;
		}

		/// <summary>The start tag of the element with this id: its position and text, or null.</summary>
		internal Match FindTag(string id)
		{
			Match match = new Regex("<(\\w+)[^>]*\\sid\\s*=\\s*[\"']?" + Regex.Escape(id) + "[\"'\\s>/][^>]*>?", RegexOptions.IgnoreCase).Match(Html);
			return match.Success ? match : null;
		}

		public IHTMLElement getElementById(string id)
		{
			return FindTag(id) == null ? null : new HTMLElement(this, id);
		}

		/// <summary>Posts the form around position, with the values typed into it, plus the extra fields.</summary>
		internal void Submit(int position, Dictionary<string, string> extra)
		{
			int start = Html.LastIndexOf("<form", position, StringComparison.OrdinalIgnoreCase);
			if (start < 0)
			{
				return;
			}
			int end = Html.IndexOf("</form", start, StringComparison.OrdinalIgnoreCase);
			string form = end < 0 ? Html.Substring(start) : Html.Substring(start, end - start);
			Dictionary<string, string> formTag = Attributes(form.Substring(0, form.IndexOf('>') + 1));
			List<string> pairs = new List<string>();
			foreach (Match input in new Regex("<(input|select|textarea)\\b[^>]*>", RegexOptions.IgnoreCase).Matches(form))
			{
				Dictionary<string, string> attributes = Attributes(input.Value);
				string name, type, value;
				if (!attributes.TryGetValue("name", out name) || extra.ContainsKey(name))
				{
					continue;
				}
				attributes.TryGetValue("type", out type);
				type = (type ?? "text").ToLowerInvariant();
				if (type == "submit" || type == "button" || type == "image" || type == "reset" || ((type == "checkbox" || type == "radio") && !attributes.ContainsKey("checked")))
				{
					continue;
				}
				if (!TypedValues.TryGetValue(name, out value) && !attributes.TryGetValue("value", out value))
				{
					value = "";
				}
				pairs.Add(Uri.EscapeDataString(name) + "=" + Uri.EscapeDataString(value));
			}
			foreach (KeyValuePair<string, string> field in extra)
			{
				pairs.Add(Uri.EscapeDataString(field.Key) + "=" + Uri.EscapeDataString(field.Value));
			}
			string action;
			formTag.TryGetValue("action", out action);
			Load(new Uri(new Uri(Url), string.IsNullOrEmpty(action) ? Url : action).ToString(), string.Join("&", pairs.ToArray()));
		}
	}

	public class HTMLElement : IHTMLElement, IHTMLInputElement
	{
		private readonly HTMLDocumentClass document;
		private readonly string id;

		internal HTMLElement(HTMLDocumentClass document, string id)
		{
			this.document = document;
			this.id = id;
		}

		private string Name
		{
			get
			{
				string name;
				Match tag = document.FindTag(id);
				return tag != null && HTMLDocumentClass.Attributes(tag.Value).TryGetValue("name", out name) ? name : id;
			}
		}

		public string value
		{
			get
			{
				string typed;
				Match tag = document.FindTag(id);
				if (document.TypedValues.TryGetValue(Name, out typed))
				{
					return typed;
				}
				return tag != null && HTMLDocumentClass.Attributes(tag.Value).TryGetValue("value", out typed) ? typed : "";
			}
			set { document.TypedValues[Name] = value ?? ""; }
		}

		/// <summary>The text between the element's start tag and its matching end tag.</summary>
		public string innerHTML
		{
			get
			{
				Match tag = document.FindTag(id);
				if (tag == null)
				{
					return "";
				}
				string name = tag.Groups[1].Value;
				int start = tag.Index + tag.Length;
				int depth = 1;
				Regex tags = new Regex("<(/?)" + name + "\\b[^>]*>", RegexOptions.IgnoreCase);
				for (Match next = tags.Match(document.Html, start); next.Success; next = next.NextMatch())
				{
					depth += next.Groups[1].Value == "/" ? -1 : 1;
					if (depth == 0)
					{
						return document.Html.Substring(start, next.Index - start);
					}
				}
				return "";
			}
		}

		/// <summary>A submit button posts its form; an ASP.NET postback link posts the form with its event target.</summary>
		public void click()
		{
			Match tag = document.FindTag(id);
			if (tag == null)
			{
				return;
			}
			Dictionary<string, string> attributes = HTMLDocumentClass.Attributes(tag.Value);
			Dictionary<string, string> extra = new Dictionary<string, string>();
			string href;
			if (attributes.TryGetValue("href", out href))
			{
				Match postBack = Regex.Match(href, "__doPostBack\\(\\s*'([^']*)'\\s*,\\s*'([^']*)'");
				if (!postBack.Success)
				{
					document.Load(new Uri(new Uri(document.Url), href).ToString(), null);
					return;
				}
				extra["__EVENTTARGET"] = postBack.Groups[1].Value;
				extra["__EVENTARGUMENT"] = postBack.Groups[2].Value;
			}
			else
			{
				string value;
				extra[Name] = attributes.TryGetValue("value", out value) ? value : "";
			}
			document.Submit(tag.Index, extra);
		}
	}
}
