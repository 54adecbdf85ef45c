// Stand-in for the outside framework's UI (namespace Ixlelin.Framework.UI): a plain HTML renderer,
// not a rebuilt one. The framework's client script (OnBlurEvents, RefreshData) is left out; every
// button is a submit button whose formaction carries its event.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using Dot.StreamObject;
using Ixlelin.Framework.Business;

namespace Ixlelin.Framework.UI
{
	static class Html
	{
		public static string H(string text) { return HttpUtility.HtmlEncode(text ?? ""); }

		public static void Hidden(HtmlTextWriter w, string name, string value)
		{
			w.Write("<input type=\"hidden\" name=\"" + H(name) + "\" value=\"" + H(value) + "\">");
		}

		/// <summary>A submit button that posts the form with these request values.</summary>
		public static void Button(HtmlTextWriter w, string caption, params string[] values)
		{
			var query = new List<string>();
			for (int i = 0; i + 1 < values.Length; i += 2)
				query.Add(HttpUtility.UrlEncode(values[i]) + "=" + HttpUtility.UrlEncode(values[i + 1]));
			w.Write("<button type=\"submit\" formaction=\"?" + H(string.Join("&", query)) + "\">" + H(caption) + "</button>");
		}
	}

	public class AComponent
	{
		public string Name { get; set; } = "";
		public string Text { get; set; } = "";
		public string Caption { get; set; } = "";
		public string STATUS_CODE { get; set; } = "";
		public string OnBlurEvents { get; set; } = "";
		public int Length { get; set; }
		public int Height { get; set; }
		public int Decimal_Point { get; set; }
		public int COLSPAN { get; set; }
		public int ROWSPAN { get; set; }
		public int Index { get; set; }
		public bool Compulsory { get; set; }
		public bool NEW_LINE { get; set; }
		public bool NEW_CELL { get; set; }
		public bool LINE_REVEAL { get; set; }

		internal virtual void Render(HtmlTextWriter w, StreamContext Trans)
		{
			if (STATUS_CODE == "HIDDEN")
				Html.Hidden(w, Name, Text);
			else
				w.Write("<input name=\"" + Html.H(Name) + "\" value=\"" + Html.H(Text) + "\" size=\"" + Math.Max(Length, 4) + "\"" + Attributes() + ">");
		}

		internal virtual string Attributes() { return ""; }
	}

	public class WebTextBox : AComponent
	{
		public string UGET_CODE { get; set; } = "";
		public WebBrowser Browser { get; set; }

		internal override string Attributes() { return Browser == null ? "" : " list=\"" + Html.H(Name) + "_list\""; }

		internal override void Render(HtmlTextWriter w, StreamContext Trans)
		{
			base.Render(w, Trans);
			if (Browser == null || STATUS_CODE == "HIDDEN") return;
			w.Write("<datalist id=\"" + Html.H(Name) + "_list\">");
			foreach (string value in Browser.Values(Trans))
				w.Write("<option value=\"" + Html.H(value) + "\">");
			w.Write("</datalist>");
		}
	}

	public class WebDateBox : AComponent { }

	public class WebFloatBox : AComponent { }

	public class WebHideBox : AComponent { }

	public class WebCaption : AComponent
	{
		internal override void Render(HtmlTextWriter w, StreamContext Trans)
		{
			w.Write("<span>" + Html.H(Text) + "</span>");
		}
	}

	public class WebCheckBox : AComponent
	{
		internal override void Render(HtmlTextWriter w, StreamContext Trans)
		{
			w.Write("<input type=\"checkbox\" name=\"" + Html.H(Name) + "\"" + (new XConvert().ToBoolean(Text) ? " checked" : "") + ">");
		}
	}

	/// <summary>A select of its Option entries (code and caption); hidden, it keeps its value or the first code.</summary>
	public class WebOption : AComponent
	{
		public string VIEW_STATUS_CODE { get; set; } = "";
		public string VIEW_STAGEU_CODE { get; set; } = "";
		public List<KeyValuePair<string, string>> Option { get; set; } = new List<KeyValuePair<string, string>>();

		public void Add(string code, string caption)
		{
			Option.Add(new KeyValuePair<string, string>(code, caption));
		}

