// Stand-in for the outside framework's business layer (namespaces Ixlelin.Framework.Business and
// Ixlelin.Framework.Metadata): rights, user security, settings, defaults, options, extra fields,
// stored queries, the panel store and the toolbar, each read from the stubs tables on SQLite.
// The row-level conditions of ZZDataPermission, XDepend and ZZBTNS are plain stand-ins.
using System;
using System.Collections.Generic;
using System.Linq;
using Dot.StreamObject;
using Ixlelin.Framework.UI;

namespace Ixlelin.Framework.Business
{
	public class BLogic
	{
		public StreamContext Trans { get; set; }
		public string ZZLiveBlock { get; set; } = "";
		public string ZZLOGON_ID { get; set; } = "";
	}

	/// <summary>Whether the rights table ZZRIGHT grants a user a right on a screen.</summary>
	public class ZZDocsPermission
	{
		public StreamContext Trans { get; set; }
		public string ZZLiveBlock { get; set; } = "";

		public bool AccessRight(string uid, string logon, string right)
		{
			return Trans.Rows("SELECT 1 FROM ZZRIGHT WHERE UID_CODE = @p0 AND LOGON_ID = @p1 AND RIGHT_CODE = @p2", uid, logon, right).Count > 0;
		}
	}

	/// <summary>
	/// DataAccessRight reads the user's security codes from ZZUSERSEC. Row-level security is not
	/// rebuilt: the three conditions leave the condition as it is.
	/// </summary>
	public class ZZDataPermission
	{
		public StreamContext Trans { get; set; }
		public string ZZLiveBlock { get; set; } = "";
		public string ZZLOGON_ID { get; set; } = "";
		public string TABLE_NAME { get; set; } = "";
		public VContexts ACCESS_AUTH { get; private set; } = new VContexts();

		public void DataAccessRight()
		{
			ACCESS_AUTH = Trans.Rows("SELECT SECURITY_CODE1, SECURITY_CODE2, SECURITY_CODE3, SECURITY_CODE4, SECURITY_CODE5, SECURITY_CODE6, SECURITY_RIGHT FROM ZZUSERSEC WHERE LOGON_ID = @p0", ZZLOGON_ID)
				.FirstOrDefault() ?? new VContexts();
		}

		public void AccessCondition(Condition objCondition) { }
		public void UpdateCondition(Condition objCondition) { }
		public void DeleteCondition(Condition objCondition) { }
	}

	/// <summary>The user's stored setting from ZZSETTING, else the default.</summary>
	public class ZZSetting
	{
		public StreamContext Trans { get; set; }
		public string ZZLOGON_ID { get; set; } = "";

		public bool getBoolean(string name, string defaultValue)
		{
			var row = Trans.Rows("SELECT SET_VALUE FROM ZZSETTING WHERE LOGON_ID = @p0 AND SET_NAME = @p1", ZZLOGON_ID, name).FirstOrDefault();
			return new XConvert().ToBoolean(row == null ? defaultValue : row["SET_VALUE"]);
		}
	}

	/// <summary>The stored default of a screen's column from ZZDEFAULT, else the value given.</summary>
	public class ZZDefault
	{
		public string UID_CODE { get; set; } = "";
		public string ZZLiveBlock { get; set; } = "";
		public StreamContext Trans { get; set; }
		public string ZZLOGON_ID { get; set; } = "";

		private VContexts Stored(string column)
		{
			return Trans.Rows("SELECT DEFAULT_VALUE FROM ZZDEFAULT WHERE UID_CODE = @p0 AND COLUMN_NAME = @p1", UID_CODE, column).FirstOrDefault();
		}

		public string getDefault(string column, string value)
		{
			var row = Stored(column);
			return row == null ? value : row["DEFAULT_VALUE"];
		}

		public bool getDefault(string column, bool value)
		{
			var row = Stored(column);
			return row == null ? value : new XConvert().ToBoolean(row["DEFAULT_VALUE"]);
		}
	}

