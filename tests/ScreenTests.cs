using System.Linq;
using Dot.StreamObject;
using Ixlelin.Framework;
using Ixlelin.UserPanel;
using Xunit;

namespace UID02003B.Tests
{
	/// <summary>The screen's jobs, each through UID02003BUI as the host drives it.</summary>
	public class ScreenTests
	{
		/// <summary>
		/// Adds two single-line queries for ADMIN, A1 and Z9, outside the parent query: browsing
		/// under the parent must skip them, and a lookup on Z9 can find one.
		/// </summary>
		const string Lines = "INSERT INTO ZUSQLDTM (USQL_CODE, DTL_NDX, LOGON_ID, TABLE_NAME, COLUMN_NAME, LABEL_ID, ACTIVE_BIT) VALUES"
			+ " ('A1', 1, 'ADMIN', 'ZUSQLDTM', 'USQL_CODE', 'lbl_USQL_CODE', 1), ('Z9', 1, 'ADMIN', 'ZUSQLDTM', 'DTL_NDX', 'lbl_DTL_NDX', 1);";

		static string[] Fields(string table, string label)
		{
			return new[] { "Txt_ZUSQLDTM_ACTIVE_BIT", "on", "Txt_ZUSQLDTM_TABLE_NAME", table,
				"Txt_ZUSQLDTM_COLUMN_NAME", "ALIAS_NAME", "Txt_ZUSQLDTM_ALIAS_NAME", "Alias", "Txt_ZUSQLDTM_LABEL_ID", label };
		}

		static string Code(string page) { return Host.Value(page, "Txt_ZUSQLDTM_USQL_CODE"); }

		static string Line(string page) { return Host.Value(page, "Txt_ZUSQLDTM_DTL_NDX"); }

		[Fact]
		public void BrowseStepsThroughTheParentQueryLinesAndTellsTheEnds()
		{
			Host.FreshDb(Lines);
			Assert.Equal("1", Line(Host.Post("RETRIEVE:FIRST", "", "", "", "ZZPanels", Host.Parent)));
			Assert.Equal("8", Line(Host.Post("RETRIEVE:LAST", "", "", "", "ZZPanels", Host.Parent)));
			var page = Host.Post("RETRIEVE:NEXT", "QID02003B", "3", "ADMIN", "ZZPanels", Host.Parent);
			Assert.Equal("QID02003B 4", Code(page) + " " + Line(page));
			Assert.Equal("2", Line(Host.Post("RETRIEVE:PREV", "QID02003B", "3", "ADMIN", "ZZPanels", Host.Parent)));
			Assert.Equal("1", Line(Host.Post("RETRIEVE:CANCEL", "QID02003B", "5", "ADMIN", "ZZPanels", Host.Parent)));
			// At either end the screen reports the key field, with DataBOF or DataEOF as both
			// logistic and refx.
			Assert.Equal(new[] { "USQL_CODE DataBOF DataBOF" }, Host.Exceptions(Host.Post("RETRIEVE:PREV", "QID02003B", "1", "ADMIN", "ZZPanels", Host.Parent)));
			Assert.Equal(new[] { "USQL_CODE DataEOF DataEOF" }, Host.Exceptions(Host.Post("RETRIEVE:NEXT", "QID02003B", "8", "ADMIN", "ZZPanels", Host.Parent)));
			Host.Execute("DELETE FROM ZUSQLDTM");
			// With no lines at all and no parent panel, FIRST reports DataBlank.
			Assert.Equal(new[] { "USQL_CODE DataBlank DataBlank" }, Host.Exceptions(Host.Post("RETRIEVE:FIRST", "", "", "")));
		}

