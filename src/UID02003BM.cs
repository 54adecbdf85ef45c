/*
 * Business logic for the UID02003B screen, which reads and maintains ZUSQLDTM rows keyed by
 * USQL_CODE, DTL_NDX and LOGON_ID. Initialize must run first: it copies ZZLiveBlock, Trans and
 * ZZLOGON_ID into the helper objects that every other method relies on. Each public operation
 * first checks the screen right through _DocsPermission, then narrows its database conditions
 * through _DataPermission. AddNew and Update run Verify before writing anything. Errors are
 * collected in the entity's Exceptions list rather than thrown, so callers must check its count.
 * The objRetrieveEntity, objCondition and objEntityContainer fields are shared scratch space that
 * each method overwrites.
 */
namespace Ixlelin.UserPanel
{
	using System;
	using System.Collections.Generic;

	using Dot.StreamObject;
	using Ixlelin.Framework;
	using Ixlelin.Framework.Business;
	using Ixlelin.Framework.Metadata;
	using Ixlelin.Framework.Util;
	using Ixlelin.Entity;


/**
*	<p>名稱：UID02003BM 自訂查詢</p>
*/
public class UID02003BM : BLogic
{
	/// <summary>
	/// Tag passed to ZZTrace.Debug so that trace lines from this class can be told apart.
	/// </summary>
	private const string ZFILE_NAME = "UID02003BM";

	/// <summary>
	/// Working fields that Verify, Retrieves, AddNew, Update and Delete rebuild before each use, so
	/// no value in them carries meaning from one call to the next.
	/// </summary>
	private CriteriaRetrieve	objRetrieveEntity;
	private List<EntityObject> 	objEntityContainer;
	private Condition 			objCondition;

	/// <summary>
	/// Source of field defaults for Default; the constructor ties it to the screen code.
	/// </summary>
	private ZZDefault ZZDefault = new ZZDefault();
	
	/// <summary>
	/// Its TABLE_NAME is reassigned before each AccessCondition, UpdateCondition or DataAccessRight
	/// call, because those calls act on whichever table is set at that moment.
	/// </summary>
	private ZZDataPermission _DataPermission = new ZZDataPermission();	//資料庫建檔權限檢查								
	private ZZDocsPermission _DocsPermission = new ZZDocsPermission();	//指定畫面之存取、新增、修改、刪除權限檢查		
	private ZZSetting        _Setting = new ZZSetting();				//使用者個人參數設定								
	private XConvert         _Convert = new XConvert();					//轉換資料													
	
	public UID02003BM()
	{
		// The same screen code, without the trailing M, is passed to AccessRight and to
		// ZZSQLStatement in the methods below.
		ZZDefault.UID_CODE = "UID02003B";
	}
	
	/// <summary>
	/// Must be called after the inherited ZZLiveBlock, Trans and ZZLOGON_ID are set, since it only
	/// copies their current values into the helpers.
	/// </summary>
	public void Initialize()
	{
		ZZDefault.ZZLiveBlock	= ZZLiveBlock;
		ZZDefault.Trans			= Trans;
		ZZDefault.ZZLOGON_ID		= ZZLOGON_ID;

		_Convert.ZZLiveBlock	= ZZLiveBlock;
		_Convert.Trans			= Trans;
		
		_DataPermission.ZZLiveBlock = ZZLiveBlock;
		_DataPermission.Trans 		= Trans;
		_DataPermission.TABLE_NAME    	= "ZUSQLDTM";
		_DataPermission.ZZLOGON_ID		= ZZLOGON_ID;
		// Loads data-access rights while TABLE_NAME is ZUSQLDTM; AddNew repeats this call because
		// Verify switches TABLE_NAME to other tables.
		_DataPermission.DataAccessRight();
					
		_DocsPermission.ZZLiveBlock	= ZZLiveBlock;
		_DocsPermission.Trans		= Trans;
		
		_Setting.ZZLOGON_ID  = ZZLOGON_ID;
		_Setting.Trans       = Trans;
	}
	