	/// <summary>The options stored in ZZOPTION under OPT_CODE: code and caption.</summary>
	public class XOption
	{
		public string UID_CODE { get; set; } = "";
		public StreamContext Trans { get; set; }
		public string OPT_CODE { get; set; } = "";
		public List<KeyValuePair<string, string>> Option { get; } = new List<KeyValuePair<string, string>>();

		public void Process()
		{
			Option.Clear();
			foreach (var row in Trans.Rows("SELECT OPT_VALUE, OPT_NAME FROM ZZOPTION WHERE OPT_CODE = @p0 ORDER BY ORDINAL", OPT_CODE))
				Option.Add(new KeyValuePair<string, string>(row["OPT_VALUE"], row["OPT_NAME"]));
		}
	}

	/// <summary>The extra-field rows stored in ZZCDF for the screen.</summary>
	public class ZZCDF
	{
		public string UID_CODE { get; set; } = "";
		public StreamContext Trans { get; set; }
		public List<VContexts> ZZCDFS { get; private set; } = new List<VContexts>();

		public void Process()
		{
			ZZCDFS = Trans.Rows("SELECT * FROM ZZCDF WHERE UID_CODE = @p0 ORDER BY ORDINAL", UID_CODE);
		}
	}

	/// <summary>Plain stand-in: no field dependencies.</summary>
	public class XDepend
	{
		public string UID_CODE { get; set; } = "";
		public StreamContext Trans { get; set; }
		public List<string> Depends { get; } = new List<string>();

		public void Process() { }
	}

	/// <summary>Plain stand-in for the function and print button sets: it has none.</summary>
	public class ZZBTNS
	{
		public string BTNS_CODE { get; set; } = "";
		public string UID_CODE { get; set; } = "";
		public string BTN_CLASS_CODE { get; set; } = "";
		public string DATA_STATUS_CODE { get; set; } = "";
		public string VIEW_STAGEU_CODE { get; set; } = "";
		public StreamContext Trans { get; set; }

		public void Process() { }
	}

	/// <summary>The panel store posted as ZZPanels.</summary>
	public class dbTab
	{
		public string UID_CODE { get; set; } = "";
		public StreamContext Trans { get; set; }
		public WebPanels Panels { get; private set; } = new WebPanels();

		public void Create()
		{
			Panels = new WebPanels();
			Panels.Load(ZZGeneral.XRequest("ZZPanels"));
		}
	}

	/// <summary>The screen's buttons; Save and Delete only while the shown line is "Verified".</summary>
	public class dbToolbar
	{
		public string BTNS_CODE { get; set; } = "";
		public string UID_CODE { get; set; } = "";
		public string DATA_STATUS_CODE { get; set; } = "";
		public StreamContext Trans { get; set; }
		public WebBTNS XWebBTNS { get; } = new WebBTNS();

		public void Process()
		{
			XWebBTNS.Clear();
			XWebBTNS.Add("First", "RETRIEVE:FIRST", "VIEW");
			XWebBTNS.Add("Previous", "RETRIEVE:PREV", "VIEW");
			XWebBTNS.Add("Next", "RETRIEVE:NEXT", "VIEW");
			XWebBTNS.Add("Last", "RETRIEVE:LAST", "VIEW");
			XWebBTNS.Add("New", "DEFAULT", "ADDNEW");
			XWebBTNS.Add("Add", "ADDNEW", "VIEW");
			if (DATA_STATUS_CODE == "Verified")
			{
				XWebBTNS.Add("Save", "UPDATE", "VIEW");
				XWebBTNS.Add("Delete", "DELETE", "VIEW");
			}
			XWebBTNS.Add("Cancel", "RETRIEVE:CANCEL", "VIEW");
		}
	}

	/// <summary>
	/// Reads the active ZUSQLDTM lines of a query code for the user signed in with ZZLiveBlock, in
	/// DTL_NDX order, into oZZQLite.
	/// </summary>
	public class ZZSQLStatement
	{
		public StreamContext Trans { get; set; }
		public string UID_CODE { get; set; } = "";
		public string ZZLiveBlock { get; set; } = "";
		public int Restrict { get; set; }
		public ZZQLite oZZQLite { get; private set; }