		internal override void Render(HtmlTextWriter w, StreamContext Trans)
		{
			if (STATUS_CODE == "HIDDEN")
			{
				Html.Hidden(w, Name, Text != "" || Option.Count == 0 ? Text : Option[0].Key);
				return;
			}
			w.Write("<select name=\"" + Html.H(Name) + "\">" + (Compulsory ? "" : "<option value=\"\"></option>"));
			foreach (var option in Option)
				w.Write("<option value=\"" + Html.H(option.Key) + "\"" + (option.Key == Text ? " selected" : "") + ">" + Html.H(option.Value) + "</option>");
			w.Write("</select>");
		}
	}

	/// <summary>The pick list of a text box: the values of its ACTIVE_FIELD ("TABLE.COLUMN").</summary>
	public class WebBrowser
	{
		public string UGET_CODE { get; set; } = "";
		public string Data_Viewer { get; set; } = "";
		public string ACTIVE_FIELD { get; set; } = "";

		internal List<string> Values(StreamContext Trans)
		{
			string[] field = ACTIVE_FIELD.Split('.');
			string column = Mapping.Quote(field[1]);
			return Trans.Query("SELECT DISTINCT " + column + " FROM " + Mapping.Quote(field[0]) + " ORDER BY " + column, new object[0])
				.Select(r => Convert.ToString(r[0])).ToList();
		}
	}

	/// <summary>The search text box, with its field picker XWebOption.</summary>
	public class WebLookup : AComponent
	{
		public WebLookup()
		{
			Name = "Txt_Quick_Text";
		}

		public string UGET_CODE { get; set; } = "";
		public string DbName { get; set; } = "";
		public StreamContext Trans { get; set; }
		public WebOption XWebOption { get; set; }
	}

	/// <summary>Buttons, each {caption, ZZEventArgs, ZZEventStatus}.</summary>
	public class WebBTNS : List<string[]>
	{
		public void Add(string caption, string events, string status)
		{
			Add(new[] { caption, events, status });
		}
	}

	/// <summary>The panel store: "UID.KEY" values, posted as ZZPanels (each "UID.KEY=value" Base64-encoded, joined by '|').</summary>
	public class WebPanels
	{
		private readonly VContexts _Values = new VContexts();

		public string this[string uid, string key]
		{
			get { return _Values[uid + "." + key]; }
			set { _Values[uid + "." + key] = value ?? ""; }
		}

		public VContexts getVContexts(string uid, string key)
		{
			return VContexts.Parse(this[uid, key]);
		}

		public void setValue(string uid, string key, VContexts value)
		{
			this[uid, key] = value.ToString();
		}

		internal void Load(string posted)
		{
			var spliter = new Spliter(posted) { Separator = '|', Separatorb = '=', DecodeBase64 = true };
			spliter.Split();
			foreach (var entry in spliter.Values) _Values[entry.Key] = entry.Value;
		}

		public override string ToString()
		{
			return string.Join("|", _Values.Select(v => ZZGeneral.Base64Encoder(v.Key + "=" + v.Value)));
		}
	}

	/// <summary>Controls in Index order, NEW_LINE starting a row; AuthObject ones after them; HIDDEN ones as hidden inputs.</summary>
	public class XForm
	{
		private readonly List<AComponent> _Objects = new List<AComponent>();
		private readonly List<AComponent> _AuthObjects = new List<AComponent>();

		public string UID_CODE { get; set; } = "";
		public string DbName { get; set; } = "";

		public void AddObject(AComponent objComponent) { _Objects.Add(objComponent); }

		public void AuthObject(AComponent objComponent) { _AuthObjects.Add(objComponent); }

		public void AddXDepend(List<string> depends) { }

		internal IEnumerable<AComponent> Objects { get { return _Objects.OrderBy(o => o.Index).Concat(_AuthObjects); } }

		internal void Render(HtmlTextWriter w, StreamContext Trans)
		{
			w.Write("<table class=\"form\">");
			bool row = false;
			foreach (var o in Objects.Where(o => o.STATUS_CODE != "HIDDEN"))
			{
				if (o.NEW_LINE || !row) w.Write((row ? "</tr>" : "") + "<tr>");
				row = true;
				w.Write("<th>" + Html.H(o.Caption) + (o.Compulsory ? " *" : "") + "</th><td colspan=\"" + Math.Max(o.COLSPAN, 1) + "\">");
				o.Render(w, Trans);
				w.Write("</td>");
			}
			w.Write((row ? "</tr>" : "") + "</table>");
			foreach (var o in Objects.Where(o => o.STATUS_CODE == "HIDDEN")) o.Render(w, Trans);
		}
	}

