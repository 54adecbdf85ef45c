/*
 * Rebuilds the SQLite database from the schema and data scripts, then runs each request through
 * UID02003BUI as OnInit, Process and Render and returns the HTML for regular-expression checks.
 * FreshDb, Execute and Column all open the file named by ZZGeneral.DbName, and Post reads the
 * static Block. Because of that shared state, the assembly turns off parallel test runs. A test
 * that switches Block relies on the next FreshDb to set it back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.UI;
using Ixlelin.Framework;
using Ixlelin.UserPanel;
using Mono.Data.Sqlite;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace UID02003B.Tests
{
	/// <summary>Drives UID02003BUI as web/UID02003B.ashx does, on a fresh database made from the start's schema files.</summary>
	static class Host
	{
		public const string Admin = "LB7Q2X9ADMIN";
		public const string Guest = "LBGUEST";
		/// <summary>
		/// ZZPanels value of a page opened from the parent screen: the UID02003A panel's XUSQL_CODE
		/// set to QID02003B.
		/// </summary>
		public static readonly string Parent = Panels("UID02003A.XUSQL_CODE=QID02003B");

		/// <summary>The sign-in block that Post sends; FreshDb sets it back to Admin.</summary>
		public static string Block = Admin;

		public static void FreshDb(params string[] sql)
		{
			Block = Admin;
			string dbName = ZZGeneral.DbName();
			File.Delete(dbName);
			string root = AppDomain.CurrentDomain.BaseDirectory;
			while (!File.Exists(Path.Combine(root, "db", "schema.sql"))) root = Path.GetDirectoryName(root);
			// The stub schema comes first, then the screen's schema and data, then the test's own
			// statements, so a test's inserts run against tables that already exist.
			var script = new[] { "stubs/schema.sql", "db/schema.sql", "db/data.sql" }.Select(f => File.ReadAllText(Path.Combine(root, f))).Concat(sql);
			Execute(string.Join("\n", script));
		}

		public static void Execute(string sql)
		{
			using (var connection = new SqliteConnection("Data Source=" + ZZGeneral.DbName()))
			{
				connection.Open();
				using (var command = connection.CreateCommand())
				{
					command.CommandText = sql;
					command.ExecuteNonQuery();
				}
			}
		}

		public static List<string> Column(string sql)
		{
			var values = new List<string>();
			using (var connection = new SqliteConnection("Data Source=" + ZZGeneral.DbName()))
			{
				connection.Open();
				using (var command = connection.CreateCommand())
				{
					command.CommandText = sql;
					using (var reader = command.ExecuteReader())
						while (reader.Read()) values.Add(Convert.ToString(reader[0]));
				}
			}
			return values;
		}

		public static string Panels(params string[] entries)
		{
			// Builds a ZZPanels value, with each entry Base64 of its UTF-8 bytes, joined by '|';
			// Panels("a=b", "c=d") gives "YT1i|Yz1k".
			return string.Join("|", entries.Select(e => Convert.ToBase64String(Encoding.UTF8.GetBytes(e))));
		}

		/// <summary>One request with these name/value pairs; returns the page.</summary>
		public static string Request(params string[] values)
		{
			var query = new List<string>();
			for (int i = 0; i < values.Length; i += 2)
				query.Add(HttpUtility.UrlEncode(values[i]) + "=" + HttpUtility.UrlEncode(values[i + 1]));
			var output = new StringWriter();
			var context = new HttpContext(new HttpRequest("", "http://127.0.0.1/UID02003B.ashx", string.Join("&", query)), new HttpResponse(output));
			// Also set as the current context, for code that reads HttpContext.Current rather than
			// the context it is passed.
			HttpContext.Current = context;
			var page = new UID02003BUI();
			page.OnInit(context);
			page.Process();
			var writer = new HtmlTextWriter(context.Response.Output);
			page.Render(writer);
			writer.Flush();
			return output.ToString();
		}

		/// <summary>A posted line: the given block and panels, its keys and fields, then the extra pairs.</summary>
		public static string Post(string events, string usql, string ndx, string logon, params string[] more)
		{
			// Every post carries the sign-in block, the postback flag, the event and the three key
			// fields of a line, even when they are blank.
			var values = new List<string> { "ZZLiveBlock", Block, "IsPostBack", "1", "ZZEventArgs", events,
				"Txt_ZUSQLDTM_USQL_CODE", usql, "Txt_ZUSQLDTM_DTL_NDX", ndx, "Txt_ZUSQLDTM_LOGON_ID", logon };
			values.AddRange(more);
			return Request(values.ToArray());
		}

		public static string Value(string page, string name)
		{
			// Matches only a name attribute followed directly by value, so the first such input
			// wins and a select is never found.
			var match = Regex.Match(page, "name=\"" + name + "\" value=\"([^\"]*)\"");
			Assert.True(match.Success, name + " is not on the page");
			return HttpUtility.HtmlDecode(match.Groups[1].Value);
		}

		public static List<string> Exceptions(string page)
		{
			// Trimmed because each item is name, logistic and refx joined by spaces, so an empty
			// refx leaves a trailing space: "USQL_CODE DataMiss " becomes "USQL_CODE DataMiss".
			var list = Regex.Match(page, "<ul class=\"exceptions\">(.*?)</ul>", RegexOptions.Singleline).Groups[1].Value;
			return Regex.Matches(list, "<li>(.*?)</li>", RegexOptions.Singleline).Cast<Match>().Select(m => HttpUtility.HtmlDecode(m.Groups[1].Value).Trim()).ToList();
		}

		public static int GridRows(string page)
		{
			// Each grid row has one Pick button, while page buttons show numbers, so this counts
			// only the rows on the shown page.
			return Regex.Matches(page, ">Pick</button>").Count;
		}
	}
}