		[Fact]
		public void RetrieveOpensTheLineOfTheTypedKeysOrOfALink()
		{
			Host.FreshDb();
			var page = Host.Post("RETRIEVE", "", "3", "ADMIN", "ZZPanels", Host.Parent);
			Assert.Equal("LOGON_ID", Host.Value(page, "Txt_ZUSQLDTM_COLUMN_NAME"));
			Assert.Equal("User", Host.Value(page, "Txt_VARIABLE_LANG_NAME"));
			page = Host.Request("ZZLiveBlock", Host.Admin, "ZZPanels", Host.Parent,
				"lnk_ZUSQLDTM_USQL_CODE", "QID02003B", "lnk_ZUSQLDTM_DTL_NDX", "6", "lnk_ZUSQLDTM_LOGON_ID", "ADMIN");
			Assert.Equal("ALIAS_NAME", Host.Value(page, "Txt_ZUSQLDTM_COLUMN_NAME"));
		}

		[Fact]
		public void LookupMatchesTheChosenColumnAnyColumnOrTheQueryCode()
		{
			Host.FreshDb(Lines);
			var page = Host.Post("RETRIEVE:LOOKUP", "", "", "", "ZZPanels", Host.Parent, "Txt_Quick_Field", "ZUSQLDTM.COLUMN_NAME", "Txt_Quick_Text", "ALIAS");
			Assert.Equal("6", Host.Value(page, "Txt_ZUSQLDTM_DTL_NDX"));
			page = Host.Post("RETRIEVE:LOOKUP", "", "", "", "ZZPanels", Host.Parent, "Txt_Quick_Field", "ZZLOOKUP_ANY_COLUMN", "Txt_Quick_Text", "lbl_STATUS");
			Assert.Equal("8", Host.Value(page, "Txt_ZUSQLDTM_DTL_NDX"));
			// With no parent panel and no field chosen, the text is matched against the query
			// code, and the empty column choice is kept as a panel entry.
			page = Host.Post("RETRIEVE:LOOKUP", "", "", "", "Txt_Quick_Field", "", "Txt_Quick_Text", "Z9");
			Assert.Equal("Z9", Code(page));
			Assert.Contains(Host.Panels("UID02003B.column="), Host.Value(page, "ZZPanels").Split('|'));
		}

		[Fact]
		public void PickShowsThePickedLineAndActiveTabRestoresTheLookup()
		{
			Host.FreshDb();
			// ZZEventOpts carries the picked row's keys in the PK_DATA form that the grid's Pick
			// button posts.
			var picked = Host.Panels("USQL_CODE=QID02003B", "DTL_NDX=5", "LOGON_ID=ADMIN");
			var page = Host.Post("RETRIEVE:PICKUP", "", "", "", "ZZPanels", Host.Parent, "ZZEventOpts", picked);
			Assert.Equal("COLUMN_NAME", Host.Value(page, "Txt_ZUSQLDTM_COLUMN_NAME"));
			Assert.Contains("<td>COLUMN_NAME</td>", System.Text.RegularExpressions.Regex.Match(page, "<tr class=\"pointer\".*?</tr>").Value);

			var panels = Host.Panels("UID02003A.XUSQL_CODE=QID02003B", "UID02003B.lookup=NAME", "UID02003B.column=ZUSQLDTM.COLUMN_NAME");
			// Returning to the tab restores the saved lookup text and field from ZZPanels and
			// reruns the search; three lines match NAME.
			page = Host.Post("RETRIEVE:ACTIVETAB", "", "", "", "ZZPanels", panels);
			Assert.Equal("NAME", Host.Value(page, "Txt_Quick_Text"));
			Assert.Equal("ZUSQLDTM.COLUMN_NAME", Host.Value(page, "Txt_Quick_Field"));
			Assert.Equal(3, Host.GridRows(page));
		}

		[Fact]
		public void NewFillsTheStoredDefaults()
		{
			Host.FreshDb("INSERT INTO ZZDEFAULT VALUES ('UID02003B', 'TABLE_NAME', 'ZUSQLDTM'), ('UID02003B', 'ACTIVE_BIT', 'Y'), ('UID02003B', 'STATUS_CODE', 'HOLD');");
			// The stored default Y is expected to check the checkbox, HOLD to select that option,
			// and the posted ADDNEW status to come back as ZZVIEW_STATUS_CODE.
			var page = Host.Post("DEFAULT", "Q2", "", "", "ZZEventStatus", "ADDNEW");
			Assert.Equal("ZUSQLDTM", Host.Value(page, "Txt_ZUSQLDTM_TABLE_NAME"));
			Assert.Contains("name=\"Txt_ZUSQLDTM_ACTIVE_BIT\" checked", page);
			Assert.Contains("value=\"HOLD\" selected", page);
			Assert.Equal("ADDNEW", Host.Value(page, "ZZVIEW_STATUS_CODE"));
		}

