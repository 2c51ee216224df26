using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Hosting;

namespace Welririx.CDR.Building.Tests
{
	/// <summary>
	/// Runs requests against the built site inside an ASP.NET host of this process.
	/// </summary>
	public class SiteHost : MarshalByRefObject
	{
		private static SiteHost s_Host;

		public static SiteHost Instance
		{
			get
			{
				// One host serves every test in the process, so it is created once under the lock.
				lock (typeof(SiteHost))
				{
				if (s_Host == null)
				{
					string built = AppDomain.CurrentDomain.BaseDirectory;
					// The site folder sits four levels above the build output.
					string site = Path.GetFullPath(Path.Combine(built, "../../../../site"));
					// The host runs SiteHost in the site's own AppDomain, which loads types from
					// the site's bin folder, so this assembly must be copied there first.
					File.Copy(Path.Combine(built, "Welririx.CDR.Building.Tests.dll"), Path.Combine(site, "bin", "Welririx.CDR.Building.Tests.dll"), true);
					s_Host = (SiteHost) ApplicationHost.CreateApplicationHost(typeof(SiteHost), "/", site);
				}
				return s_Host;
				}
			}
		}

		/// <summary>
		/// A null lease keeps the remoted host alive however long the tests idle between calls.
		/// </summary>
		public override object InitializeLifetimeService()
		{
			return null;
		}

		/// <summary>
		/// Answers status, location, cookie and body of one request.
		/// </summary>
		public string[] Process(string page, string query, string body, string cookie)
		{
			StringWriter output = new StringWriter();
			WorkerRequest request = new WorkerRequest(page, query, output, body, cookie);
			HttpRuntime.ProcessRequest(request);
			// Order matters: Browser reads the location at 1, the cookie at 2 and the body at 3.
			return new string[] { request.Status.ToString(), request.Location, request.Cookie, output.ToString() };
		}

		private class WorkerRequest : SimpleWorkerRequest
		{
			private readonly string m_Page;
			private readonly byte[] m_Body;
			private readonly string m_Cookie;
			public int Status = 200;
			public string Location;
			public string Cookie;

			public WorkerRequest(string page, string query, TextWriter output, string body, string cookie) : base(page, query, output)
			{
				// The leading slash is added here and stripped for the file path; Browser strips
				// it from redirect locations.
				m_Page = "/" + page;
				m_Body = body == null ? null : Encoding.UTF8.GetBytes(body);
				m_Cookie = cookie;
			}

			public override string GetUriPath()
			{
				return m_Page;
			}

			public override string GetFilePath()
			{
				return m_Page;
			}

			public override string GetPathInfo()
			{
				return "";
			}

			public override string GetFilePathTranslated()
			{
				return Path.Combine(HttpRuntime.AppDomainAppPath, m_Page.Substring(1));
			}

			public override string GetHttpVerbName()
			{
				// Any non-null body, even an empty one, makes a POST.
				return m_Body == null ? "GET" : "POST";
			}

			public override byte[] GetPreloadedEntityBody()
			{
				return m_Body;
			}

			public override int GetPreloadedEntityBodyLength()
			{
				return m_Body == null ? 0 : m_Body.Length;
			}

			public override bool IsEntireEntityBodyIsPreloaded()
			{
				return true;
			}

			public override string GetKnownRequestHeader(int index)
			{
				// Declaring the form content type is what lets ASP.NET parse the body into the
				// posted form.
				if (index == HeaderContentType && m_Body != null)
				{
					return "application/x-www-form-urlencoded";
				}
				if (index == HeaderContentLength && m_Body != null)
				{
					return m_Body.Length.ToString();
				}
				return index == HeaderCookie ? m_Cookie : base.GetKnownRequestHeader(index);
			}

			public override void SendStatus(int statusCode, string statusDescription)
			{
				Status = statusCode;
			}

			public override void SendKnownResponseHeader(int index, string value)
			{
				if (index == HeaderLocation)
				{
					Location = value;
				}
				else if (index == HeaderSetCookie)
				{
					// Keeps only name=value; the cookie's attributes are dropped.
					Cookie = value.Split(';')[0];
				}
			}

			public override void SendUnknownResponseHeader(string name, string value)
			{
				if (name == "Set-Cookie")
				{
					Cookie = value.Split(';')[0];
				}
			}
		}
	}

	/// <summary>
	/// A user's browser: one session, follows redirects, posts the current page's form with the button pressed.
	/// </summary>
	public class Browser
	{
		private string m_Cookie;
		public string Page;
		public string Html;