	/// <summary>
	/// Trims the key strings in place and checks required fields; every problem is added to
	/// Exceptions instead of stopping at the first one. Trim is called directly on the three keys,
	/// so those values must not be null. DTL_NDX is trimmed here but not required.
	/// </summary>
	public UID02003BE Verify(UID02003BE _Entity)
	{
		//Primary Key，Trim字串
		_Entity.USQL_CODE = _Entity.USQL_CODE.Trim();
		_Entity.DTL_NDX = _Entity.DTL_NDX.Trim();
		_Entity.LOGON_ID = _Entity.LOGON_ID.Trim();
		
		if (Util.IsNullOrEmpty(_Entity.USQL_CODE))
		{
			_Entity.Exceptions.Add(new LogisticException("USQL_CODE", "DataMiss"));
		}

		if (Util.IsNullOrEmpty(_Entity.LOGON_ID))
		{
			_Entity.Exceptions.Add(new LogisticException("LOGON_ID", "DataMiss"));
		}
      			
		if (Util.IsNullOrEmpty(_Entity.ACTIVE_BIT))
		{
			_Entity.Exceptions.Add(new LogisticException("ACTIVE_BIT", "DataMiss"));
		}

		if (Util.IsNullOrEmpty(_Entity.TABLE_NAME))
		{
			_Entity.Exceptions.Add(new LogisticException("TABLE_NAME", "DataMiss"));
		}

		if (Util.IsNullOrEmpty(_Entity.COLUMN_NAME))
		{
			_Entity.Exceptions.Add(new LogisticException("COLUMN_NAME", "DataMiss"));
		}

		if (Util.IsNullOrEmpty(_Entity.LABEL_ID))
		{
			_Entity.Exceptions.Add(new LogisticException("LABEL_ID", "DataMiss"));
		}

		// TABLE_NAME must match a ZUDATCDM row that the user may see; Top 1 is enough because only
		// existence is tested.
		if (!Util.IsNullOrEmpty(_Entity.TABLE_NAME))
		{
			objRetrieveEntity = new CriteriaRetrieve(typeof(ZUDATCDMEntity));
			objRetrieveEntity.Top = 1;
			objCondition = objRetrieveEntity.NewCondition();
			objCondition.Equals("TABLE_NAME", _Entity.TABLE_NAME);
			// Switches the permission table so that ZUDATCDM's access rule, not ZUSQLDTM's, is
			// added to this lookup.
			_DataPermission.TABLE_NAME    	= "ZUDATCDM";
            _DataPermission.AccessCondition(objCondition);

			objEntityContainer = Trans.RetrieveEntitys(objRetrieveEntity);
			
			if (objEntityContainer.Count == 0)
			{
				_Entity.Exceptions.Add(new LogisticException("TABLE_NAME", "DataNotFd", _Entity.TABLE_NAME));
			}
			else
			{
				ZUDATCDMEntity e = (ZUDATCDMEntity)objEntityContainer[0];
			
				// A returned row that is not Verified is treated the same as no row and reported
				// as DataNotFd.
				if (e.Verified)
				{
					//資料驗證
				}
				else
				{
					_Entity.Exceptions.Add(new LogisticException("TABLE_NAME", "DataNotFd", _Entity.TABLE_NAME));
				}
			}
		}

		// LABEL_ID must name a ZULABELM row visible under ZULABELM's access rule; otherwise a
		// DataNotFd carrying the given value is added.
		if (!Util.IsNullOrEmpty(_Entity.LABEL_ID))
		{
			objRetrieveEntity = new CriteriaRetrieve(typeof(ZULABELMEntity));
			objRetrieveEntity.Top = 1;
			objCondition = objRetrieveEntity.NewCondition();
			objCondition.Equals("LABEL_ID", _Entity.LABEL_ID);
			_DataPermission.TABLE_NAME    	= "ZULABELM";
            _DataPermission.AccessCondition(objCondition);

			objEntityContainer = Trans.RetrieveEntitys(objRetrieveEntity);
			
			if (objEntityContainer.Count == 0)
			{
				_Entity.Exceptions.Add(new LogisticException("LABEL_ID", "DataNotFd", _Entity.LABEL_ID));
			}
			else
			{
				ZULABELMEntity e = (ZULABELMEntity)objEntityContainer[0];
			
				if (e.Verified)
				{
					// Avoid Capital and Small Letters
					_Entity.LABEL_ID = e.LABEL_ID;
				}
				else
				{
					_Entity.Exceptions.Add(new LogisticException("LABEL_ID", "DataNotFd", _Entity.LABEL_ID));		
				}
			}
		}		
	

		
		return _Entity;
	}

	/// <summary>
	/// Verifies each entity in order and returns a new list; the entities themselves are changed in
	/// place, because the single Verify returns its argument.
	/// </summary>
	public List<UID02003BE> Verify(List<UID02003BE> _Entitys)
	{
		List<UID02003BE> cContainer = new List<UID02003BE>();
		
		foreach (UID02003BE objEntity in _Entitys)
		{
			cContainer.Add(Verify(objEntity));
		}
		
		return cContainer;
	}
	
	/// <summary>
	/// Passes each field's current value to getDefault together with its name and stores the
	/// result; USQL_CODE is not among the defaulted fields.
	/// </summary>
	public UID02003BE Default(UID02003BE _Entity)
	{
		_Entity.DTL_NDX = ZZDefault.getDefault("DTL_NDX", _Entity.DTL_NDX);
		_Entity.LOGON_ID = ZZDefault.getDefault("LOGON_ID", _Entity.LOGON_ID);
		_Entity.ACTIVE_BIT = ZZDefault.getDefault("ACTIVE_BIT", _Entity.ACTIVE_BIT);
		_Entity.TABLE_NAME = ZZDefault.getDefault("TABLE_NAME", _Entity.TABLE_NAME);
		_Entity.TABLE_NAME01 = ZZDefault.getDefault("TABLE_NAME01", _Entity.TABLE_NAME01);
		_Entity.COLUMN_NAME = ZZDefault.getDefault("COLUMN_NAME", _Entity.COLUMN_NAME);
		_Entity.ALIAS_NAME = ZZDefault.getDefault("ALIAS_NAME", _Entity.ALIAS_NAME);
		_Entity.LABEL_ID = ZZDefault.getDefault("LABEL_ID", _Entity.LABEL_ID);
		_Entity.LANG_NAME = ZZDefault.getDefault("LANG_NAME", _Entity.LANG_NAME);
		_Entity.STATUS_CODE = ZZDefault.getDefault("STATUS_CODE", _Entity.STATUS_CODE);

		return _Entity;
	}
	
