/*
 * Builds and runs one web screen that edits the ZUSQLDTM fields of a UID02003BE entity and lists
 * matching rows in a paged grid panel. OnInit must run first. It reads the request's status data,
 * creates the shared StreamContext Trans that the helpers receive, and lays out the form controls:
 * the fixed fields, one control per user-defined field row, and security captions only when access
 * is granted. It then registers the form, lookup and grid with the window. setValue copies control
 * text into the entity, and getValue copies the entity back into the controls and panel entries.
 * Render builds the toolbar, writes the view codes back into the status data, adds the grid
 * filters from a panel entry and the quick lookup, processes the grid and renders the window.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;

using Dot.StreamObject;

using Ixlelin.Framework;
using Ixlelin.Framework.Util;
using Ixlelin.Framework.UI;
using Ixlelin.Framework.Business;

namespace Ixlelin.UserPanel
{
    /// <summary>
    /// Holds the screen's controls and helpers as fields, so the same instances are shared between
    /// OnInit, setValue, getValue and Render within one request.
    /// </summary>
    public class UID02003BV
    {
        /// <summary>
        /// Tag passed to ZZTrace so debug and error lines from this screen can be told apart.
        /// </summary>
        private const string ZFILE_NAME = "UID02003BV";
        /// <summary>
        /// Passed to the grid panel as ZZMUKI_EDITION during OnInit.
        /// </summary>
        private const string IXLELIN_EDITION = "MIN";

        /// <summary>
        /// setValue fills this entity from the controls and getValue reads it back. Render reads
        /// its DATA_STATUS_CODE and PK_DATA. The Entity property can swap in another instance
        /// between those calls.
        /// </summary>
        private UID02003BE _UID02003BEntity = new UID02003BE();

        private string _ATVT_CODE = "";
        /// <summary>
        /// Screen code used as the key for captions, panel entries, tab, option, dependency and
        /// custom-field lookups, and the toolbars.
        /// </summary>
        private string UID_CODE = "UID02003B";
        private string _DbName = "";
        /// <summary>
        /// Starts as "NONE" and is only reached through the DATA_STATUS_CODE property. The toolbars
        /// in Render read the entity's DATA_STATUS_CODE instead.
        /// </summary>
        private string _DATA_STATUS_CODE = "NONE";
        private string _LOGON_LANG = "";

        /// <summary>
        /// These eight backing fields are all filled in OnInit. Seven come from the status data and
        /// ZZLOGON_ID comes from the live block, so values set through their properties before
        /// OnInit are overwritten.
        /// </summary>
        private string _ZZLiveBlock  = "";
        private string _ZZEventOpts  = "";
        private string _ZZVIEW_STATUS_CODE  = "";
        private string _ZZVIEW_STAGEU_CODE  = "";
        private string _ZZEventStatus  = "";
        private string _ZZEventStage  = "";
        private string _ZZEventArgs  = "";
        private string _ZZLOGON_ID  = "";

        /// <summary>
        /// Created in OnInit from DbName and handed to nearly every helper. It is null before
        /// OnInit, so no other method may run first.
        /// </summary>
        private StreamContext Trans;

        /// <summary>
        /// _Convert turns control text into entity values and back. It needs ZZLiveBlock and Trans,
        /// which OnInit sets before any conversion runs.
        /// </summary>
        private XConvert          _Convert            = new XConvert();
        private ZZCaptions        _Captions           = new ZZCaptions();
        private ZZDocsPermission  _DocsPermission     = new ZZDocsPermission();

        /// <summary>
        /// Carries request-level values such as IsPostBack and the view codes. It is loaded in
        /// OnInit, written back in Render, and then becomes the window's status.
        /// </summary>
        private XStatus _STATUS_DATA      = new XStatus();
        /// <summary>
        /// _WebLookup holds the quick-search text and _WebOption the column chosen for it. Render
        /// turns the pair into a grid filter.
        /// </summary>
        private WebLookup _WebLookup        = new WebLookup();
        private WebOption _WebOption        = new WebOption();
        private Window      oWindow         = new Window();

        /// <summary>
        /// OnInit replaces this instance with the panels built by dbTab, so entries written before
        /// OnInit are lost.
        /// </summary>
        private WebPanels      objWebPanels       = new WebPanels();
        /// <summary>
        /// Replaced in Render by the buttons that dbToolbar produces.
        /// </summary>
        private WebBTNS        objWebBTNS         = new WebBTNS();
        /// <summary>
        /// Null until OnInit creates it. Every form control is added to it there.
        /// </summary>
        private XForm          oXForm             = null;

        /// <summary>
        /// The paged grid. It is configured in OnInit, then filtered and processed in Render.
        /// </summary>
        private WebCellsPanel       _WebCellsPanel  = new WebCellsPanel();

        /// <summary>
        /// Handed to the window in Render, so entries added by a caller before Render go out with
        /// the page.
        /// </summary>
        public List<LogisticException> Exceptions = new List<LogisticException>();

        /// <summary>
        /// The text boxes, check box and option box below are both read by setValue and written by
        /// getValue. The captions are only written, so audit and security values never flow back
        /// into the entity.
        /// </summary>
        private WebTextBox objZUSQLDTM_USQL_CODE = new WebTextBox();
        /// <summary>
        /// The six security-code captions, the audit captions and USECURITY_RIGHT are placed on the
        /// form only when the user has the SECURITY_CODE access right.
        /// </summary>
        private WebCaption objZUSQLDTM_USECURITY_CODE1 = new WebCaption();
        private WebCaption objZUSQLDTM_USECURITY_CODE2 = new WebCaption();
        private WebCaption objZUSQLDTM_USECURITY_CODE3 = new WebCaption();
        private WebCaption objZUSQLDTM_USECURITY_CODE4 = new WebCaption();
        private WebCaption objZUSQLDTM_USECURITY_CODE5 = new WebCaption();
        private WebCaption objZUSQLDTM_USECURITY_CODE6 = new WebCaption();
        private WebCaption objZUSQLDTM_UZADD_DATE = new WebCaption();
        private WebCaption objZUSQLDTM_UZADD_USER = new WebCaption();
        private WebCaption objZUSQLDTM_UZCHG_DATE = new WebCaption();
        private WebCaption objZUSQLDTM_UZCHG_USER = new WebCaption();
        private WebCaption objZUSQLDTM_USECURITY_RIGHT = new WebCaption();
        private WebTextBox objZUSQLDTM_DTL_NDX = new WebTextBox();
        private WebTextBox objZUSQLDTM_LOGON_ID = new WebTextBox();
        private WebCheckBox objZUSQLDTM_ACTIVE_BIT = new WebCheckBox();
        /// <summary>
        /// Its text is the view stage code, set in Render rather than in getValue.
        /// </summary>
        private WebCaption objZUSQLDTM_USTAGE_CODE = new WebCaption();
        private WebTextBox objZUSQLDTM_TABLE_NAME = new WebTextBox();
        /// <summary>
        /// Attached to the TABLE_NAME box in OnInit so that box can pick its value through browser
        /// BXD20177A.
        /// </summary>
        private WebBrowser objZUSQLDTM_TABLE_NAMEBrw = new WebBrowser();
        /// <summary>
        /// Wider companion box (length 40, COLSPAN 4) shown next to TABLE_NAME. It is bound to the
        /// entity's TABLE_NAME01.
        /// </summary>
        private WebTextBox objVARIABLE_TABLE_NAME01 = new WebTextBox();
        private WebTextBox objZUSQLDTM_COLUMN_NAME = new WebTextBox();
        private WebTextBox objZUSQLDTM_ALIAS_NAME = new WebTextBox();
        private WebTextBox objZUSQLDTM_LABEL_ID = new WebTextBox();
        /// <summary>
        /// Attached to the LABEL_ID box with browser code LABEL_ID.
        /// </summary>
        private WebBrowser objZUSQLDTM_LABEL_IDBrw = new WebBrowser();
        private WebTextBox objVARIABLE_LANG_NAME = new WebTextBox();
        private WebOption objZUSQLDTM_STATUS_CODE = new WebOption();
        /// <summary>
        /// Hidden box placed on the form in OnInit. setValue and getValue do not touch it.
        /// </summary>
        private WebHideBox objDATA_VFS_UXDIR_CODE = new WebHideBox();
        /// <summary>
        /// Shows UID_CODE as text and is added to the form even without the security right.
        /// </summary>
        private WebCaption objZUSQLDTM_XUID_CODE = new WebCaption();

        /// <summary>
        /// Receives one control for each user-defined field row that OnInit builds, in the order
        /// Cdf.ZZCDFS returns them.
        /// </summary>
        private List<AComponent> _ZZCDFElect = new List<AComponent>();

        /// <summary>
        /// Copies the form's current control text into the entity. Call it after OnInit, because
        /// the controls only get their names and types there.
        /// </summary>
        public void setValue()
        {
            //-----START Control To Entity ----------------------
            _UID02003BEntity.USQL_CODE = _Convert.ToString(objZUSQLDTM_USQL_CODE.Text);
            // On a first request (IsPostBack empty), a non-empty lnk_ request value replaces the
            // text-box value for the three key fields. For example, lnk_ZUSQLDTM_USQL_CODE=ABC
            // gives the entity USQL_CODE ABC even though the box is still empty. On a postback the
            // box value always wins.
            if (_STATUS_DATA["IsPostBack"] == "")
                if (ZZGeneral.XRequest("lnk_ZUSQLDTM_USQL_CODE") != "")
                    _UID02003BEntity.USQL_CODE = ZZGeneral.XRequest("lnk_ZUSQLDTM_USQL_CODE");

            _UID02003BEntity.DTL_NDX = _Convert.ToString(objZUSQLDTM_DTL_NDX.Text);
            if (_STATUS_DATA["IsPostBack"] == "")
                if (ZZGeneral.XRequest("lnk_ZUSQLDTM_DTL_NDX") != "")
                    _UID02003BEntity.DTL_NDX = ZZGeneral.XRequest("lnk_ZUSQLDTM_DTL_NDX");

            _UID02003BEntity.LOGON_ID = _Convert.ToString(objZUSQLDTM_LOGON_ID.Text);
            if (_STATUS_DATA["IsPostBack"] == "")
                if (ZZGeneral.XRequest("lnk_ZUSQLDTM_LOGON_ID") != "")
                    _UID02003BEntity.LOGON_ID = ZZGeneral.XRequest("lnk_ZUSQLDTM_LOGON_ID");

            // The check box's text is converted to a bool here, and getValue converts it back to a
            // string.
            _UID02003BEntity.ACTIVE_BIT = _Convert.ToBoolean(objZUSQLDTM_ACTIVE_BIT.Text);
            // The remaining fields take the control text as-is and have no request-value override.
            _UID02003BEntity.TABLE_NAME = _Convert.ToString(objZUSQLDTM_TABLE_NAME.Text);
            _UID02003BEntity.TABLE_NAME01 = _Convert.ToString(objVARIABLE_TABLE_NAME01.Text);
            _UID02003BEntity.COLUMN_NAME = _Convert.ToString(objZUSQLDTM_COLUMN_NAME.Text);
            _UID02003BEntity.ALIAS_NAME = _Convert.ToString(objZUSQLDTM_ALIAS_NAME.Text);
            _UID02003BEntity.LABEL_ID = _Convert.ToString(objZUSQLDTM_LABEL_ID.Text);
            _UID02003BEntity.LANG_NAME = _Convert.ToString(objVARIABLE_LANG_NAME.Text);
            _UID02003BEntity.STATUS_CODE = _Convert.ToString(objZUSQLDTM_STATUS_CODE.Text);
            //-----END Control To Entity ------------------------
        }

        /// <summary>
        /// Pushes the entity back into the page: the three key fields go into panel entries under
        /// UID_CODE, then every bound control and caption gets the entity's value.
        /// </summary>
        public void getValue()
        {
            // Stored under "X"-prefixed keys for this screen's code. Render's grid filter reads
            // XUSQL_CODE under the code UID02003A, not under this one.
            objWebPanels[UID_CODE, "XUSQL_CODE"] = _Convert.ToString(_UID02003BEntity.USQL_CODE);
            objWebPanels[UID_CODE, "XDTL_NDX"] = _Convert.ToString(_UID02003BEntity.DTL_NDX);
            objWebPanels[UID_CODE, "XLOGON_ID"] = _Convert.ToString(_UID02003BEntity.LOGON_ID);
            //-----START Entity To Control -----------------------
            objZUSQLDTM_USQL_CODE.Text = _Convert.ToString(_UID02003BEntity.USQL_CODE);
            objZUSQLDTM_DTL_NDX.Text = _Convert.ToString(_UID02003BEntity.DTL_NDX);
            objZUSQLDTM_LOGON_ID.Text = _Convert.ToString(_UID02003BEntity.LOGON_ID);
            objZUSQLDTM_ACTIVE_BIT.Text = _Convert.ToString(_UID02003BEntity.ACTIVE_BIT);
            objZUSQLDTM_TABLE_NAME.Text = _Convert.ToString(_UID02003BEntity.TABLE_NAME);
            objVARIABLE_TABLE_NAME01.Text = _Convert.ToString(_UID02003BEntity.TABLE_NAME01);
            objZUSQLDTM_COLUMN_NAME.Text = _Convert.ToString(_UID02003BEntity.COLUMN_NAME);
            objZUSQLDTM_ALIAS_NAME.Text = _Convert.ToString(_UID02003BEntity.ALIAS_NAME);
            objZUSQLDTM_LABEL_ID.Text = _Convert.ToString(_UID02003BEntity.LABEL_ID);
            objVARIABLE_LANG_NAME.Text = _Convert.ToString(_UID02003BEntity.LANG_NAME);
            objZUSQLDTM_STATUS_CODE.Text = _Convert.ToString(_UID02003BEntity.STATUS_CODE);
            // The security and audit captions are assigned directly, without _Convert. They are
            // set even when OnInit left them off the form.
            objZUSQLDTM_USECURITY_CODE1.Text = _UID02003BEntity.USECURITY_CODE1;
            objZUSQLDTM_USECURITY_CODE2.Text = _UID02003BEntity.USECURITY_CODE2;
            objZUSQLDTM_USECURITY_CODE3.Text = _UID02003BEntity.USECURITY_CODE3;
            objZUSQLDTM_USECURITY_CODE4.Text = _UID02003BEntity.USECURITY_CODE4;
            objZUSQLDTM_USECURITY_CODE5.Text = _UID02003BEntity.USECURITY_CODE5;
            objZUSQLDTM_USECURITY_CODE6.Text = _UID02003BEntity.USECURITY_CODE6;
            // USECURITY_RIGHT is turned to text with ToString, so the entity must hold a non-null
            // value here.
            objZUSQLDTM_USECURITY_RIGHT.Text = _UID02003BEntity.USECURITY_RIGHT.ToString();
            objZUSQLDTM_UZADD_DATE.Text = _UID02003BEntity.UZADD_DATE;
            objZUSQLDTM_UZADD_USER.Text = _UID02003BEntity.UZADD_USER;
            objZUSQLDTM_UZCHG_DATE.Text = _UID02003BEntity.UZCHG_DATE;
            objZUSQLDTM_UZCHG_USER.Text = _UID02003BEntity.UZCHG_USER;
            //-----END Entity To Control -------------------------
        }

        /// <summary>
        /// Sets up the whole screen for one request. It overwrites DbName and the ZZ properties
        /// from the status data, so values set on them beforehand do not survive. Each helper gets
        /// Trans only after Trans is created. Controls are added to oXForm before the form goes to
        /// the window, and oWindow.OnInit runs last.
        /// </summary>
        public void OnInit(HttpContext objHttpContext)
        {
            //-----START Control Init-----------------------
            DbName = ZZGeneral.DbName();

            // Must load from the HttpContext before any _STATUS_DATA key below is read.
            _STATUS_DATA.OnInit(objHttpContext);

            _STATUS_DATA["ZZXUID_CODE"] = this.UID_CODE;
            // The grid's USQL_CODE, set further down, uses this same query code. Change both together.
            _STATUS_DATA["ZZUSQL_CODE"] = "QID02003B";

            // The event and view codes are copied from the status data into this object's
            // properties, which Render later uses and writes back.
            ZZEventOpts = _STATUS_DATA["ZZEventOpts"];
            //-----Declaration Section -----------------------
            ZZLiveBlock = _STATUS_DATA["ZZLiveBlock"];
            // The language comes from the status data first. When that is empty, it falls back to
            // the live block's LOGON_LANG below.
            LOGON_LANG = _STATUS_DATA["LOGON_LANG"];
            ZZEventStatus = _STATUS_DATA["ZZEventStatus"];
            ZZEventStage = _STATUS_DATA["ZZEventStage"];
            ZZEventArgs = _STATUS_DATA["ZZEventArgs"];
            ZZVIEW_STATUS_CODE = _STATUS_DATA["ZZVIEW_STATUS_CODE"];
            ZZVIEW_STAGEU_CODE = _STATUS_DATA["ZZVIEW_STAGEU_CODE"];

            // Built only after DbName is known. Every Trans assignment below depends on this line
            // running first.
            Trans = new StreamContext(DbName);
            ZZTrace.Debug(ZFILE_NAME, "...123456...---" + ZZLiveBlock);
            // The live-block registry needs its DbName before it is indexed by ZZLiveBlock to read
            // the logon id and language.
            XLiveManagement.getInstance().DbName = DbName;
            ZZLOGON_ID = XLiveManagement.getInstance()[ZZLiveBlock].getValue("LOGON_ID");
            if (LOGON_LANG == "")
                LOGON_LANG = XLiveManagement.getInstance()[ZZLiveBlock].getValue("LOGON_LANG");
            //-----Init Convert Section ------------------------
            _Convert.ZZLiveBlock = this.ZZLiveBlock;
            // _Convert gets its live block and Trans here, before any conversion in setValue or
            // getValue.
            _Convert.Trans = Trans;
            //-----Init Captions Section ------------------------
            _Captions.DbName = this.DbName;
            //-----Init DocsPermission Section ------------------------
            _DocsPermission.Trans = Trans;
            //-----Init WebPanels Section-----------------------------
            dbTab objTab = new dbTab();
            // dbTab builds the panel set for this screen code. Its Panels replace objWebPanels,
            // and the window receives that same set.
            objTab.UID_CODE = UID_CODE;
            objTab.Trans = Trans;
            objTab.Create();
            objWebPanels = objTab.Panels;
            //-----Init Window Section --------------------
            oWindow.AddPanels(objWebPanels);
            oWindow.Trans = Trans;
            oWindow.ZZLiveBlock = this.ZZLiveBlock;
            oWindow.LOGON_LANG = this.LOGON_LANG;
            ////-----Init WebOption Section ------------------
            ZZSetting objSetting = new ZZSetting();
            // The setting reader needs Trans and the logon id before getBoolean is called below.
            objSetting.Trans = Trans;
            objSetting.ZZLOGON_ID = ZZLOGON_ID;

            //-----Init Captions Section ------------------
            _Captions.LoadCaption();

            // The quick-field chooser. Each option value is a "table.column" name that Render
            // passes straight into the grid filter.
            _WebOption.Name = "Txt_Quick_Field";
            _WebOption.STATUS_CODE = "VIEW";
            _WebOption.VIEW_STATUS_CODE = "VIEW";

            // When the ZZLOOKUP_ANY_COLUMN setting is true, an any-column choice is added before
            // the single columns, and the chooser's STATUS_CODE and VIEW_STAGEU_CODE become HIDDEN
            // in place of VIEW.
            bool isAnyField = objSetting.getBoolean("ZZLOOKUP_ANY_COLUMN", "YES");
            if (isAnyField)
            {
                _WebOption.Add("ZZLOOKUP_ANY_COLUMN", _Captions.Caption(UID_CODE, "lbl_ZZLOOKUP_ANY_COLUMN"));

                _WebOption.STATUS_CODE = "HIDDEN";
                _WebOption.VIEW_STAGEU_CODE = "HIDDEN";
            }

            // These eight columns are the same ones Render lists in fieldLOK for the any-column
            // search. Keep both lists in step.
            _WebOption.Add("ZUSQLDTM.USQL_CODE", _Captions.Caption(UID_CODE, "lbl_USQL_CODE"));
            _WebOption.Add("ZUSQLDTM.DTL_NDX", _Captions.Caption(UID_CODE, "lbl_DTL_NDX"));
            _WebOption.Add("ZUSQLDTM.LOGON_ID", _Captions.Caption(UID_CODE, "lbl_LOGON_ID"));
            _WebOption.Add("ZUSQLDTM.TABLE_NAME", _Captions.Caption(UID_CODE, "lbl_TABLE_NAME"));
            _WebOption.Add("ZUSQLDTM.COLUMN_NAME", _Captions.Caption(UID_CODE, "lbl_COLUMN_NAME"));
            _WebOption.Add("ZUSQLDTM.ALIAS_NAME", _Captions.Caption(UID_CODE, "lbl_ALIAS_NAME"));
            _WebOption.Add("ZUSQLDTM.LABEL_ID", _Captions.Caption(UID_CODE, "lbl_LABEL_ID"));
            _WebOption.Add("ZUSQLDTM.STATUS_CODE", _Captions.Caption(UID_CODE, "lbl_STATUS_CODE"));
            //-----Init WebLookup Section ------------------
            _WebLookup.UGET_CODE = "QDD02003B";
            // The lookup is tied to the chooser through XWebOption, and the window receives the
            // pair.
            _WebLookup.Trans = Trans;
            _WebLookup.DbName = this.DbName;

            _WebLookup.XWebOption = _WebOption;
            oWindow.AddLookUp(_WebLookup);
            //-----Init Option Section ------------------
            XOption objOption = new XOption();
            // Set up now but only processed for the status option box further down.
            objOption.UID_CODE = UID_CODE;
            objOption.Trans = Trans;
            //-----Init Depend Section ------------------
            XDepend objDepend = new XDepend();
            // Collects field dependencies. It is processed only after every control is on the
            // form.
            objDepend.UID_CODE = UID_CODE;
            objDepend.Trans = Trans;
            //-----Init CDF Section -----------------------
            ZZCDF Cdf = new ZZCDF();
            // Loads the user-defined field rows that become extra controls below.
            Cdf.UID_CODE = UID_CODE;
            Cdf.Trans = Trans;
            //-----Init oXForm Section --------------------
            oXForm = new XForm();
            // The form collects every control added below and goes to the window once they are all
            // in.
            oXForm.UID_CODE = UID_CODE;
            oXForm.DbName = DbName;

            // Each fixed field gets a name, maximum length, a required flag, a caption from
            // _Captions and an Index. Index rises by 1000 per field, from 109000 to 119000.
            // NEW_LINE is true on every second field, so the fields form pairs such as USQL_CODE
            // with DTL_NDX.
            objZUSQLDTM_USQL_CODE.Name = "Txt_ZUSQLDTM_USQL_CODE";
            objZUSQLDTM_USQL_CODE.OnBlurEvents = "";
            objZUSQLDTM_USQL_CODE.Length = 12;
            objZUSQLDTM_USQL_CODE.Height = 0;
            objZUSQLDTM_USQL_CODE.Decimal_Point = 0;
            // An empty STATUS_CODE is used for every fixed field except ACTIVE_BIT.
            objZUSQLDTM_USQL_CODE.STATUS_CODE = "";
            objZUSQLDTM_USQL_CODE.Compulsory = true;
            objZUSQLDTM_USQL_CODE.Caption = _Captions.Caption(UID_CODE, "lbl_USQL_CODE");
            objZUSQLDTM_USQL_CODE.COLSPAN = 1;
            objZUSQLDTM_USQL_CODE.ROWSPAN = 1;
            objZUSQLDTM_USQL_CODE.Index = 109000;
            objZUSQLDTM_USQL_CODE.NEW_LINE = true;
            objZUSQLDTM_USQL_CODE.NEW_CELL = true;
            objZUSQLDTM_USQL_CODE.LINE_REVEAL = false;

            oXForm.AddObject(objZUSQLDTM_USQL_CODE);


            objZUSQLDTM_DTL_NDX.Name = "Txt_ZUSQLDTM_DTL_NDX";
            objZUSQLDTM_DTL_NDX.OnBlurEvents = "";
            objZUSQLDTM_DTL_NDX.Length = 10;
            objZUSQLDTM_DTL_NDX.Height = 0;
            objZUSQLDTM_DTL_NDX.Decimal_Point = 0;
            objZUSQLDTM_DTL_NDX.STATUS_CODE = "";
            objZUSQLDTM_DTL_NDX.Compulsory = false;
            objZUSQLDTM_DTL_NDX.Caption = _Captions.Caption(UID_CODE, "lbl_DTL_NDX");
            objZUSQLDTM_DTL_NDX.COLSPAN = 1;
            objZUSQLDTM_DTL_NDX.ROWSPAN = 1;
            objZUSQLDTM_DTL_NDX.Index = 110000;
            objZUSQLDTM_DTL_NDX.NEW_LINE = false;
            objZUSQLDTM_DTL_NDX.NEW_CELL = true;
            objZUSQLDTM_DTL_NDX.LINE_REVEAL = false;

            oXForm.AddObject(objZUSQLDTM_DTL_NDX);


            objZUSQLDTM_LOGON_ID.Name = "Txt_ZUSQLDTM_LOGON_ID";
            objZUSQLDTM_LOGON_ID.OnBlurEvents = "";
            objZUSQLDTM_LOGON_ID.Length = 12;
            objZUSQLDTM_LOGON_ID.Height = 0;
            objZUSQLDTM_LOGON_ID.Decimal_Point = 0;
            objZUSQLDTM_LOGON_ID.STATUS_CODE = "";
            objZUSQLDTM_LOGON_ID.Compulsory = true;
            objZUSQLDTM_LOGON_ID.Caption = _Captions.Caption(UID_CODE, "lbl_LOGON_ID");
            objZUSQLDTM_LOGON_ID.COLSPAN = 1;
            objZUSQLDTM_LOGON_ID.ROWSPAN = 1;
            objZUSQLDTM_LOGON_ID.Index = 111000;
            objZUSQLDTM_LOGON_ID.NEW_LINE = true;
            objZUSQLDTM_LOGON_ID.NEW_CELL = true;
            objZUSQLDTM_LOGON_ID.LINE_REVEAL = false;

            oXForm.AddObject(objZUSQLDTM_LOGON_ID);


            objZUSQLDTM_ACTIVE_BIT.Name = "Txt_ZUSQLDTM_ACTIVE_BIT";
            objZUSQLDTM_ACTIVE_BIT.OnBlurEvents = "";
            objZUSQLDTM_ACTIVE_BIT.Length = 0;
            objZUSQLDTM_ACTIVE_BIT.Height = 0;
            objZUSQLDTM_ACTIVE_BIT.Decimal_Point = 0;
            // Only the active flag carries a status list: ADDNEW and UPDATE.
            objZUSQLDTM_ACTIVE_BIT.STATUS_CODE = "ADDNEW,UPDATE";
            objZUSQLDTM_ACTIVE_BIT.Compulsory = true;
            objZUSQLDTM_ACTIVE_BIT.Caption = _Captions.Caption(UID_CODE, "lbl_ACTIVE_BIT");
            objZUSQLDTM_ACTIVE_BIT.COLSPAN = 1;
            objZUSQLDTM_ACTIVE_BIT.ROWSPAN = 1;
            objZUSQLDTM_ACTIVE_BIT.Index = 112000;
            objZUSQLDTM_ACTIVE_BIT.NEW_LINE = false;
            objZUSQLDTM_ACTIVE_BIT.NEW_CELL = true;
            objZUSQLDTM_ACTIVE_BIT.LINE_REVEAL = false;

            oXForm.AddObject(objZUSQLDTM_ACTIVE_BIT);


            objZUSQLDTM_TABLE_NAME.Name = "Txt_ZUSQLDTM_TABLE_NAME";
            objZUSQLDTM_TABLE_NAME.OnBlurEvents = "";
            objZUSQLDTM_TABLE_NAME.Length = 12;
            objZUSQLDTM_TABLE_NAME.Height = 0;
            objZUSQLDTM_TABLE_NAME.Decimal_Point = 0;
            objZUSQLDTM_TABLE_NAME.STATUS_CODE = "";
            objZUSQLDTM_TABLE_NAME.Compulsory = true;
            objZUSQLDTM_TABLE_NAME.Caption = _Captions.Caption(UID_CODE, "lbl_TABLE_NAME");
            objZUSQLDTM_TABLE_NAME.COLSPAN = 1;
            objZUSQLDTM_TABLE_NAME.ROWSPAN = 1;
            objZUSQLDTM_TABLE_NAME.Index = 113000;
            objZUSQLDTM_TABLE_NAME.NEW_LINE = true;
            objZUSQLDTM_TABLE_NAME.NEW_CELL = true;
            objZUSQLDTM_TABLE_NAME.LINE_REVEAL = false;

            oXForm.AddObject(objZUSQLDTM_TABLE_NAME);

            // The browser must be linked and configured after the box is on the form. The blur
            // handler set here replaces the empty one assigned above and refreshes with the same
            // BXD20177A code the browser uses.
            objZUSQLDTM_TABLE_NAME.Browser = objZUSQLDTM_TABLE_NAMEBrw;

            objZUSQLDTM_TABLE_NAMEBrw.UGET_CODE = "BXD20177A";
            objZUSQLDTM_TABLE_NAMEBrw.Data_Viewer = "";

            objZUSQLDTM_TABLE_NAMEBrw.ACTIVE_FIELD = "ZUDATCDM.TABLE_NAME";
            objZUSQLDTM_TABLE_NAME.OnBlurEvents = "RefreshData('BXD20177A','VIEW','Txt_ZUSQLDTM_TABLE_NAME');";
            objZUSQLDTM_TABLE_NAME.UGET_CODE = "BXD20177A";

            objVARIABLE_TABLE_NAME01.Name = "Txt_VARIABLE_TABLE_NAME01";
            objVARIABLE_TABLE_NAME01.OnBlurEvents = "";
            objVARIABLE_TABLE_NAME01.Length = 40;
            objVARIABLE_TABLE_NAME01.Height = 0;
            objVARIABLE_TABLE_NAME01.Decimal_Point = 0;
            objVARIABLE_TABLE_NAME01.STATUS_CODE = "";
            objVARIABLE_TABLE_NAME01.Compulsory = false;
            objVARIABLE_TABLE_NAME01.Caption = _Captions.Caption(UID_CODE, "lbl_TABLE_NAME01");
            // COLSPAN 4 lets this wider companion field span several cells next to TABLE_NAME.
            objVARIABLE_TABLE_NAME01.COLSPAN = 4;
            objVARIABLE_TABLE_NAME01.ROWSPAN = 1;
            objVARIABLE_TABLE_NAME01.Index = 114000;
            objVARIABLE_TABLE_NAME01.NEW_LINE = false;
            objVARIABLE_TABLE_NAME01.NEW_CELL = true;
            objVARIABLE_TABLE_NAME01.LINE_REVEAL = false;

            oXForm.AddObject(objVARIABLE_TABLE_NAME01);


            objZUSQLDTM_COLUMN_NAME.Name = "Txt_ZUSQLDTM_COLUMN_NAME";
            objZUSQLDTM_COLUMN_NAME.OnBlurEvents = "";
            objZUSQLDTM_COLUMN_NAME.Length = 20;
            objZUSQLDTM_COLUMN_NAME.Height = 0;
            objZUSQLDTM_COLUMN_NAME.Decimal_Point = 0;
            objZUSQLDTM_COLUMN_NAME.STATUS_CODE = "";
            objZUSQLDTM_COLUMN_NAME.Compulsory = true;
            objZUSQLDTM_COLUMN_NAME.Caption = _Captions.Caption(UID_CODE, "lbl_COLUMN_NAME");
            objZUSQLDTM_COLUMN_NAME.COLSPAN = 1;
            objZUSQLDTM_COLUMN_NAME.ROWSPAN = 1;
            objZUSQLDTM_COLUMN_NAME.Index = 115000;
            objZUSQLDTM_COLUMN_NAME.NEW_LINE = true;
            objZUSQLDTM_COLUMN_NAME.NEW_CELL = true;
            objZUSQLDTM_COLUMN_NAME.LINE_REVEAL = false;

            oXForm.AddObject(objZUSQLDTM_COLUMN_NAME);


            objZUSQLDTM_ALIAS_NAME.Name = "Txt_ZUSQLDTM_ALIAS_NAME";
            objZUSQLDTM_ALIAS_NAME.OnBlurEvents = "";
            objZUSQLDTM_ALIAS_NAME.Length = 20;
            objZUSQLDTM_ALIAS_NAME.Height = 0;
            objZUSQLDTM_ALIAS_NAME.Decimal_Point = 0;
            objZUSQLDTM_ALIAS_NAME.STATUS_CODE = "";
            objZUSQLDTM_ALIAS_NAME.Compulsory = false;
            objZUSQLDTM_ALIAS_NAME.Caption = _Captions.Caption(UID_CODE, "lbl_ALIAS_NAME");
            objZUSQLDTM_ALIAS_NAME.COLSPAN = 1;
            objZUSQLDTM_ALIAS_NAME.ROWSPAN = 1;
            objZUSQLDTM_ALIAS_NAME.Index = 116000;
            objZUSQLDTM_ALIAS_NAME.NEW_LINE = false;
            objZUSQLDTM_ALIAS_NAME.NEW_CELL = true;
            objZUSQLDTM_ALIAS_NAME.LINE_REVEAL = false;

            oXForm.AddObject(objZUSQLDTM_ALIAS_NAME);


            objZUSQLDTM_LABEL_ID.Name = "Txt_ZUSQLDTM_LABEL_ID";
            objZUSQLDTM_LABEL_ID.OnBlurEvents = "";
            objZUSQLDTM_LABEL_ID.Length = 20;
            objZUSQLDTM_LABEL_ID.Height = 0;
            objZUSQLDTM_LABEL_ID.Decimal_Point = 0;
            objZUSQLDTM_LABEL_ID.STATUS_CODE = "";
            objZUSQLDTM_LABEL_ID.Compulsory = true;
            objZUSQLDTM_LABEL_ID.Caption = _Captions.Caption(UID_CODE, "lbl_LABEL_ID");
            objZUSQLDTM_LABEL_ID.COLSPAN = 1;
            objZUSQLDTM_LABEL_ID.ROWSPAN = 1;
            objZUSQLDTM_LABEL_ID.Index = 117000;
            objZUSQLDTM_LABEL_ID.NEW_LINE = true;
            objZUSQLDTM_LABEL_ID.NEW_CELL = true;
            objZUSQLDTM_LABEL_ID.LINE_REVEAL = false;

            oXForm.AddObject(objZUSQLDTM_LABEL_ID);

            // The LABEL_ID browser and the box use UGET_CODE LABEL_ID, while the blur handler
            // calls RefreshData with BXD20178A.
            objZUSQLDTM_LABEL_ID.Browser = objZUSQLDTM_LABEL_IDBrw;

            objZUSQLDTM_LABEL_IDBrw.UGET_CODE = "LABEL_ID";
            objZUSQLDTM_LABEL_IDBrw.Data_Viewer = "";

            objZUSQLDTM_LABEL_IDBrw.ACTIVE_FIELD = "ZULABELM.LABEL_ID";
            objZUSQLDTM_LABEL_ID.OnBlurEvents = "RefreshData('BXD20178A','VIEW','Txt_ZUSQLDTM_LABEL_ID');";
            objZUSQLDTM_LABEL_ID.UGET_CODE = "LABEL_ID";

            objVARIABLE_LANG_NAME.Name = "Txt_VARIABLE_LANG_NAME";
            objVARIABLE_LANG_NAME.OnBlurEvents = "";
            objVARIABLE_LANG_NAME.Length = 40;
            objVARIABLE_LANG_NAME.Height = 0;
            objVARIABLE_LANG_NAME.Decimal_Point = 0;
            objVARIABLE_LANG_NAME.STATUS_CODE = "";
            objVARIABLE_LANG_NAME.Compulsory = false;
            objVARIABLE_LANG_NAME.Caption = _Captions.Caption(UID_CODE, "lbl_LANG_NAME");
            objVARIABLE_LANG_NAME.COLSPAN = 4;
            objVARIABLE_LANG_NAME.ROWSPAN = 1;
            objVARIABLE_LANG_NAME.Index = 118000;
            objVARIABLE_LANG_NAME.NEW_LINE = false;
            objVARIABLE_LANG_NAME.NEW_CELL = true;
            objVARIABLE_LANG_NAME.LINE_REVEAL = false;

            oXForm.AddObject(objVARIABLE_LANG_NAME);


            objZUSQLDTM_STATUS_CODE.Name = "Txt_ZUSQLDTM_STATUS_CODE";
            objZUSQLDTM_STATUS_CODE.OnBlurEvents = "";
            objZUSQLDTM_STATUS_CODE.Length = 8;
            objZUSQLDTM_STATUS_CODE.Height = 0;
            objZUSQLDTM_STATUS_CODE.Decimal_Point = 0;
            objZUSQLDTM_STATUS_CODE.STATUS_CODE = "";
            objZUSQLDTM_STATUS_CODE.Compulsory = false;
            objZUSQLDTM_STATUS_CODE.Caption = _Captions.Caption(UID_CODE, "lbl_STATUS_CODE");
            objZUSQLDTM_STATUS_CODE.COLSPAN = 1;
            objZUSQLDTM_STATUS_CODE.ROWSPAN = 1;
            objZUSQLDTM_STATUS_CODE.Index = 119000;
            objZUSQLDTM_STATUS_CODE.NEW_LINE = true;
            objZUSQLDTM_STATUS_CODE.NEW_CELL = true;
            objZUSQLDTM_STATUS_CODE.LINE_REVEAL = false;

            oXForm.AddObject(objZUSQLDTM_STATUS_CODE);
            // The option list is loaded by Process and only then copied into the status box.
            // Reading Option before Process would give the box no choices.
            objOption.OPT_CODE = "OPT_STATUS_CODE";
            objOption.Process();
            objZUSQLDTM_STATUS_CODE.Option = objOption.Option;


            ////-----ZZCDF Section ----
            Cdf.Process();

            // Reused for each row, and each iteration creates a fresh control.
            AComponent objElect;
            // One extra control is made for each user-defined field row. A "D" type gives a date
            // box. An "L" or "N" type gives a check box or a number box. Anything else gives
            // a text box.
            foreach (VContexts objCDF in Cdf.ZZCDFS)
            {
                if (objCDF.getValue("CDF_TP_CODE") == "D")
                    objElect = new WebDateBox();
                else if (objCDF.getValue("CDF_TP_CODE") == "L")
                    objElect = new WebCheckBox();
                else if (objCDF.getValue("CDF_TP_CODE") == "N")
                    objElect = new WebFloatBox();
                else
                    objElect = new WebTextBox();
                // The control name is built from the row's code: CDF_CODE "X1" gives "Txt_CDF_X1".
                objElect.Name = "Txt_CDF_" + objCDF.getValue("CDF_CODE");
                // Length, decimals, status and Index come from the row, with Index taken from
                // ORDINAL. Height is 1 here, while the fixed fields use 0.
                objElect.Length = objCDF.getInteger("CDF_LENGTH");
                objElect.Height = 1;
                objElect.Decimal_Point = objCDF.getInteger("DECIMAL_POINT");
                objElect.STATUS_CODE = objCDF.getValue("STATUS_CODE");
                // Required is the reverse of COLUMN_NULLABLE: a nullable column gives an optional
                // control.
                objElect.Compulsory = !objCDF.getBoolean("COLUMN_NULLABLE");
                // A row with a LABEL_ID gets a translated caption. Otherwise its CDF_NAME01 text
                // is shown as-is.
                if (objCDF.getValue("LABEL_ID") != "")
                    objElect.Caption = _Captions.Caption(UID_CODE, objCDF.getValue("LABEL_ID"));
                else
                    objElect.Caption = objCDF.getValue("CDF_NAME01");
                objElect.COLSPAN = 1;
                objElect.ROWSPAN = 1;
                objElect.Index = objCDF.getInteger("ORDINAL");
                objElect.NEW_LINE = true;
                objElect.NEW_CELL = true;
                objElect.LINE_REVEAL = false;

                // Each control goes both into _ZZCDFElect and onto the form.
                _ZZCDFElect.Add(objElect);
                oXForm.AddObject(objElect);
            }




            //-----Init Security Section------------------
            if (_DocsPermission.AccessRight(UID_CODE, ZZLOGON_ID, "SECURITY_CODE"))
            {
                //-----START Security AUTH Section ------------
                objZUSQLDTM_USECURITY_CODE1.NEW_LINE = true;
                // Inside the access-right branch, each caption is named, given its caption text
                // and added with AuthObject. NEW_LINE is set on every other caption, so they fall
                // into pairs.
                objZUSQLDTM_USECURITY_CODE1.Name = "Txt_ZUSQLDTM_USECURITY_CODE1";
                objZUSQLDTM_USECURITY_CODE1.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE1");
                oXForm.AuthObject(objZUSQLDTM_USECURITY_CODE1);

                objZUSQLDTM_USECURITY_CODE2.Name = "Txt_ZUSQLDTM_USECURITY_CODE2";
                objZUSQLDTM_USECURITY_CODE2.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE2");
                oXForm.AuthObject(objZUSQLDTM_USECURITY_CODE2);

                objZUSQLDTM_USECURITY_CODE3.NEW_LINE = true;
                objZUSQLDTM_USECURITY_CODE3.Name = "Txt_ZUSQLDTM_USECURITY_CODE3";
                objZUSQLDTM_USECURITY_CODE3.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE3");
                oXForm.AuthObject(objZUSQLDTM_USECURITY_CODE3);

                objZUSQLDTM_USECURITY_CODE4.Name = "Txt_ZUSQLDTM_USECURITY_CODE4";
                objZUSQLDTM_USECURITY_CODE4.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE4");
                oXForm.AuthObject(objZUSQLDTM_USECURITY_CODE4);

                objZUSQLDTM_USECURITY_CODE5.NEW_LINE = true;
                objZUSQLDTM_USECURITY_CODE5.Name = "Txt_ZUSQLDTM_USECURITY_CODE5";
                objZUSQLDTM_USECURITY_CODE5.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE5");
                oXForm.AuthObject(objZUSQLDTM_USECURITY_CODE5);

                objZUSQLDTM_USECURITY_CODE6.Name = "Txt_ZUSQLDTM_USECURITY_CODE6";
                objZUSQLDTM_USECURITY_CODE6.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE6");
                oXForm.AuthObject(objZUSQLDTM_USECURITY_CODE6);

                objZUSQLDTM_USECURITY_RIGHT.NEW_LINE = true;
                objZUSQLDTM_USECURITY_RIGHT.Name = "Txt_ZUSQLDTM_USECURITY_RIGHT";
                objZUSQLDTM_USECURITY_RIGHT.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_RIGHT");
                oXForm.AuthObject(objZUSQLDTM_USECURITY_RIGHT);

                // NEW_LINE false keeps the stage caption on the same row as USECURITY_RIGHT.
                objZUSQLDTM_USTAGE_CODE.NEW_LINE = false;
                objZUSQLDTM_USTAGE_CODE.Name = "Txt_ZUSQLDTM_USTAGE_CODE";
                objZUSQLDTM_USTAGE_CODE.Caption = _Captions.Caption(UID_CODE, "lbl_USTAGE_CODE");
                oXForm.AuthObject(objZUSQLDTM_USTAGE_CODE);

                objZUSQLDTM_UZADD_DATE.NEW_LINE = true;
                objZUSQLDTM_UZADD_DATE.Name = "Txt_ZUSQLDTM_UZADD_DATE";
                objZUSQLDTM_UZADD_DATE.Caption = _Captions.Caption(UID_CODE, "lbl_UZADD_DATE");
                oXForm.AuthObject(objZUSQLDTM_UZADD_DATE);

                objZUSQLDTM_UZADD_USER.Name = "Txt_ZUSQLDTM_UZADD_USER";
                objZUSQLDTM_UZADD_USER.Caption = _Captions.Caption(UID_CODE, "lbl_UZADD_USER");
                oXForm.AuthObject(objZUSQLDTM_UZADD_USER);

                objZUSQLDTM_UZCHG_DATE.NEW_LINE = true;
                objZUSQLDTM_UZCHG_DATE.Name = "Txt_ZUSQLDTM_UZCHG_DATE";
                objZUSQLDTM_UZCHG_DATE.Caption = _Captions.Caption(UID_CODE, "lbl_UZCHG_DATE");
                oXForm.AuthObject(objZUSQLDTM_UZCHG_DATE);

                objZUSQLDTM_UZCHG_USER.Name = "Txt_ZUSQLDTM_UZCHG_USER";
                objZUSQLDTM_UZCHG_USER.Caption = _Captions.Caption(UID_CODE, "lbl_UZCHG_USER");
                oXForm.AuthObject(objZUSQLDTM_UZCHG_USER);

                //-----END Security AUTH Section ----------

            }

            //-----START REVEAL FIELD Section ------------
            objDATA_VFS_UXDIR_CODE.Name = "Txt_DATA_VFS_UXDIR_CODE";
            // Hidden box with Index 102002, placed on the form whatever the user's rights.
            objDATA_VFS_UXDIR_CODE.Caption = _Captions.Caption(UID_CODE, "lbl_UXDIR_CODE");
            objDATA_VFS_UXDIR_CODE.NEW_CELL = true;
            objDATA_VFS_UXDIR_CODE.NEW_LINE = true;
            objDATA_VFS_UXDIR_CODE.Index = 102002;
            objDATA_VFS_UXDIR_CODE.STATUS_CODE = "HIDDEN";

            oXForm.AddObject(objDATA_VFS_UXDIR_CODE);
            //-----END REVEAL FIELD Section --------------

            //-----START XUID_CODE Section ---------------
                objZUSQLDTM_XUID_CODE.NEW_LINE = true;
                // Added outside the security branch, unlike the other AuthObject captions.
                objZUSQLDTM_XUID_CODE.Name = "Txt_ZUSQLDTM_XUID_CODE";
                objZUSQLDTM_XUID_CODE.Caption = _Captions.Caption(UID_CODE, "lbl_XUID_CODE");
                // The screen code is shown as text and is added whatever the user's rights.
                objZUSQLDTM_XUID_CODE.Text = UID_CODE;
                oXForm.AuthObject(objZUSQLDTM_XUID_CODE);
            //-----END XUID_CODE Section -----------------

            objDepend.Process();
            // Dependencies are processed and attached only now, after all controls exist, and the
            // finished form then goes to the window.
            oXForm.AddXDepend(objDepend.Depends);
            oWindow.AddWebForm(oXForm);
            //-----Init _WebCellsPanel section ----------

            _WebCellsPanel.ZZMUKI_EDITION = IXLELIN_EDITION;

            // The grid uses query QID02003B, shows 15 rows per page and starts in VIEW status.
            // These properties are set before its OnInit, and WxfLook_Up after it.
            _WebCellsPanel.Name = "Wxf";
            _WebCellsPanel.UID_CODE = UID_CODE;
            _WebCellsPanel.USQL_CODE = "QID02003B";
            _WebCellsPanel.STATUS_CODE = "VIEW";
            _WebCellsPanel.IsRender = true;
            _WebCellsPanel.DbName = this.DbName;

            _WebCellsPanel.PageSize = 15;

            _WebCellsPanel.OnInit(objHttpContext);

            _WebCellsPanel.WxfLook_Up = true;
            // With USQL_CODE set just above, this test passes and the grid is registered with the
            // window.
            if (_WebCellsPanel.USQL_CODE != "")
                oWindow.AddWxfPanel(_WebCellsPanel);

            //-----Init Window Section ------------------
            oWindow.DbName = this.DbName;
            // The window is initialised last, once its panels, lookup, form and grid are all
            // attached.
            oWindow.OnInit(objHttpContext);

            //-----END Control Init-------------------------
        }

        /// <summary>
        /// Builds the toolbars, syncs view codes, filters and processes the grid, then writes the
        /// page. It relies on Trans, the panels and the controls set up by OnInit.
        /// </summary>
        public void Render(HtmlTextWriter objTextWriter)
        {
            //-----START Control Render---------------------
            objWebPanels.setValue(UID_CODE, "view_status", _WebCellsPanel.VIEW_STATUS);
            // Copies the grid's view status and the stage code into this screen's panel entries
            // before the toolbars are built.
            objWebPanels[UID_CODE, "stage"] = ZZVIEW_STAGEU_CODE;

            // The update toolbar depends on the entity's data status. Its buttons become
            // objWebBTNS, which the window receives below.
            dbToolbar objToolbar = new dbToolbar();
            objToolbar.BTNS_CODE = "UPDATE;";
            objToolbar.UID_CODE = UID_CODE;
            objToolbar.Trans = Trans;
            objToolbar.DATA_STATUS_CODE = _UID02003BEntity.DATA_STATUS_CODE;

            objToolbar.Process();
            objWebBTNS = objToolbar.XWebBTNS;

            //.............FUNCTION Toolbar1.....................
            ZZBTNS objZZBTNS = new ZZBTNS();
            // The function and print button sets are processed with the same data status. The
            // print set also gets the view stage code.
            objZZBTNS.BTNS_CODE = "UID02003B_FUNS;Basic_VFS";
            objZZBTNS.UID_CODE = UID_CODE;
            objZZBTNS.BTN_CLASS_CODE = "FUNS";
            objZZBTNS.Trans = Trans;
            objZZBTNS.DATA_STATUS_CODE = _UID02003BEntity.DATA_STATUS_CODE;

            objZZBTNS.Process();
            //.............PRINT Toolbar.......................

            ZZBTNS objPZZBTNS = new ZZBTNS();
            objPZZBTNS.BTNS_CODE = "ADVANCE;UID02003B";
            objPZZBTNS.UID_CODE = UID_CODE;
            objPZZBTNS.BTN_CLASS_CODE = "PRINT";
            objPZZBTNS.VIEW_STAGEU_CODE = ZZVIEW_STAGEU_CODE;
            objPZZBTNS.Trans = Trans;
            objPZZBTNS.DATA_STATUS_CODE = _UID02003BEntity.DATA_STATUS_CODE;

            objPZZBTNS.Process();


            // Only the update toolbar's buttons are handed to the window here.
            oWindow.AddToolBar(objWebBTNS);

            // The stage caption shows the current view stage code.
            objZUSQLDTM_USTAGE_CODE.Text = ZZVIEW_STAGEU_CODE;

            // The view codes are written back into the status data, which becomes the window's
            // WindowsStatus before rendering.
            _STATUS_DATA["ZZVIEW_STATUS_CODE"] = ZZVIEW_STATUS_CODE;
            _STATUS_DATA["ZZVIEW_STAGEU_CODE"] = ZZVIEW_STAGEU_CODE;

            oWindow.VIEW_STATUS_CODE = ZZVIEW_STATUS_CODE;
            oWindow.VIEW_STAGEU_CODE = ZZVIEW_STAGEU_CODE;

            //-----_WebCellsPanel Section --------------
            _WebCellsPanel.Trans = Trans;
            // The grid gets the view codes, the event arguments, and the entity's PK_DATA as its
            // pointer value.
            _WebCellsPanel.VIEW_STATUS_CODE = ZZVIEW_STATUS_CODE;
            _WebCellsPanel.VIEW_STAGEU_CODE = ZZVIEW_STAGEU_CODE;
            _WebCellsPanel.ZZEventArgs = this.ZZEventArgs;
            _WebCellsPanel.Pointer_Value = _UID02003BEntity.PK_DATA;

            //----Contrain Section-----------
            if (_WebCellsPanel.USQL_CODE != "")
            {
                // The grid is limited to rows whose USQL_CODE equals the XUSQL_CODE entry held for
                // screen UID02003A in the panels.
                _WebCellsPanel.AddSimpleWhereClause("ZUSQLDTM", "USQL_CODE", objWebPanels["UID02003A", "XUSQL_CODE"]);

                // A quick-search filter is added only when both a column choice and search text
                // are present. If either is empty, only the USQL_CODE limit applies.
                if ((_WebOption.Text != "") && (_WebLookup.Text != ""))
                {
                    // Every name is prefixed with ";", so the list reads
                    // ";ZUSQLDTM.USQL_CODE;ZUSQLDTM.DTL_NDX;…;ZUSQLDTM.STATUS_CODE" with a leading
                    // separator.
                    string fieldLOK = "";

                    fieldLOK += ";ZUSQLDTM.USQL_CODE";
                    fieldLOK += ";ZUSQLDTM.DTL_NDX";
                    fieldLOK += ";ZUSQLDTM.LOGON_ID";
                    fieldLOK += ";ZUSQLDTM.TABLE_NAME";
                    fieldLOK += ";ZUSQLDTM.COLUMN_NAME";
                    fieldLOK += ";ZUSQLDTM.ALIAS_NAME";
                    fieldLOK += ";ZUSQLDTM.LABEL_ID";
                    fieldLOK += ";ZUSQLDTM.STATUS_CODE";

                    // Traces the chosen option text on every filtered render.
                    ZZTrace.Error(ZFILE_NAME, "lookup_xxxxxx" + _WebOption.Text);
                    // An option text that already holds ";" is treated as a column list. Only the
                    // exact any-column choice gets the built-in eight-column list. Any other value
                    // is one column: for example, option ZUSQLDTM.LOGON_ID with text "abc" calls
                    // AddXWhereClause("", "ZUSQLDTM.LOGON_ID", "abc").
                    if (_WebOption.Text.IndexOf(";") >= 0)
                        _WebCellsPanel.AddXWhereClause("ZZLOOKUP_ANY_COLUMN", _WebOption.Text, _WebLookup.Text);
                    else
                        if (_WebOption.Text == "ZZLOOKUP_ANY_COLUMN")
                    {
                            _WebCellsPanel.AddXWhereClause("ZZLOOKUP_ANY_COLUMN", fieldLOK, _WebLookup.Text);
                    }
                    else
                        _WebCellsPanel.AddXWhereClause("", _WebOption.Text, _WebLookup.Text);
                }
            }
            // Runs after all filters are added, so they apply to the rows it fetches.
            _WebCellsPanel.Process();

            //-----Render Window-----------------------
            oWindow.WindowsStatus = _STATUS_DATA;
            // The window gets the status data, screen code, Trans and exception list just before
            // it renders. Its Template is set to an empty string.
            oWindow.UID_CODE = UID_CODE;
            oWindow.Template = "";
            oWindow.Trans = Trans;

            oWindow.Exceptions = Exceptions;
            oWindow.Render(objTextWriter);
            //-----END Control Render-----------------------
        }

        //-----START ZZControl Inplement Section ----------
        public UID02003BE Entity
        {
            // Replacing the entity redirects setValue, getValue and Render's data status and
            // pointer to the new instance.
            get { return _UID02003BEntity; }
            set { _UID02003BEntity = value; }
        }
        //-----END ZZControl Inplement Section ------------

        public string ZZLookup
        {
            // Passes straight through to the lookup text that Render uses as the search value.
            get { return _WebLookup.Text; }
            set { _WebLookup.Text = value; }
        }

        /// <summary>
        /// Passes straight through to the chooser text that Render uses to pick the filter column
        /// or columns.
        /// </summary>
        public string ZZWebOption
        {
            get { return _WebOption.Text; }
            set { _WebOption.Text = value; }
        }

        /// <summary>
        /// Assigning before OnInit has no lasting effect, because OnInit replaces the panels with
        /// dbTab's.
        /// </summary>
        public WebPanels ZZPanels
        {
            get { return objWebPanels; }
            set { objWebPanels = value; }
        }

        /// <summary>
        /// OnInit overwrites this with ZZGeneral.DbName() before using it for Trans, the captions,
        /// the lookup, the form, the grid and the window.
        /// </summary>
        public string DbName
        {
            get { return _DbName; }
            set { _DbName = value; }
        }

        /// <summary>
        /// OnInit fills this from the status data. It selects the live-block entry for the logon id
        /// and language.
        /// </summary>
        public string ZZLiveBlock
        {
            get { return _ZZLiveBlock; }
            set { _ZZLiveBlock = value; }
        }

        /// <summary>
        /// OnInit fills this from the live block. Only the settings reader and the security check
        /// use it.
        /// </summary>
        public string ZZLOGON_ID
        {
            get { return _ZZLOGON_ID; }
            set { _ZZLOGON_ID = value; }
        }

        /// <summary>
        /// OnInit fills this and the event and view codes below from the status data. Render writes
        /// the two view codes back.
        /// </summary>
        public string ZZEventOpts
        {
            get { return _ZZEventOpts; }
            set { _ZZEventOpts = value; }
        }
        public string ZZVIEW_STATUS_CODE
        {
            get { return _ZZVIEW_STATUS_CODE; }
            set { _ZZVIEW_STATUS_CODE = value; }
        }
        public string ZZVIEW_STAGEU_CODE
        {
            get { return _ZZVIEW_STAGEU_CODE; }
            set { _ZZVIEW_STAGEU_CODE = value; }
        }
        public string ZZEventStatus
        {
            get { return _ZZEventStatus; }
            set { _ZZEventStatus = value; }
        }
        public string ZZEventStage
        {
            get { return _ZZEventStage; }
            set { _ZZEventStage = value; }
        }
        public string ZZEventArgs
        {
            get { return _ZZEventArgs; }
            set { _ZZEventArgs = value; }
        }


        /// <summary>
        /// OnInit keeps a status-data value when present. Otherwise it uses the live block's value,
        /// which is then passed to the window.
        /// </summary>
        public string LOGON_LANG
        {
            get { return _LOGON_LANG; }
            set { _LOGON_LANG = value; }
        }

        /// <summary>
        /// Only stored and returned here.
        /// </summary>
        public string ATVT_CODE
        {
            get { return _ATVT_CODE; }
            set { _ATVT_CODE = value; }
        }
        /// <summary>
        /// Defaults to "NONE". The toolbars read the entity's own DATA_STATUS_CODE, not this value.
        /// </summary>
        public string DATA_STATUS_CODE
        {
            get { return _DATA_STATUS_CODE; }
            set { _DATA_STATUS_CODE = value; }
        }



    }
}