		[Fact]
		public void AddStoresTheLineWithAuditAndSecurityOrRefusesIt()
		{
			Host.FreshDb();
			var page = Host.Post("ADDNEW", "Q2", "1", "ADMIN", Fields("ZUSQLDTM", "lbl_ALIAS_NAME"));
			Assert.Empty(Host.Exceptions(page));
			Assert.Equal("Alias", Host.Value(page, "Txt_VARIABLE_LANG_NAME"));
			// The expected audit fields are the adding user, the security codes and right for
			// ADMIN, and the active flag; the last field is 1 when ZADD_DATE has the yyyy-mm-dd
			// hh:mm:ss form.
			Assert.Equal("ADMIN|HQ|IT|90|1|1", Host.Column("SELECT ZADD_USER || '|' || ZSECURITY_CODE1 || '|' || ZSECURITY_CODE2 || '|' || ZSECURITY_RIGHT"
				+ " || '|' || ACTIVE_BIT || '|' || (ZADD_DATE LIKE '20__-__-__ __:__:__') FROM ZUSQLDTM WHERE USQL_CODE = 'Q2'").Single());

			// A blank line reports each required field as DataMiss, in this order and with no
			// refx.
			Assert.Equal(new[] { "USQL_CODE DataMiss", "LOGON_ID DataMiss", "TABLE_NAME DataMiss", "COLUMN_NAME DataMiss", "LABEL_ID DataMiss" },
				Host.Exceptions(Host.Post("ADDNEW", "", "2", "")));
			// An unknown table and an unknown label each give DataNotFd, with the posted value as
			// refx.
			Assert.Equal(new[] { "TABLE_NAME DataNotFd NOPE", "LABEL_ID DataNotFd lbl_NOPE" },
				Host.Exceptions(Host.Post("ADDNEW", "Q2", "2", "ADMIN", Fields("NOPE", "lbl_NOPE"))));
			// Reusing the key Q2, 1, ADMIN gives DataExist; the next check shows that the stored
			// label was left as it was.
			Assert.Equal(new[] { "USQL_CODE DataExist Q2" }, Host.Exceptions(Host.Post("ADDNEW", "Q2", "1", "ADMIN", Fields("ZUSQLDTM", "lbl_DTL_NDX"))));
			Assert.Equal(new[] { "lbl_ALIAS_NAME" }, Host.Column("SELECT LABEL_ID FROM ZUSQLDTM WHERE USQL_CODE = 'Q2'"));
		}

		[Fact]
		public void SaveStoresTheChangeOrTellsTheLineIsMissing()
		{
			Host.FreshDb(Lines);
			Assert.Empty(Host.Exceptions(Host.Post("UPDATE", "A1", "1", "ADMIN", Fields("ZUSQLDTM", "lbl_ALIAS_NAME"))));
			Assert.Equal("ALIAS_NAME|Alias|ADMIN|1", Host.Column("SELECT COLUMN_NAME || '|' || ALIAS_NAME || '|' || ZCHG_USER || '|' || (ZCHG_DATE IS NOT NULL)"
				+ " FROM ZUSQLDTM WHERE USQL_CODE = 'A1'").Single());
			Assert.Equal(new[] { "USQL_CODE DataNotFd" }, Host.Exceptions(Host.Post("UPDATE", "A1", "9", "ADMIN", Fields("ZUSQLDTM", "lbl_ALIAS_NAME"))));
			// A trigger that aborts every update makes the save fail inside the database, and the
			// screen is expected to report it as a SystemError under its own name.
			Host.Execute("CREATE TRIGGER NoSave BEFORE UPDATE ON ZUSQLDTM BEGIN SELECT RAISE(ABORT, 'disk full'); END;");
			Assert.StartsWith("UID02003B SystemError", Host.Exceptions(Host.Post("UPDATE", "A1", "1", "ADMIN", Fields("ZUSQLDTM", "lbl_ALIAS_NAME"))).Single());
		}