	/// <summary>
	/// Applies Default to each entity in order and returns the results in a new list.
	/// </summary>
	public List<UID02003BE> Default(List<UID02003BE> _Entitys)
	{
		List<UID02003BE> cContainer = new List<UID02003BE>();
		
		foreach (UID02003BE objEntity in _Entitys)
		{
			cContainer.Add(Default(objEntity));
		}
	
		return cContainer;
	}
	
	/// <summary>
	/// Runs the stored query QID02003B with up to three extra filters and packs every returned row
	/// into a Wxf grid, which is placed on _Entity.Wxf. Without the ACCESS right it returns at once
	/// with NotAccessRight.
	/// </summary>
	public UID02003BE Search(XEventArgs objEventArgs, UID02003BE _Entity)
	{
		//檢查是否有查詢的權限
		if (!_DocsPermission.AccessRight("UID02003B", ZZLOGON_ID, "ACCESS"))
		{
			_Entity.Exceptions.Add(new LogisticException("UID02003B", "NotAccessRight"));
			return _Entity;
		}
		
		//使用SQL指令查詢
		ZZSQLStatement Stmt = new ZZSQLStatement();
		Stmt.Trans 			= Trans;
		Stmt.UID_CODE 		= "UID02003B";
		Stmt.ZZLiveBlock 	= ZZLiveBlock;
		// Restrict is set one above the Top passed by the caller, while QueryRows below gets Top
		// itself; for example, Top 50 gives Restrict 51 and Top 50.
		Stmt.Restrict       = (objEventArgs.Top + 1);
		Stmt.Process("QID02003B");
		
		//取得第二個 object ZZQLite 用 Sql_param 讀取資料
		ZZQLite objZZQLite = Stmt.oZZQLite;

		// The filter pairs come from the keys T1/V1, T2/V2 and T3/V3 of the event data; Make must
		// run after all three so that SQLStatement includes them.
		objZZQLite.AddXWhereClause("", objEventArgs.Data["T1"], objEventArgs.Data["V1"]);
		objZZQLite.AddXWhereClause("", objEventArgs.Data["T2"], objEventArgs.Data["V2"]);
		objZZQLite.AddXWhereClause("", objEventArgs.Data["T3"], objEventArgs.Data["V3"]);
		objZZQLite.Make();
		
		QueryRows objQueryRows = new QueryRows(Trans);
		objQueryRows.CommandText = objZZQLite.SQLStatement;
		objQueryRows.Top = objEventArgs.Top;
		objQueryRows.Open();
		
		Wxf objWxf = new Wxf();
        // The columns are declared between XDeclareStart and XDeclareFinal, in AttributeMappings
        // order, before any row is added.
        objWxf.XDeclareStart();		
		
		foreach (AttributeMapping objAttributeMapping in objZZQLite.AttributeMappings)
		{
			objWxf.XDeclare(objAttributeMapping);
		}

		objWxf.XDeclareFinal();
		
		ZZCOLUMN objZZCOLUMN = new ZZCOLUMN();
		objZZCOLUMN.Trans = Trans;		
		
		while (!objQueryRows.EOF)
		{
			string PK_DATA = "";
			
			// Each row is built between AddNew and Update; PK_DATA is reset for every row so that
			// keys do not carry over.
			objWxf.AddNew();
			
			Int32 i = 0;
		
			foreach (AttributeMapping objAttributeMapping in objZZQLite.AttributeMappings)
			{
				// Values are read by position, so the columns in SQLStatement must come in the
				// same order as AttributeMappings; i advances once per mapping.
				Object oColumnValue = objQueryRows[i];
				
				objWxf[objAttributeMapping.Name] = oColumnValue;				
				
				// Looks up the column's metadata on each row to learn whether it belongs to the
				// primary key.
				objZZCOLUMN.getDefault(objAttributeMapping.TableName, objAttributeMapping.ColumnName);
				
				if (objZZCOLUMN.PK_COLUMN_BIT)
				{
					if (PK_DATA != "")
					{
						PK_DATA += "|";
					}

					// Each key column becomes Base64 of "Column=value", joined with "|". For
					// example, key columns USQL_CODE=Q1 and DTL_NDX=2 give
					// Base64("USQL_CODE=Q1")|Base64("DTL_NDX=2").
					PK_DATA += ZZGeneral.Base64Encoder(objAttributeMapping.ColumnName + "=" + oColumnValue);
				}

				i++;
			}
			
			objWxf.PK_DATA = PK_DATA;
			
			objWxf.Update();
			
			objQueryRows.MoveNext();
		}
		
		objQueryRows.Close();
		
		//Package to Entity!
		_Entity.Wxf = objWxf;

		return _Entity;
	}