	/// <summary>
	/// The grid: the rows of stored query USQL_CODE for the signed-in user, PageSize rows a page (the
	/// page is posted back with the form), each with a Pick button posting RETRIEVE:PICKUP with its PK_DATA; the Pointer_Value row is marked.
	/// </summary>
	public class WebCellsPanel
	{
		private readonly List<Action<ZZQLite>> _Clauses = new List<Action<ZZQLite>>();
		private string _ZZLiveBlock = "";
		private int _Page = 1;
		private int _Pages;
		private readonly Wxf _Wxf = new Wxf();

		public string ZZMUKI_EDITION { get; set; } = "";
		public string Name { get; set; } = "";
		public string UID_CODE { get; set; } = "";
		public string USQL_CODE { get; set; } = "";
		public string STATUS_CODE { get; set; } = "";
		public string DbName { get; set; } = "";
		public string VIEW_STATUS_CODE { get; set; } = "";
		public string VIEW_STAGEU_CODE { get; set; } = "";
		public string ZZEventArgs { get; set; } = "";
		public string Pointer_Value { get; set; } = "";
		public bool IsRender { get; set; }
		public bool WxfLook_Up { get; set; }
		public int PageSize { get; set; }
		public StreamContext Trans { get; set; }
		public VContexts VIEW_STATUS { get; set; } = new VContexts();

		public void OnInit(HttpContext objHttpContext)
		{
			_ZZLiveBlock = objHttpContext.Request["ZZLiveBlock"] ?? "";
			int.TryParse(objHttpContext.Request[Name + "_PAGE"], out _Page);
			_Page = Math.Max(_Page, 1);
			VIEW_STATUS["PAGE"] = _Page.ToString();
		}

		public void AddSimpleWhereClause(string table, string column, string value)
		{
			_Clauses.Add(q => q.AddSimpleWhereClause(table, column, value));
		}

		public void AddXWhereClause(string mode, string columns, string text)
		{
			_Clauses.Add(q => q.AddXWhereClause(mode, columns, text));
		}

		public void Process()
		{
			var statement = new ZZSQLStatement { Trans = Trans, UID_CODE = UID_CODE, ZZLiveBlock = _ZZLiveBlock };
			statement.Process(USQL_CODE);
			var query = statement.oZZQLite;
			if (query.AttributeMappings.Count == 0) return;
			_Clauses.ForEach(clause => clause(query));
			query.Make();

			var keys = new List<bool>();
			var column = new Metadata.ZZCOLUMN { Trans = Trans };
			_Wxf.XDeclareStart();
			foreach (var mapping in query.AttributeMappings)
			{
				_Wxf.XDeclare(mapping);
				column.getDefault(mapping.TableName, mapping.ColumnName);
				keys.Add(column.PK_COLUMN_BIT);
			}
			var rows = new QueryRows(Trans) { CommandText = query.SQLStatement };
			rows.Open();
			for (; !rows.EOF; rows.MoveNext())
			{
				_Wxf.AddNew();
				var pk = new List<string>();
				for (int i = 0; i < _Wxf.Columns.Count; i++)
				{
					_Wxf[_Wxf.Columns[i].Name] = rows[i];
					if (keys[i]) pk.Add(ZZGeneral.Base64Encoder(_Wxf.Columns[i].ColumnName + "=" + rows[i]));
				}
				_Wxf.PK_DATA = string.Join("|", pk);
				_Wxf.Update();
			}
			rows.Close();
			_Pages = (_Wxf.Rows.Count + PageSize - 1) / Math.Max(PageSize, 1);
			_Page = Math.Min(_Page, Math.Max(_Pages, 1));
		}