		public string Start(string menuEntry)
		{
			return Open("Default.aspx", "start=" + HttpUtility.UrlEncode(menuEntry), null);
		}

		/// <summary>
		/// Posts the fields (name, value, name, value...) to the current page with the action of the button pressed.
		/// </summary>
		public string Press(string action, params string[] fields)
		{
			StringBuilder body = new StringBuilder("__ACTION=" + HttpUtility.UrlEncode(action));
			// Only the listed fields are sent, not the rest of the page's form. A trailing
			// unpaired name is ignored.
			for (int i = 0; i + 1 < fields.Length; i += 2)
			{
				body.Append("&" + HttpUtility.UrlEncode(fields[i]) + "=" + HttpUtility.UrlEncode(fields[i + 1]));
			}
			return Open(Page, "", body.ToString());
		}

		private string Open(string page, string query, string body)
		{
			// Redirects are followed as GETs without the body, up to 10 hops.
			for (int hops = 0; hops < 10; hops++)
			{
				string[] answer = SiteHost.Instance.Process(page, query, body, m_Cookie);
				// A response that sets no cookie keeps the session's current one.
				m_Cookie = answer[2] ?? m_Cookie;
				// Page ends as the last page fetched, so the next Press posts to it.
				Page = page;
				if (answer[1] == null)
				{
					Html = answer[3];
					return Html;
				}
				string[] location = answer[1].TrimStart('/').Split('?');
				page = location[0];
				query = location.Length > 1 ? location[1] : "";
				body = null;
			}
			throw new InvalidOperationException("Too many redirects");
		}

		/// <summary>
		/// The messages that the page shows, and the validation messages beside its boxes.
		/// </summary>
		public List<string> Messages
		{
			get
			{
				List<string> messages = new List<string>();
				// Only text with no nested tag is matched.
				foreach (Match match in Regex.Matches(Html, "class=\"(message|validation)\">([^<]*)<"))
				{
					messages.Add(HttpUtility.HtmlDecode(match.Groups[2].Value));
				}
				return messages;
			}
		}

		/// <summary>
		/// The value a box of that id shows.
		/// </summary>
		public string Value(string id)
		{
			Match input = Regex.Match(Html, "<input[^>]*id=\"(\\w+_)?" + id + "\"[^>]*>");
			// Empty where no box of that id is found. The id may carry a container prefix ending
			// in an underscore.
			return HttpUtility.HtmlDecode(Regex.Match(input.Value, "value=\"([^\"]*)\"").Groups[1].Value);
		}

		/// <summary>
		/// The rows of the grid of that id: the text of each cell.
		/// </summary>
		public List<string[]> Rows(string id)
		{
			List<string[]> rows = new List<string[]>();
			Match table = Regex.Match(Html, "<table border=\"1\" id=\"(\\w+_)?" + id + "\">(.*?)</table>", RegexOptions.Singleline);
			// Only rows that begin with a checkbox cell count, so header rows are skipped.
			foreach (Match row in Regex.Matches(table.Groups[2].Value, "<tr><td><input.*?</tr>"))
			{
				List<string> cells = new List<string>();
				// Cells holding markup, such as the checkbox or buttons, are left out, so column
				// numbers count text cells only.
				foreach (Match cell in Regex.Matches(row.Value, "<td>([^<]*)</td>"))
				{
					cells.Add(HttpUtility.HtmlDecode(cell.Groups[1].Value));
				}
				rows.Add(cells.ToArray());
			}
			return rows;
		}

		/// <summary>
		/// The number of the first row of the grid that holds the text; -1 where none does.
		/// </summary>
		public int RowOf(string id, string text)
		{
			List<string[]> rows = Rows(id);
			for (int i = 0; i < rows.Count; i++)
			{
				if (Array.IndexOf(rows[i], text) >= 0)
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// The key that the Edit button of the first row holding the text gives.
		/// </summary>
		public int KeyOf(string id, string text)
		{
			// The key is the number after the last '|' in that row. Where no row holds the text,
			// int.Parse throws.
			Match row = Regex.Match(Html, "<tr><td><input type=\"checkbox\" name=\"(\\w+\\$)?" + id + "\\$row\"((?!</tr>).)*<td>" + Regex.Escape(text) + "</td>((?!</tr>).)*\\|(\\d+)\"");
			return int.Parse(row.Groups[4].Value);
		}
	}
}