	/// <summary>
	/// Loads one ZUSQLDTM row into _Entity. The UDEF_CODE value chooses the filter and sort order,
	/// and the first row returned is used. An empty result is reported differently for each mode.
	/// </summary>
	public UID02003BE Retrieves(XEventArgs objEventArgs, UID02003BE _Entity)
	{

		//檢查是否有查詢的權限
		if (!_DocsPermission.AccessRight("UID02003B", ZZLOGON_ID, "ACCESS"))
		{
			_Entity.Exceptions.Add(new LogisticException("UID02003B", "NotAccessRight"));
			return _Entity;
		}
		
		List<UID02003BE> Containers = new List<UID02003BE>();
		
		CriteriaRetrieve objCriteriaRetrieve = new CriteriaRetrieve(typeof(ZUSQLDTMEntity));

		objCriteriaRetrieve.Top = objEventArgs.Top;
		objCondition = objCriteriaRetrieve.NewCondition();		

		//是否顯示降冪,或升冪資料
		Boolean bZZOrderByAsc = _Setting.getBoolean("ZZOrderByAsc", "YES");					   

		switch (objEventArgs.UDEF_CODE)
		{
			//資料瀏覽: USQL_CODE is held to the parent query after this switch, so the lines are browsed by DTL_NDX
			case "FIRST":		//第一筆
				objCriteriaRetrieve.OrderBy("DTL_NDX", bZZOrderByAsc);
				break;
			case "LAST":	//最後一筆
				// LAST sorts in the reverse direction, so the last row by DTL_NDX comes back
				// first.
				objCriteriaRetrieve.OrderBy("DTL_NDX", !bZZOrderByAsc);
				break;
			case "NEXT":	//下一筆
				// With an empty P_DATA, NEXT steps by DTL_NDX; otherwise it compares USQL_CODE
				// with P_DATA in the current direction.
				if (_Entity.P_DATA == "")
				{
					if (bZZOrderByAsc)
					{
						objCondition.GreaterThan("DTL_NDX", _Entity.DTL_NDX);
					}
					else
					{
						objCondition.LessThan("DTL_NDX", _Entity.DTL_NDX);
					}
				}
				else
				{
					if (bZZOrderByAsc)
					{
						objCondition.GreaterThan("USQL_CODE", _Entity.P_DATA);
					}
					else
					{
						objCondition.LessThan("USQL_CODE", _Entity.P_DATA);
					}
				}
				
				objCriteriaRetrieve.OrderBy("DTL_NDX", bZZOrderByAsc);
				break;
			case "PREV":	//上一筆
				// PREV uses the opposite comparison and the reversed order, so the nearest earlier
				// row comes first. For example, in ascending mode with DTL_NDX 3, the rows below 3
				// are sorted descending and the row just below 3 is used.
				if (bZZOrderByAsc)
				{
					objCondition.LessThan("DTL_NDX", _Entity.DTL_NDX);
				}
				else
				{
					objCondition.GreaterThan("DTL_NDX", _Entity.DTL_NDX);
				}
								
				objCriteriaRetrieve.OrderBy("DTL_NDX", !bZZOrderByAsc);
				break;
			case "CANCEL":	//資料取消
				// CANCEL adds no filter here; only the USQL_CODE pin and the access rule applied
				// after the switch narrow it.
				objCriteriaRetrieve.OrderBy("USQL_CODE", bZZOrderByAsc);
				break;
			case "LOOKUP":	//顯示開窗資料

				ZZTrace.Debug(ZFILE_NAME, "...LOOKUP_COLUMN_NAME...[" + objEventArgs.Data["LOOKUP_COLUMN_NAME"]);
				ZZTrace.Debug(ZFILE_NAME, "...LOOKUP_DATA...[" + objEventArgs.Data["LOOKUP_DATA"]);

				string SInputSearchColumn = objEventArgs.Data["LOOKUP_COLUMN_NAME"];
				string SInputSearchValue = objEventArgs.Data["LOOKUP_DATA"];
				// A semicolon is appended before splitting; for example, "A;B" becomes "A;B;" and
				// splits into A, B and an empty string, each of which is passed to Expression with
				// the same lookup value.
				SInputSearchColumn += ";";
				string[] SInputSearchColumns = SInputSearchColumn.Split(';');
				for (int i = 0; i < SInputSearchColumns.Length; i++)
				{
					string SColumn = SInputSearchColumns[i];
					// When the event data holds more than one entry, each column's expression goes
					// into its own nested condition; otherwise it is added directly to the main
					// condition.
					if (objEventArgs.Data.Count > 1)
					{
						Condition objConditionLookup = objCondition.NewCondition();
						objConditionLookup.Expression(SColumn, SInputSearchValue);
					}
					else
					{
						objCondition.Expression(SColumn, SInputSearchValue);
					}
				}
				objCriteriaRetrieve.OrderBy("USQL_CODE", bZZOrderByAsc);
				break;
			case "ACTIVETAB":	
				
				// Empty key fields are left out, so ACTIVETAB and the default mode filter only on
				// the keys given.
				if (_Entity.DTL_NDX != "")
				{
					objCondition.Equals("DTL_NDX", _Entity.DTL_NDX);
				}
				
				if (_Entity.LOGON_ID != "")
				{
					objCondition.Equals("LOGON_ID", _Entity.LOGON_ID);
				}

				objCriteriaRetrieve.OrderBy("USQL_CODE", bZZOrderByAsc);

                break;
            default:

				if (_Entity.USQL_CODE != "")
				{
					objCondition.Equals("USQL_CODE", _Entity.USQL_CODE);
				}
				
				if (_Entity.DTL_NDX != "")
				{
					objCondition.Equals("DTL_NDX", _Entity.DTL_NDX);
				}
				
				if (_Entity.LOGON_ID != "")
				{
					objCondition.Equals("LOGON_ID", _Entity.LOGON_ID);
				}

				objCriteriaRetrieve.OrderBy("USQL_CODE", bZZOrderByAsc);
                break;
		}

		// The access rule is added after the mode filters, and a non-empty USQL_CODE then pins
		// every mode to that parent query.
		_DataPermission.AccessCondition(objCondition);
		if (!Util.IsNullOrEmpty(_Entity.USQL_CODE))
		{
			objCondition.Equals("USQL_CODE", _Entity.USQL_CODE);
		}		

		List<ZUSQLDTMEntity> ors = Trans.RetrieveEntitys<ZUSQLDTMEntity>(objCriteriaRetrieve);

		ZZTrace.Debug(ZFILE_NAME, "...123456...[" + ors.Count);

		// For an empty result, NEXT gives DataEOF, PREV gives DataBOF, and FIRST or LAST gives
		// DataBlank. LOOKUP and ACTIVETAB return the entity unchanged, CANCEL only marks it
		// Verified, and any other mode returns it without an exception.
		if (ors.Count == 0 && objEventArgs.UDEF_CODE == "NEXT")
		{
			_Entity.Exceptions.Add(new LogisticException("USQL_CODE", "DataEOF", "DataEOF"));
			return _Entity;
		}
		else
		if (ors.Count == 0 && objEventArgs.UDEF_CODE == "PREV")
		{
			_Entity.Exceptions.Add(new LogisticException("USQL_CODE", "DataBOF", "DataBOF"));
			return _Entity;
		}
		else
		if (ors.Count == 0 && (objEventArgs.UDEF_CODE == "FIRST" || objEventArgs.UDEF_CODE == "LAST"))
		{
			_Entity.Exceptions.Add(new LogisticException("USQL_CODE", "DataBlank", "DataBlank"));
			return _Entity;
		}
		else
		if (ors.Count == 0 && objEventArgs.UDEF_CODE == "LOOKUP")
		{
			return _Entity;
		}
		else
		if (ors.Count == 0 && objEventArgs.UDEF_CODE == "ACTIVETAB")
		{
			return _Entity;
		}
		else
		if (ors.Count == 0)
		{
			if (objEventArgs.UDEF_CODE == "CANCEL")
			{
				_Entity.DATA_STATUS_CODE = "Verified";
			}
		}
		else
		{
			ZUSQLDTMEntity or = ors[0];
				
			// Assigning through the class name turns this trace flag on for all later ZZTrace
			// output, not just for this call.
			ZZTrace.IXLELIN_DEBUG_LOG = true;

			_Entity.USQL_CODE = or.USQL_CODE;
			_Entity.DTL_NDX = or.DTL_NDX;
			_Entity.LOGON_ID = or.LOGON_ID;
			_Entity.ACTIVE_BIT = or.ACTIVE_BIT;
			_Entity.TABLE_NAME = or.TABLE_NAME;
			_Entity.COLUMN_NAME = or.COLUMN_NAME;
			_Entity.ALIAS_NAME = or.ALIAS_NAME;
			_Entity.LABEL_ID = or.LABEL_ID;
			_Entity.STATUS_CODE = or.STATUS_CODE;
			// Audit timestamps are converted to display strings; the audit users and the six
			// security codes are copied as they are.
			_Entity.UZADD_DATE = _Convert.ToDateTimeString(or.ZADD_DATE);
			_Entity.UZADD_USER = or.ZADD_USER;
			_Entity.UZCHG_DATE = _Convert.ToDateTimeString(or.ZCHG_DATE);
			_Entity.UZCHG_USER = or.ZCHG_USER;
			_Entity.USECURITY_CODE1 = or.ZSECURITY_CODE1;
			_Entity.USECURITY_CODE2 = or.ZSECURITY_CODE2;
			_Entity.USECURITY_CODE3 = or.ZSECURITY_CODE3;
			_Entity.USECURITY_CODE4 = or.ZSECURITY_CODE4;
			_Entity.USECURITY_CODE5 = or.ZSECURITY_CODE5;
			_Entity.USECURITY_CODE6 = or.ZSECURITY_CODE6;
			
			ZZTrace.Debug(ZFILE_NAME, "_Entity.LABEL_ID=" + _Entity.LABEL_ID);
			// Adds the label's stored spelling and LANG_NAME; unlike Verify, a missing or
			// unverified label is ignored here.
			if (!Util.IsNullOrEmpty(_Entity.LABEL_ID))
			{
				objRetrieveEntity = new CriteriaRetrieve(typeof(ZULABELMEntity));
				objRetrieveEntity.Top = 1;
				objCondition = objRetrieveEntity.NewCondition();
				objCondition.Equals("LABEL_ID", _Entity.LABEL_ID);
				_DataPermission.TABLE_NAME    	= "ZULABELM";
				_DataPermission.AccessCondition(objCondition);
	
				objEntityContainer = Trans.RetrieveEntitys(objRetrieveEntity);
				
				ZZTrace.Debug(ZFILE_NAME, "ZULABELM"+objEntityContainer.Count);
				
				if (objEntityContainer.Count > 0)
				{
					ZULABELMEntity e = (ZULABELMEntity)objEntityContainer[0];
				
					if (e.Verified)
					{
						_Entity.LABEL_ID = e.LABEL_ID;
						_Entity.LANG_NAME = e.LANG_NAME;
					}
				}
				
				
			}
			
			
			
			
			
			_Entity.DATA_STATUS_CODE = "Verified";
		}
		
		return _Entity;
	}