		public void Process(string code)
		{
			oZZQLite = new ZZQLite(Trans) { Restrict = Restrict };
			foreach (var line in Trans.Rows("SELECT TABLE_NAME, COLUMN_NAME, ALIAS_NAME FROM ZUSQLDTM WHERE USQL_CODE = @p0 AND ACTIVE_BIT = 1"
				+ " AND LOGON_ID = (SELECT LOGON_ID FROM ZZLIVE WHERE LIVE_BLOCK = @p1) ORDER BY DTL_NDX", code, ZZLiveBlock))
				oZZQLite.AttributeMappings.Add(new AttributeMapping
				{
					TableName = line["TABLE_NAME"],
					ColumnName = line["COLUMN_NAME"],
					Name = line["ALIAS_NAME"] != "" ? line["ALIAS_NAME"] : line["COLUMN_NAME"]
				});
		}
	}

	/// <summary>
	/// The statement of a stored query: its columns, filters on columns of its own list (others are
	/// left out), Restrict rows at most. Make() writes SQLStatement; its values go with Trans.
	/// </summary>
	public class ZZQLite
	{
		private readonly StreamContext _Trans;
		private readonly List<string> _Where = new List<string>();
		private readonly List<object> _Values = new List<object>();

		public ZZQLite(StreamContext Trans)
		{
			_Trans = Trans;
		}

		public List<AttributeMapping> AttributeMappings { get; } = new List<AttributeMapping>();
		public int Restrict { get; set; }
		public string SQLStatement { get; private set; } = "";

		private static string Quoted(AttributeMapping m)
		{
			return Mapping.Quote(m.TableName) + "." + Mapping.Quote(m.ColumnName);
		}

		private string Column(string name)
		{
			var m = AttributeMappings.FirstOrDefault(a => string.Equals(name, a.ColumnName, StringComparison.OrdinalIgnoreCase)
				|| string.Equals(name, a.TableName + "." + a.ColumnName, StringComparison.OrdinalIgnoreCase));
			return m == null ? null : Quoted(m);
		}

		private string Value(object value)
		{
			_Values.Add(value);
			return "@p" + (_Values.Count - 1);
		}

		public void AddSimpleWhereClause(string table, string column, string value)
		{
			string c = Column(table + "." + column);
			if (c != null) _Where.Add(c + " = " + Value(value));
		}

		/// <summary>Matches rows whose column contains the text; "ZZLOOKUP_ANY_COLUMN" takes a ';' list, any of which may match.</summary>
		public void AddXWhereClause(string mode, string columns, string text)
		{
			if (string.IsNullOrEmpty(columns) || string.IsNullOrEmpty(text)) return;
			var terms = (mode == "ZZLOOKUP_ANY_COLUMN" ? columns.Split(';') : new[] { columns })
				.Select(Column).Where(c => c != null).Select(c => "instr(" + c + ", " + Value(text) + ") > 0").ToList();
			if (terms.Count > 0) _Where.Add("(" + string.Join(" OR ", terms) + ")");
		}

		public void Make()
		{
			SQLStatement = "SELECT " + string.Join(", ", AttributeMappings.Select(Quoted))
				+ " FROM " + string.Join(", ", AttributeMappings.Select(m => Mapping.Quote(m.TableName)).Distinct())
				+ (_Where.Count > 0 ? " WHERE " + string.Join(" AND ", _Where) : "")
				+ (Restrict > 0 ? " LIMIT " + Restrict : "");
			_Trans.Bound[SQLStatement] = _Values.ToArray();
		}
	}
}

namespace Ixlelin.Framework.Metadata
{
	/// <summary>getDefault reads whether a column is in its table's primary key.</summary>
	public class ZZCOLUMN
	{
		public StreamContext Trans { get; set; }
		public bool PK_COLUMN_BIT { get; private set; }

		public void getDefault(string table, string column)
		{
			PK_COLUMN_BIT = Trans.Rows("SELECT 1 FROM pragma_table_info(@p0) WHERE name = @p1 AND pk > 0", table, column).Count > 0;
		}
	}
}
