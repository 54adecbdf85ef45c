/*
 * Checks the rendered page as a whole: captions, options and extra fields on opening, grid paging
 * and the marked row, and lookup filtering. It also checks when the field picker appears and which
 * captions a user without the security right sees. Each test rebuilds the database and adds its
 * own rows before asking for pages.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace UID02003B.Tests
{
	/// <summary>The page a person sees, through UID02003BUI as the host drives it.</summary>
	public class PageTests
	{
		/// <summary>
		/// A recursive count from 9 to 20 adds twelve GUEST lines to QID02003B; with the seeded
		/// lines, the first test expects 15 grid rows on page one and 5 on page two.
		/// </summary>
		internal const string MoreLines = "WITH RECURSIVE n(i) AS (SELECT 9 UNION ALL SELECT i + 1 FROM n WHERE i < 20)"
			+ " INSERT INTO ZUSQLDTM (USQL_CODE, DTL_NDX, LOGON_ID, TABLE_NAME, COLUMN_NAME, ACTIVE_BIT) SELECT 'QID02003B', i, 'GUEST', 'ZUSQLDTM', 'ALIAS_NAME', 0 FROM n;";

		[Fact]
		public void OpeningTheScreenShowsCaptionsOptionsExtraFieldsTheFirstLineAndAPagedGrid()
		{
			// X1 has a blank type and X2 has type L; the asserts expect a text input for X1 and a
			// checkbox for X2.
			Host.FreshDb(MoreLines, "INSERT INTO ZZCDF (UID_CODE, CDF_CODE, CDF_TP_CODE, CDF_NAME01, CDF_LENGTH, ORDINAL) VALUES"
				+ " ('UID02003B', 'X1', '', 'Extra one', 10, 120000), ('UID02003B', 'X2', 'L', 'Extra two', 1, 120001);");
			var page = Host.Request("ZZLiveBlock", Host.Admin, "ZZPanels", Host.Parent);
			Assert.Contains("<th>Query code *</th>", page);
			Assert.Contains("<option value=\"HOLD\">On hold</option>", page);
			Assert.Contains("<th>Extra one *</th><td colspan=\"1\"><input name=\"Txt_CDF_X1\"", page);
			Assert.Contains("<input type=\"checkbox\" name=\"Txt_CDF_X2\">", page);
			Assert.Equal("QID02003B", Host.Value(page, "Txt_ZUSQLDTM_USQL_CODE"));
			Assert.Equal(15, Host.GridRows(page));
			// The marked grid row must hold the column name of the line shown in the form.
			Assert.Contains("<td>" + Host.Value(page, "Txt_ZUSQLDTM_COLUMN_NAME") + "</td>", Regex.Match(page, "<tr class=\"pointer\".*?</tr>").Value);
			Assert.Contains("formaction=\"?Wxf_PAGE=2\">2</button>", page);
			Assert.Equal(5, Host.GridRows(Host.Request("ZZLiveBlock", Host.Admin, "ZZPanels", Host.Parent, "Wxf_PAGE", "2")));
		}

		[Fact]
		public void TheGridListsOnlyTheLinesThatMatchTheLookup()
		{
			Host.FreshDb();
			Assert.Equal(3, Host.GridRows(Host.Post("RETRIEVE:LOOKUP", "", "", "", "ZZPanels", Host.Parent,
				"Txt_Quick_Field", "ZUSQLDTM.COLUMN_NAME", "Txt_Quick_Text", "NAME")));
			Assert.Equal(1, Host.GridRows(Host.Post("RETRIEVE:LOOKUP", "", "", "", "ZZPanels", Host.Parent,
				"Txt_Quick_Field", "ZZLOOKUP_ANY_COLUMN", "Txt_Quick_Text", "lbl_LOGON")));
		}

		[Fact]
		public void TheFieldPickerShowsOnlyForAUserWhoTurnedAnyColumnOff()
		{
			Host.FreshDb();
			Assert.Contains("<input type=\"hidden\" name=\"Txt_Quick_Field\"", Host.Post("RETRIEVE", "", "", ""));
			// Turning the any-column lookup off for ADMIN is expected to turn the picker from a
			// hidden input into a select.
			Host.Execute("INSERT INTO ZZSETTING VALUES ('ADMIN', 'ZZLOOKUP_ANY_COLUMN', 'NO');");
			Assert.Contains("<select name=\"Txt_Quick_Field\">", Host.Post("RETRIEVE", "", "", ""));
		}

		[Fact]
		public void SecurityAndAuditCaptionsShowOnlyWithTheSecurityRight()
		{
			// Registers a GUEST sign-in block that has only the ACCESS right on this screen.
			Host.FreshDb("INSERT INTO ZZLIVE VALUES ('LBGUEST', 'GUEST', 'en'); INSERT INTO ZZRIGHT VALUES ('UID02003B', 'GUEST', 'ACCESS');");
			Assert.Contains("<th>Security code 1</th>", Host.Post("RETRIEVE", "", "", ""));
			Host.Block = Host.Guest;
			var page = Host.Post("RETRIEVE", "", "", "");
			Assert.DoesNotContain("<th>Security code 1</th>", page);
			Assert.DoesNotContain("<th>Added by</th>", page);
		}
	}
}