	/// <summary>
	/// Inserts a new ZUSQLDTM row after the ADDNEW right check and Verify, refusing keys that
	/// already exist. The entity's audit and security fields are filled from the new row.
	/// </summary>
	public UID02003BE AddNew(UID02003BE _Entity)
	{
		if (!_DocsPermission.AccessRight("UID02003B", ZZLOGON_ID, "ADDNEW"))
		{
			_Entity.Exceptions.Add(new LogisticException("UID02003B", "NotAddnewRight"));
			return _Entity;
		}		
		
		// ATVT_CODE is set before Verify, so it stays set even when validation fails.
		_Entity.ATVT_CODE = "ADDNEW";

		//資料檢查
		_Entity = Verify(_Entity);

		//如果有錯誤，即結束
		if (_Entity.Exceptions.Count > 0)
			return _Entity;
		
		//建立一個 entity object
		ZUSQLDTMEntity ne = new ZUSQLDTMEntity();

		//只要有Primary Key相關欄位就須先設定（如下例）
		ne.USQL_CODE = _Entity.USQL_CODE;
		ne.DTL_NDX = _Entity.DTL_NDX;
		// The three key fields are set before RetrieveEntity so that the lookup is by primary key;
		// a Verified result means the row exists, which gives DataExist.
		ne.LOGON_ID = _Entity.LOGON_ID;
		
		//檢查是否有現有資料存在，（如第一次使用，則為空資料）					
		Trans.RetrieveEntity(ne);

		//相關檢查
		//假如 Verified 不是 false，代表資料是存在的
		//反之則代表不存在，接下來才能進行資料庫輸入動作
		if (ne.Verified)
		{
			_Entity.Exceptions.Add(new LogisticException("USQL_CODE", "DataExist", _Entity.USQL_CODE));
			return _Entity;
		}
	
		//設定欄位
		//使用者
		ne.ZADD_DATE = DateTime.Now;
		ne.ZADD_USER = ZZLOGON_ID;
        _DataPermission.TABLE_NAME    	= "ZUSQLDTM";
        // TABLE_NAME is reset to ZUSQLDTM before reading ACCESS_AUTH, because Verify may have left
        // it on ZUDATCDM or ZULABELM; the new row is stamped with the caller's security codes and
        // right.
        _DataPermission.DataAccessRight();

		ne.ZSECURITY_CODE1 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE1");
		ne.ZSECURITY_CODE2 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE2");
		ne.ZSECURITY_CODE3 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE3");
		ne.ZSECURITY_CODE4 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE4");
		ne.ZSECURITY_CODE5 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE5");
		ne.ZSECURITY_CODE6 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE6");
		ne.ZSECURITY_RIGHT = _DataPermission.ACCESS_AUTH.getInteger("SECURITY_RIGHT");
		
		
		_Entity.UZADD_DATE = _Convert.ToDateTimeString(ne.ZADD_DATE);
		_Entity.UZADD_USER = ne.ZADD_USER;
		// ZCHG_DATE and ZCHG_USER are never set in this method, so the entity receives whatever
		// values the new row holds for them.
		_Entity.UZCHG_DATE = _Convert.ToDateTimeString(ne.ZCHG_DATE);
		_Entity.UZCHG_USER = ne.ZCHG_USER;
		_Entity.USECURITY_CODE1 = ne.ZSECURITY_CODE1;
		_Entity.USECURITY_CODE2 = ne.ZSECURITY_CODE2;
		_Entity.USECURITY_CODE3 = ne.ZSECURITY_CODE3;
		_Entity.USECURITY_CODE4 = ne.ZSECURITY_CODE4;
		_Entity.USECURITY_CODE5 = ne.ZSECURITY_CODE5;
		_Entity.USECURITY_CODE6 = ne.ZSECURITY_CODE6;
		
		
		ne.USQL_CODE = _Entity.USQL_CODE;
		ne.DTL_NDX = _Entity.DTL_NDX;
		ne.LOGON_ID = _Entity.LOGON_ID;
		ne.ACTIVE_BIT = _Entity.ACTIVE_BIT;
		ne.TABLE_NAME = _Entity.TABLE_NAME;
		ne.COLUMN_NAME = _Entity.COLUMN_NAME;
		ne.ALIAS_NAME = _Entity.ALIAS_NAME;
		ne.LABEL_ID = _Entity.LABEL_ID;
		ne.STATUS_CODE = _Entity.STATUS_CODE;

		//執行上面設定之Insert的動作
		Trans.SaveChanges(ne);
		
		ZZTrace.Debug(ZFILE_NAME, "_Entity.LABEL_ID=" + _Entity.LABEL_ID);
		// Enriches only the returned entity with label data; the saved row is not changed after
		// SaveChanges.
		if (!Util.IsNullOrEmpty(_Entity.LABEL_ID))
		{
			objRetrieveEntity = new CriteriaRetrieve(typeof(ZULABELMEntity));
			objRetrieveEntity.Top = 1;
			objCondition = objRetrieveEntity.NewCondition();
			objCondition.Equals("LABEL_ID", _Entity.LABEL_ID);
			_DataPermission.TABLE_NAME    	= "ZULABELM";
			_DataPermission.AccessCondition(objCondition);

			objEntityContainer = Trans.RetrieveEntitys(objRetrieveEntity);
			
			ZZTrace.Debug(ZFILE_NAME, "ZULABELM"+objEntityContainer.Count);
			
			if (objEntityContainer.Count > 0)
			{
				ZULABELMEntity e = (ZULABELMEntity)objEntityContainer[0];
			
				if (e.Verified)
				{
					_Entity.LABEL_ID = e.LABEL_ID;
					_Entity.LANG_NAME = e.LANG_NAME;
				}
			}
			
			
		}
		
		_Entity.DATA_STATUS_CODE = "Verified";
		
		return _Entity;
	}

