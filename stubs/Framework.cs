// Stand-in for the outside framework's core (namespaces Ixlelin.Framework and Ixlelin.Framework.Util):
// the page controller base, event arguments, status values, request and conversion helpers,
// captions, and the sign-in lookup. XLiveManagement stands in for sign-in, which is not rebuilt:
// it only reads the sign-in blocks stored in the stubs table ZZLIVE.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using Dot.StreamObject;

namespace Ixlelin.Framework
{
	public abstract class BaseAction
	{
		public StreamContext Trans { get; set; }
		public string DbName { get; set; } = "";
		public string ZZEventArgs { get; set; } = "";
		public string ZZVIEW_STATUS_CODE { get; set; } = "";

		public virtual void OnInit(HttpContext objHttpContext) { }
		public virtual void Render(HtmlTextWriter objTextWriter) { }
		public virtual void OnRetrieve(string cDefined_Code) { }
		public virtual void OnDefault() { }
		public virtual void OnAddNew() { }
		public virtual void OnUpdate() { }
		public virtual void OnDelete() { }
		public virtual void OnUserDef(string cAction_Code, string cDefined_Code) { }

		/// <summary>
		/// Calls the handler that ZZEventArgs names: "RETRIEVE:code", "DEFAULT", "ADDNEW", "UPDATE",
		/// "DELETE", "USERDEF:action:code". A request with no event retrieves with code "".
		/// </summary>
		public virtual void Process()
		{
			string[] args = (ZZEventArgs ?? "").Split(':');
			Func<int, string> arg = i => i < args.Length ? args[i] : "";
			switch (args[0])
			{
				case "":
				case "RETRIEVE": OnRetrieve(arg(1)); break;
				case "DEFAULT": OnDefault(); break;
				case "ADDNEW": OnAddNew(); break;
				case "UPDATE": OnUpdate(); break;
				case "DELETE": OnDelete(); break;
				case "USERDEF": OnUserDef(arg(1), arg(2)); break;
			}
		}
	}

	public class XEventArgs
	{
		public string UDEF_CODE { get; set; } = "";
		public int Top { get; set; }
		public VContexts Data { get; set; } = new VContexts();
		public string Events { get; set; } = "";
		public string STATUS_CODE { get; set; } = "";
		public string Sender { get; set; } = "";
	}

	public class LogisticException : Exception
	{
		public LogisticException(string Name, string Logistic) : this(Name, Logistic, "") { }

		public LogisticException(string Name, string Logistic, string Refx) : base(Name + ": " + Logistic)
		{
			this.Name = Name;
			this.Logistic = Logistic;
			this.Refx = Refx;
		}

		public string Name { get; }
		public string Logistic { get; }
		public string Refx { get; }
	}

	/// <summary>Trace lines on standard error; Debug ones only while IXLELIN_DEBUG_LOG is on.</summary>
	public static class ZZTrace
	{
		public static bool IXLELIN_DEBUG_LOG;

		public static void Debug(string file, string text)
		{
			if (IXLELIN_DEBUG_LOG) Console.Error.WriteLine(file + " DEBUG " + text);
		}

		public static void Error(string file, object error)
		{
			Console.Error.WriteLine(file + " ERROR " + error);
		}
	}

	public static class ZZGeneral
	{
		private static string _DbName;

		/// <summary>The appSettings "DbName", read once, relative to the application's folder.</summary>
		public static string DbName()
		{
			return _DbName ?? (_DbName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ConfigurationManager.AppSettings["DbName"]));
		}

		public static string XRequest(string name)
		{
			return HttpContext.Current.Request[name] ?? "";
		}