		internal void Render(HtmlTextWriter w)
		{
			w.Write("<table class=\"grid\"><tr><th></th>");
			foreach (var c in _Wxf.Columns) w.Write("<th>" + Html.H(c.Name) + "</th>");
			w.Write("</tr>");
			foreach (var row in _Wxf.Rows.Skip((_Page - 1) * PageSize).Take(PageSize))
			{
				w.Write(row.PK_DATA == Pointer_Value ? "<tr class=\"pointer\" style=\"background:#ffd\"><td>" : "<tr><td>");
				Html.Button(w, "Pick", "ZZEventArgs", "RETRIEVE:PICKUP", "ZZEventOpts", row.PK_DATA, "ZZEventStatus", "VIEW");
				w.Write("</td>");
				foreach (var c in _Wxf.Columns) w.Write("<td>" + Html.H(row[c.Name]) + "</td>");
				w.Write("</tr>");
			}
			w.Write("</table><div class=\"pages\">");
			Html.Hidden(w, Name + "_PAGE", _Page.ToString());
			for (int page = 1; page <= _Pages; page++)
				if (page == _Page) w.Write("<b>" + page + "</b>");
				else Html.Button(w, page.ToString(), Name + "_PAGE", page.ToString());
			w.Write("</div>");
		}
	}

	/// <summary>The page: exceptions, toolbar, lookup, form, grids, and the status values and panel store as hidden fields.</summary>
	public class Window
	{
		private WebPanels _Panels = new WebPanels();
		private WebLookup _Lookup;
		private XForm _Form = new XForm();
		private readonly List<WebCellsPanel> _Grids = new List<WebCellsPanel>();
		private WebBTNS _ToolBar = new WebBTNS();

		public StreamContext Trans { get; set; }
		public string ZZLiveBlock { get; set; } = "";
		public string LOGON_LANG { get; set; } = "";
		public string DbName { get; set; } = "";
		public string VIEW_STATUS_CODE { get; set; } = "";
		public string VIEW_STAGEU_CODE { get; set; } = "";
		public string UID_CODE { get; set; } = "";
		public string Template { get; set; } = "";
		public XStatus WindowsStatus { get; set; } = new XStatus();
		public List<LogisticException> Exceptions { get; set; } = new List<LogisticException>();

		public void AddPanels(WebPanels objPanels) { _Panels = objPanels; }
		public void AddLookUp(WebLookup objLookup) { _Lookup = objLookup; }
		public void AddWebForm(XForm objForm) { _Form = objForm; }
		public void AddWxfPanel(WebCellsPanel objPanel) { _Grids.Add(objPanel); }
		public void AddToolBar(WebBTNS objBTNS) { _ToolBar = objBTNS; }

		/// <summary>Fills every control, the lookup text and the field picker from the posted values by Name.</summary>
		public void OnInit(HttpContext objHttpContext)
		{
			var inputs = _Form.Objects.Where(o => !(o is WebCaption)).Concat(new AComponent[] { _Lookup, _Lookup.XWebOption });
			foreach (var o in inputs) o.Text = objHttpContext.Request[o.Name] ?? "";
		}

		public void Render(HtmlTextWriter w)
		{
			w.Write("<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>" + Html.H(UID_CODE) + "</title></head><body>");
			w.Write("<form method=\"post\" action=\"?\"><ul class=\"exceptions\">");
			foreach (var e in Exceptions)
				w.Write("<li>" + Html.H(e.Name) + " " + Html.H(e.Logistic) + " " + Html.H(e.Refx) + "</li>");
			w.Write("</ul><div class=\"toolbar\">");
			foreach (var button in _ToolBar) Html.Button(w, button[0], "ZZEventArgs", button[1], "ZZEventStatus", button[2]);
			w.Write("</div>");
			w.Write("<div class=\"lookup\">");
			_Lookup.XWebOption.Render(w, Trans);
			_Lookup.Render(w, Trans);
			Html.Button(w, "Search", "ZZEventArgs", "RETRIEVE:LOOKUP", "ZZEventStatus", "VIEW");
			w.Write("</div>");
			_Form.Render(w, Trans);
			foreach (var grid in _Grids) grid.Render(w);
			foreach (var value in WindowsStatus.Values) Html.Hidden(w, value.Key, value.Value);
			foreach (string name in new[] { "ZZLiveBlock", "LOGON_LANG" }) Html.Hidden(w, name, WindowsStatus[name]);
			Html.Hidden(w, "IsPostBack", "1");
			Html.Hidden(w, "ZZPanels", _Panels.ToString());
			w.Write("</form></body></html>");
		}
	}
}