	/// <summary>
	/// Rewrites every non-key field of an existing row after the UPDATE right check, the key checks
	/// and Verify, and stamps the change date and user. All key and validation errors are gathered
	/// before returning.
	/// </summary>
	public UID02003BE Update(UID02003BE _Entity)
	{
		if (!_DocsPermission.AccessRight("UID02003B", ZZLOGON_ID, "UPDATE"))
		{
			_Entity.Exceptions.Add(new LogisticException("UID02003B", "NotUpdateRight"));
			return _Entity;
		}
		
		_Entity.ATVT_CODE = "UPDATE";
		
		//Primary Key檢查
		if (_Entity.USQL_CODE == "")
		{
			_Entity.Exceptions.Add(new LogisticException("USQL_CODE", "DataMiss"));
		}

		if (_Entity.DTL_NDX == "")
		{
			_Entity.Exceptions.Add(new LogisticException("DTL_NDX", "DataMiss"));
		}

		if (_Entity.LOGON_ID == "")
		{
			_Entity.Exceptions.Add(new LogisticException("LOGON_ID", "DataMiss"));
		}

		//資料檢查
		_Entity = Verify(_Entity);

		if (_Entity.Exceptions.Count > 0)
			return _Entity;
		
		// The row is fetched by the full key under UpdateCondition for ZUSQLDTM, so a row the user
		// may not update counts as not found.
		objRetrieveEntity = new CriteriaRetrieve(typeof(ZUSQLDTMEntity));
		objCondition = objRetrieveEntity.NewCondition();
		objCondition.Equals("USQL_CODE", _Entity.USQL_CODE);
		objCondition.Equals("DTL_NDX", _Entity.DTL_NDX);
		objCondition.Equals("LOGON_ID", _Entity.LOGON_ID);
        _DataPermission.TABLE_NAME    	= "ZUSQLDTM";
		_DataPermission.UpdateCondition(objCondition);
		
		EntityObject objEntityObject = Trans.RetrieveEntity(objRetrieveEntity);

		if (objEntityObject != null)
		{
			ZUSQLDTMEntity pe = (ZUSQLDTMEntity)objEntityObject;
			
			if (pe.Verified)
			{					
				//更改日期:新增資訊要讓其它人知道
				pe.ZCHG_DATE = DateTime.Now;
				pe.ZCHG_USER = ZZLOGON_ID;

				pe.USQL_CODE = _Entity.USQL_CODE;
				pe.DTL_NDX = _Entity.DTL_NDX;
				pe.LOGON_ID = _Entity.LOGON_ID;
				pe.ACTIVE_BIT = _Entity.ACTIVE_BIT;
				pe.TABLE_NAME = _Entity.TABLE_NAME;
				pe.COLUMN_NAME = _Entity.COLUMN_NAME;
				pe.ALIAS_NAME = _Entity.ALIAS_NAME;
				pe.LABEL_ID = _Entity.LABEL_ID;
				pe.STATUS_CODE = _Entity.STATUS_CODE;

				// Saving happens before the label lookup, so the stored LABEL_ID is the one that
				// came in, which Verify has already aligned with ZULABELM.
				Trans.SaveChanges(pe);
				
				ZZTrace.Debug(ZFILE_NAME, "_Entity.LABEL_ID=" + _Entity.LABEL_ID);
				if (!Util.IsNullOrEmpty(_Entity.LABEL_ID))
				{
					objRetrieveEntity = new CriteriaRetrieve(typeof(ZULABELMEntity));
					objRetrieveEntity.Top = 1;
					objCondition = objRetrieveEntity.NewCondition();
					objCondition.Equals("LABEL_ID", _Entity.LABEL_ID);
					_DataPermission.TABLE_NAME    	= "ZULABELM";
					_DataPermission.AccessCondition(objCondition);
		
					objEntityContainer = Trans.RetrieveEntitys(objRetrieveEntity);
					
					ZZTrace.Debug(ZFILE_NAME, "ZULABELM"+objEntityContainer.Count);
					
					if (objEntityContainer.Count > 0)
					{
						ZULABELMEntity e = (ZULABELMEntity)objEntityContainer[0];
					
						if (e.Verified)
						{
							_Entity.LABEL_ID = e.LABEL_ID;
							_Entity.LANG_NAME = e.LANG_NAME;
						}
					}
					
					
				}
									
				_Entity.UZADD_DATE = _Convert.ToDateTimeString(pe.ZADD_DATE);
				_Entity.UZADD_USER = pe.ZADD_USER;
				_Entity.UZCHG_DATE = _Convert.ToDateTimeString(pe.ZCHG_DATE);
				_Entity.UZCHG_USER = pe.ZCHG_USER;
				_Entity.USECURITY_CODE1 = pe.ZSECURITY_CODE1;
				_Entity.USECURITY_CODE2 = pe.ZSECURITY_CODE2;
				_Entity.USECURITY_CODE3 = pe.ZSECURITY_CODE3;
				_Entity.USECURITY_CODE4 = pe.ZSECURITY_CODE4;
				_Entity.USECURITY_CODE5 = pe.ZSECURITY_CODE5;
				_Entity.USECURITY_CODE6 = pe.ZSECURITY_CODE6;
				
				_Entity.DATA_STATUS_CODE = "Verified";
			}
			else
			{
				// A row that exists but is not Verified is reported with the same DataNotFd as a
				// missing row, with an empty parameter.
				_Entity.Exceptions.Add(new LogisticException("USQL_CODE", "DataNotFd", ""));
			}
		}
		else
		{
			//沒有要更新的資料
			_Entity.Exceptions.Add(new LogisticException("USQL_CODE", "DataNotFd", ""));
		}
		
		return _Entity;
	}