		public static string Base64Encoder(string text)
		{
			return Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
		}
	}

	/// <summary>Splits on Separator, Base64-decodes each chunk when asked, then splits each into key and value.</summary>
	public class Spliter
	{
		private readonly string _Text;
		internal readonly VContexts Values = new VContexts();

		public Spliter(string text)
		{
			_Text = text ?? "";
		}

		public char Separator { get; set; } = '|';
		public char Separatorb { get; set; } = '=';
		public bool DecodeBase64 { get; set; }

		public void Split()
		{
			foreach (string chunk in _Text.Split(Separator))
			{
				string pair = DecodeBase64 ? Encoding.UTF8.GetString(Convert.FromBase64String(chunk)) : chunk;
				int i = pair.IndexOf(Separatorb);
				if (i > 0) Values[pair.Substring(0, i)] = pair.Substring(i + 1);
			}
		}

		public string this[string key] { get { return Values[key]; } }
	}

	public class XConvert
	{
		public string ZZLiveBlock { get; set; } = "";
		public StreamContext Trans { get; set; }

		public string ToString(object value)
		{
			return Convert.ToString(value, CultureInfo.InvariantCulture) ?? "";
		}

		public bool ToBoolean(string text)
		{
			return new[] { "True", "on", "Y", "YES", "1" }.Contains(text ?? "", StringComparer.OrdinalIgnoreCase);
		}

		public string ToDateTimeString(DateTime value)
		{
			return value == DateTime.MinValue ? "" : value.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture);
		}
	}

	/// <summary>A name/value row; a missing name reads "".</summary>
	public class VContexts : Dictionary<string, string>
	{
		public new string this[string name]
		{
			get { return getValue(name); }
			set { base[name] = value; }
		}

		public string getValue(string name)
		{
			string value;
			return TryGetValue(name, out value) ? value : "";
		}

		public int getInteger(string name)
		{
			int value;
			int.TryParse(getValue(name), out value);
			return value;
		}

		public bool getBoolean(string name)
		{
			return new XConvert().ToBoolean(getValue(name));
		}

		public override string ToString()
		{
			return string.Join("&", this.Select(v => HttpUtility.UrlEncode(v.Key) + "=" + HttpUtility.UrlEncode(v.Value)));
		}

		public static VContexts Parse(string text)
		{
			var row = new VContexts();
			var values = HttpUtility.ParseQueryString(text);
			foreach (string name in values.AllKeys.Where(k => k != null)) row[name] = values[name];
			return row;
		}
	}

	static class StreamRows
	{
		/// <summary>The rows of a statement as name/value rows.</summary>
		internal static List<VContexts> Rows(this StreamContext Trans, string sql, params object[] args)
		{
			var names = new List<string>();
			var rows = Trans.Query(sql, args, names);
			return rows.Select(r =>
			{
				var row = new VContexts();
				for (int i = 0; i < names.Count; i++) row[names[i]] = Convert.ToString(r[i], CultureInfo.InvariantCulture);
				return row;
			}).ToList();
		}
	}

	/// <summary>The page's status values: one set in this request, else the request's own, else "".</summary>
	public class XStatus
	{
		private HttpRequest _Request;
		internal readonly VContexts Values = new VContexts();

		public void OnInit(HttpContext objHttpContext)
		{
			_Request = objHttpContext.Request;
		}

		public string this[string name]
		{
			get { return Values.ContainsKey(name) ? Values[name] : (_Request == null ? null : _Request[name]) ?? ""; }
			set { Values[name] = value; }
		}
	}

	/// <summary>Stand-in for sign-in: the LOGON_ID and LOGON_LANG stored for a sign-in block.</summary>
	public class XLiveManagement
	{
		private static readonly XLiveManagement _Instance = new XLiveManagement();

		public static XLiveManagement getInstance() { return _Instance; }

		public string DbName { get; set; } = "";

		public VContexts this[string block]
		{
			get
			{
				var rows = new StreamContext(DbName).Rows("SELECT LOGON_ID, LOGON_LANG FROM ZZLIVE WHERE LIVE_BLOCK = @p0", block);
				return rows.Count > 0 ? rows[0] : new VContexts();
			}
		}
	}

	public class ZZCaptions
	{
		private readonly VContexts _Labels = new VContexts();

		public string DbName { get; set; } = "";

		public void LoadCaption()
		{
			foreach (var row in new StreamContext(DbName).Rows("SELECT LABEL_ID, LANG_NAME FROM ZULABELM"))
				_Labels[row["LABEL_ID"]] = row["LANG_NAME"];
		}

		/// <summary>The LANG_NAME of the label, else the label's id.</summary>
		public string Caption(string uid, string id)
		{
			return _Labels.ContainsKey(id) ? _Labels[id] : id;
		}
	}

	/// <summary>The rows of a query: declared columns, then rows of values by name, each with its PK_DATA.</summary>
	public class Wxf
	{
		public List<AttributeMapping> Columns { get; } = new List<AttributeMapping>();
		public List<WxfRow> Rows { get; } = new List<WxfRow>();
		private WxfRow _Row = new WxfRow();

		public void XDeclareStart()
		{
			Columns.Clear();
			Rows.Clear();
		}

		public void XDeclare(AttributeMapping column) { Columns.Add(column); }

		public void XDeclareFinal() { }

		public void AddNew() { _Row = new WxfRow(); }

		public object this[string name]
		{
			set { _Row[name] = Convert.ToString(value, CultureInfo.InvariantCulture); }
		}

		public string PK_DATA
		{
			get { return _Row.PK_DATA; }
			set { _Row.PK_DATA = value; }
		}

		public void Update() { Rows.Add(_Row); }
	}

	public class WxfRow : VContexts
	{
		public string PK_DATA { get; set; } = "";
	}
}

namespace Ixlelin.Framework.Util
{
	public static class Util
	{
		/// <summary>True for null or a value whose text is empty.</summary>
		public static bool IsNullOrEmpty(object value)
		{
			return value == null || value.ToString() == "";
		}
	}
}