		[Fact]
		public void DeleteRemovesTheLineAndShowsTheNext()
		{
			Host.FreshDb();
			var page = Host.Post("DELETE", "QID02003B", "3", "ADMIN", "ZZPanels", Host.Parent);
			Assert.Empty(Host.Column("SELECT 1 FROM ZUSQLDTM WHERE DTL_NDX = 3"));
			Assert.Equal("4", Line(page));
		}

		[Fact]
		public void UserDefineKeepsTheLineAndMovesTheViewStatus()
		{
			Host.FreshDb(Lines);
			// A user-defined event keeps the posted line and takes its view status from
			// ZZEventStatus.
			var page = Host.Post("USERDEF:PRINT:ONE", "A1", "1", "ADMIN", "ZZEventStatus", "PRINT");
			Assert.Equal("A1", Code(page));
			Assert.Equal("PRINT", Host.Value(page, "ZZVIEW_STATUS_CODE"));
		}

		[Fact]
		public void SearchListsTheQueryRowsThatMatchWithTheirKeys()
		{
			Host.FreshDb(PageTests.MoreLines);
			// Calls the model without the page: T1 names the column and V1 the text, as the lookup
			// does.
			var model = new UID02003BM { Trans = new StreamContext(ZZGeneral.DbName()), ZZLiveBlock = Host.Admin, ZZLOGON_ID = "ADMIN" };
			model.Initialize();
			var args = new XEventArgs { Top = 20 };
			args.Data["T1"] = "ZUSQLDTM.COLUMN_NAME";
			args.Data["V1"] = "NAME";
			var rows = model.Search(args, new UID02003BE()).Wxf.Rows;
			Assert.Equal(15, rows.Count);
			Assert.Equal(new[] { "TABLE_NAME", "COLUMN_NAME", "ALIAS_NAME" }, rows.Take(3).Select(r => r["COLUMN_NAME"]));
			Assert.Equal(Host.Panels("USQL_CODE=QID02003B", "DTL_NDX=4", "LOGON_ID=ADMIN"), rows[0].PK_DATA);
		}

		[Fact]
		public void AUserWithoutARightIsRefusedAndNothingChanges()
		{
			Host.FreshDb(Lines + "INSERT INTO ZZLIVE VALUES ('LBGUEST', 'GUEST', 'en');");
			var before = Host.Column("SELECT USQL_CODE || COLUMN_NAME FROM ZUSQLDTM ORDER BY 1");
			Host.Block = Host.Guest;
			// Guest has a sign-in block but no rights, so each event is refused with the name of
			// its own right.
			foreach (var refusal in new[] { "RETRIEVE:FIRST NotAccessRight", "ADDNEW NotAddnewRight", "UPDATE NotUpdateRight", "DELETE NotDeleteRight" })
			{
				var page = Host.Post(refusal.Split(' ')[0], "A1", "1", "ADMIN", Fields("ZUSQLDTM", "lbl_ALIAS_NAME"));
				Assert.Equal(new[] { "UID02003B " + refusal.Split(' ')[1] }, Host.Exceptions(page));
			}
			// None of the refused events changed the stored lines.
			Assert.Equal(before, Host.Column("SELECT USQL_CODE || COLUMN_NAME FROM ZUSQLDTM ORDER BY 1"));
			Host.Block = "NOBLOCK";
			// A block that is not registered is refused access too.
			Assert.Equal(new[] { "UID02003B NotAccessRight" }, Host.Exceptions(Host.Post("RETRIEVE", "", "", "")));
		}
	}
}
