using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;

namespace Welririx.Tests
{
	// A user's browser on the test site: it follows redirects, keeps the session cookie, posts
	// the shown form with a button's __WEVENT value, and reads rows and messages off the page.
	public class Browser
	{
		private readonly CookieContainer m_cookies = new CookieContainer();
		public Uri Url { get; private set; }
		public string Html { get; private set; }

		public string Get(string path)
		{
			return Send(new Uri(new Uri(TestSite.Url), path), null);
		}

		// Posts the form with its current values, the values given (by control ID), and the
		// button pressed: "<client id>|<applet method>". A name given twice posts both values
		// (two rows of a grid selected).
		public string Post(string eventValue, params string[] idValuePairs)
		{
			NameValueCollection form = Fields();
			HashSet<string> given = new HashSet<string>();
			for (int i = 0; i + 1 < idValuePairs.Length; i += 2)
			{
				string key = null;
				foreach (string k in form.AllKeys)
				{
					if (k == idValuePairs[i] || k.EndsWith("$" + idValuePairs[i])) key = k;
				}
				string name = key ?? idValuePairs[i];
				if (given.Contains(name)) form.Add(name, idValuePairs[i + 1]);
				else form[name] = idValuePairs[i + 1];
				given.Add(name);
			}
			form["__WEVENT"] = eventValue;
			StringBuilder body = new StringBuilder();
			foreach (string k in form.AllKeys)
			{
				foreach (string v in form.GetValues(k))
				{
					body.Append(body.Length > 0 ? "&" : "").Append(HttpUtility.UrlEncode(k)).Append('=').Append(HttpUtility.UrlEncode(v));
				}
			}
			string action = HttpUtility.HtmlDecode(Regex.Match(Html, "<form [^>]*action=\"([^\"]*)\"").Groups[1].Value);
			return Send(new Uri(Url, action), body.ToString());
		}

		private string Send(Uri uri, string body)
		{
			HttpWebRequest req = (HttpWebRequest)WebRequest.Create(uri);
			req.CookieContainer = m_cookies;
			req.AllowAutoRedirect = true;
			if (body != null)
			{
				req.Method = "POST";
				req.ContentType = "application/x-www-form-urlencoded";
				byte[] data = Encoding.UTF8.GetBytes(body);
				using (var s = req.GetRequestStream()) s.Write(data, 0, data.Length);
			}
			try
			{
				using (HttpWebResponse resp = (HttpWebResponse)req.GetResponse())
				using (var reader = new System.IO.StreamReader(resp.GetResponseStream()))
				{
					Url = resp.ResponseUri;
					Html = reader.ReadToEnd();
				}
			}
			catch (WebException ex) when (ex.Response != null)
			{
				// The server's error page says what failed.
				using (var reader = new System.IO.StreamReader(ex.Response.GetResponseStream()))
				{
					string text = Regex.Replace(HttpUtility.HtmlDecode(Regex.Replace(reader.ReadToEnd(), "<[^>]+>", " ")), "\\s+", " ");
					int at = text.IndexOf("Error 500");
					throw new WebException(text.Substring(Math.Max(0, at), Math.Min(1500, text.Length - Math.Max(0, at))), ex);
				}
			}
			return Html;
		}

		// The values the form posts: text boxes, checked boxes, selected options.
		public NameValueCollection Fields()
		{
			NameValueCollection form = new NameValueCollection();
			foreach (Match m in Regex.Matches(Html, "<input ([^>]*)>"))
			{
				string a = m.Groups[1].Value;
				string name = Attr(a, "name"), type = Attr(a, "type") ?? "text";
				if (name == null || ((type == "checkbox" || type == "radio") && !a.Contains(" checked"))) continue;
				form.Add(name, Attr(a, "value") ?? "");
			}
			foreach (Match m in Regex.Matches(Html, "<select [^>]*name=\"([^\"]*)\"[^>]*>(.*?)</select>", RegexOptions.Singleline))
			{
				Match sel = Regex.Match(m.Groups[2].Value, "<option value=\"([^\"]*)\" selected");
				if (!sel.Success) sel = Regex.Match(m.Groups[2].Value, "<option value=\"([^\"]*)\"");
				form.Add(HttpUtility.HtmlDecode(m.Groups[1].Value), sel.Success ? HttpUtility.HtmlDecode(sel.Groups[1].Value) : "");
			}
			return form;
		}

		private static string Attr(string attributes, string name)
		{
			Match m = Regex.Match(attributes, "\\b" + name + "=\"([^\"]*)\"");
			return m.Success ? HttpUtility.HtmlDecode(m.Groups[1].Value) : null;
		}

		// The text of each grid row's cells, joined by "|".
		public List<string> Rows()
		{
			List<string> rows = new List<string>();
			foreach (Match m in Regex.Matches(Html, "<tr><td><input.*?</tr>", RegexOptions.Singleline))
			{
				List<string> cells = new List<string>();
				foreach (Match c in Regex.Matches(m.Value, "<td>([^<]*)</td>")) cells.Add(HttpUtility.HtmlDecode(c.Groups[1].Value));
				rows.Add(String.Join("|", cells));
			}
			return rows;
		}

		public List<string> Messages()
		{
			List<string> messages = new List<string>();
			foreach (Match m in Regex.Matches(Html, "class=\"messagebox\">(.*?)</div>")) messages.Add(m.Groups[1].Value);
			return messages;
		}
	}
}