	/// <summary>
	/// Deletes one row by full key after the DELETE right check; unlike Update, it returns at the
	/// first missing key.
	/// </summary>
	public UID02003BE Delete(UID02003BE _Entity)
	{
		if (!_DocsPermission.AccessRight("UID02003B", ZZLOGON_ID, "DELETE"))
		{
			_Entity.Exceptions.Add(new LogisticException("UID02003B", "NotDeleteRight"));
			return _Entity;
		}
		
		_Entity.ATVT_CODE = "DELETE";
		
		//Primary Key檢查
		if (_Entity.USQL_CODE == "")
		{
			_Entity.Exceptions.Add(new LogisticException("USQL_CODE", "DataMiss"));
			return _Entity;
		}

		if (_Entity.DTL_NDX == "")
		{
			_Entity.Exceptions.Add(new LogisticException("DTL_NDX", "DataMiss"));
			
			return _Entity;
		}

		if (_Entity.LOGON_ID == "")
		{
			_Entity.Exceptions.Add(new LogisticException("LOGON_ID", "DataMiss"));
			
			return _Entity;
		}

		//檢查資料是否存在
		objRetrieveEntity = new CriteriaRetrieve(typeof(ZUSQLDTMEntity));
		objCondition = objRetrieveEntity.NewCondition();
		objCondition.Equals("USQL_CODE", _Entity.USQL_CODE);
		objCondition.Equals("DTL_NDX", _Entity.DTL_NDX);
		objCondition.Equals("LOGON_ID", _Entity.LOGON_ID);
		_DataPermission.DeleteCondition(objCondition);
		// The fetch includes DeleteCondition's rule, so only a row the user may delete is found
		// and removed.
		EntityObject objEntityObject = Trans.RetrieveEntity(objRetrieveEntity);

		if (objEntityObject != null)
		{
			if (objEntityObject.Verified)
			{					
				Trans.DeleteEntity(objEntityObject);
			}
			else
			{
				_Entity.Exceptions.Add(new LogisticException("USQL_CODE", "DataNotFd", ""));
				
				return _Entity;
			}
		}
		else
		{
			//沒有可以刪除的資料
			_Entity.Exceptions.Add(new LogisticException("USQL_CODE", "DataNotFd", ""));
		}
		
		return _Entity;
	}	
	
	//自訂函數--依各專案不同寫入：這是配合部份程序型態而多出UserDefine指令執行而設計的，若無此需求亦可刪除或是置之不理
	public UID02003BE UserDefine(XEventArgs objEventArgs, UID02003BE _Entity)
	{
		// objEventArgs is not read; the entity comes back untouched.
		return _Entity;
	}
}
}
