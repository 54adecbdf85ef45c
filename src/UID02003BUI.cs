/*
 * Handles the request cycle for panel UID02003B by passing work between its view (UID02003BV) and
 * its model (UID02003BM). OnInit copies the database name, event arguments, view status and logon
 * id out of the view, and Process then opens a writeable StreamContext on that database and shares
 * it with the model before calling base.Process. Every handler sends the view's entity to one
 * model method. When the returned entity has no exceptions, the handler takes it into the view,
 * and all but OnUserDef commit first. On any exception Process rolls back, and it always closes
 * the context.
 */
using System;

using Ixlelin.Framework;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.UI;
using Dot.StreamObject;
using Ixlelin.Framework.Util;

namespace Ixlelin.UserPanel
{
	public class UID02003BUI : BaseAction
	{
		/// <summary>
		/// This tag is passed to every ZZTrace call in the class. It differs from the class name.
		/// </summary>
		private const string ZFILE_NAME = "UID02003BC";
		
		/// <summary>
		/// One instance is shared by OnRetrieve and OnUserDef. Each sets UDEF_CODE before it calls
		/// the model, and entries placed in Data by a LOOKUP stay on the object for later calls on
		/// the same action.
		/// </summary>
		XEventArgs _XEventArgs = new XEventArgs();
		UID02003BM _UID02003BM = new UID02003BM();

		/// <summary>
		/// Only the ACTIVETAB branch uses this panel, and only to set VIEW_STATUS.
		/// </summary>
		Ixlelin.Framework.UI.WebCellsPanel oWebWxfPanel= new Ixlelin.Framework.UI.WebCellsPanel();

		UID02003BV _UID02003BV = new UID02003BV();

		public UID02003BUI()
		{
		}

		/// <summary>
		/// Prepares the lookup or key data according to cDefined_Code, then always calls Retrieves
		/// with the view's entity. OnDelete calls this method with "NEXT", which matches no branch,
		/// so only the shared tail runs.
		/// </summary>
		public override void OnRetrieve(String cDefined_Code)
		{
			_XEventArgs.UDEF_CODE = cDefined_Code;

			UID02003BE  oEntity = _UID02003BV.Entity;

		
			if ( cDefined_Code == "LOOKUP") {
				
				// There are three lookup cases. A specific column option is passed through as is.
				// ZZLOOKUP_ANY_COLUMN expands to a list of eight ZUSQLDTM columns. An empty option
				// searches USQL_CODE. Each case stores the lookup text and column in ZZPanels
				// under UID02003B so that ACTIVETAB can restore them.
				if( _UID02003BV.ZZWebOption != "" ) {
					if ( _UID02003BV.ZZWebOption != "ZZLOOKUP_ANY_COLUMN") {
						_XEventArgs.Data["LOOKUP_DATA"]  = _UID02003BV.ZZLookup;
						_XEventArgs.Data["LOOKUP_COLUMN_NAME"]  = _UID02003BV.ZZWebOption;

						_UID02003BV.ZZPanels["UID02003B","lookup"] = _UID02003BV.ZZLookup;
						_UID02003BV.ZZPanels["UID02003B","column"] = _UID02003BV.ZZWebOption;
					}else{
						// Each entry is prefixed with ';', so the result begins with a separator:
						// ";ZUSQLDTM.USQL_CODE;ZUSQLDTM.DTL_NDX;...".
						String fieldLOK ;
						fieldLOK = "";
					      	fieldLOK += ";ZUSQLDTM.USQL_CODE";
					      	fieldLOK += ";ZUSQLDTM.DTL_NDX";
					      	fieldLOK += ";ZUSQLDTM.LOGON_ID";
      						fieldLOK += ";ZUSQLDTM.TABLE_NAME";
				      		fieldLOK += ";ZUSQLDTM.COLUMN_NAME";
				      		fieldLOK += ";ZUSQLDTM.ALIAS_NAME";
				      		fieldLOK += ";ZUSQLDTM.LABEL_ID";
				      		fieldLOK += ";ZUSQLDTM.STATUS_CODE";

						_XEventArgs.Data["LOOKUP_DATA"]  = _UID02003BV.ZZLookup;
						_XEventArgs.Data["LOOKUP_COLUMN_NAME"]  = fieldLOK;

						_UID02003BV.ZZPanels["UID02003B","lookup"] = _UID02003BV.ZZLookup;
						_UID02003BV.ZZPanels["UID02003B","column"] = "ZZLOOKUP_ANY_COLUMN";
					}
					
				}else{

					_XEventArgs.Data["LOOKUP_DATA"]  = _UID02003BV.ZZLookup;
					_XEventArgs.Data["LOOKUP_COLUMN_NAME"]  = "USQL_CODE";

					_UID02003BV.ZZPanels["UID02003B","lookup"] = _UID02003BV.ZZLookup;
					// ZZWebOption is empty in this branch, so the stored column is "" even though
					// the search used USQL_CODE.
					_UID02003BV.ZZPanels["UID02003B","column"] = _UID02003BV.ZZWebOption;

				}	

			}else if (cDefined_Code == "PICKUP") {
				
				// Splits ZZEventOpts on '|' into pieces and each piece on '=' into a name and a
				// value, with Base64 decoding on. This is the layout that UID02003BE.PK_DATA
				// produces.
				Spliter objSpliter = new Spliter(_UID02003BV.ZZEventOpts);
				objSpliter.Separator = '|';
			    objSpliter.Separatorb = '=';					
				objSpliter.DecodeBase64 = true;
				objSpliter.Split();
											
				oEntity.USQL_CODE = objSpliter["USQL_CODE"];
				oEntity.DTL_NDX = objSpliter["DTL_NDX"];
				oEntity.LOGON_ID = objSpliter["LOGON_ID"];


			}else if (cDefined_Code == "ACTIVETAB") {

				
				
				// Restores the lookup state saved under UID02003B and takes USQL_CODE from the
				// UID02003A panel's XUSQL_CODE.
				_UID02003BV.ZZLookup =_UID02003BV.ZZPanels["UID02003B","lookup"] ;
				_UID02003BV.ZZWebOption =_UID02003BV.ZZPanels["UID02003B","column"] ;
				_UID02003BV.ZZEventStage =_UID02003BV.ZZPanels["UID02003B","stage"] ;
				oWebWxfPanel.VIEW_STATUS = _UID02003BV.ZZPanels.getVContexts("UID02003B","view_status");
				oEntity.USQL_CODE = _UID02003BV.ZZPanels["UID02003A","XUSQL_CODE"] ;



			}

			// This line runs for every code, so the USQL_CODE sent to Retrieves is always the
			// UID02003A panel value, whatever a branch set earlier.
			oEntity.USQL_CODE = _UID02003BV.ZZPanels["UID02003A","XUSQL_CODE"] ;
		

			ZZTrace.Debug(ZFILE_NAME, "...123456...DATA_STATUS_CODE1 " );

			UID02003BE oRetrieved = _UID02003BM.Retrieves(_XEventArgs, oEntity);
	

			ZZTrace.Debug(ZFILE_NAME, "...123456...DATA_STATUS_CODE2 " +oRetrieved.DATA_STATUS_CODE);
			foreach (LogisticException logistic in oRetrieved.Exceptions)
			{	
				ZZTrace.Debug(ZFILE_NAME, "...123456...Exceptions " + logistic.Name +" - "+ logistic.Logistic +" - "+ logistic.Refx);
			}
			ZZTrace.Debug(ZFILE_NAME, "...123456...Count " + oRetrieved.Exceptions.Count);
			ZZTrace.Debug(ZFILE_NAME, oRetrieved.USQL_CODE);
			ZZTrace.Debug(ZFILE_NAME, oRetrieved.DTL_NDX);
			ZZTrace.Debug(ZFILE_NAME, oRetrieved.LOGON_ID);


			// Both branches accept the retrieved entity only when it reports "Verified". Otherwise
			// the view keeps its current entity, while the exceptions are copied in both cases.
			if (cDefined_Code == "LOOKUP") {
				
				if (oRetrieved.DATA_STATUS_CODE == "Verified") {
					_UID02003BV.Entity = oRetrieved;
					_UID02003BV.ZZVIEW_STATUS_CODE = _UID02003BV.ZZEventStatus;
					_UID02003BV.ZZVIEW_STAGEU_CODE = _UID02003BV.ZZEventStage;
				}


			}else {

				if (oRetrieved.DATA_STATUS_CODE == "Verified") {
					_UID02003BV.Entity = oRetrieved;
					_UID02003BV.ZZVIEW_STATUS_CODE = _UID02003BV.ZZEventStatus;
					_UID02003BV.ZZVIEW_STAGEU_CODE = _UID02003BV.ZZEventStage;
				}
			}
			_UID02003BV.Exceptions = oRetrieved.Exceptions;

		
		}

		public override void OnDefault()
		{
			UID02003BE otemp = _UID02003BM.Default(_UID02003BV.Entity);
			if (otemp.Exceptions.Count == 0)
			{
				// Commit comes before the view takes the entity. If Commit throws, Process rolls
				// back and the view keeps its previous entity.
				Trans.Commit();
				_UID02003BV.Entity = otemp;
				_UID02003BV.ZZVIEW_STATUS_CODE = _UID02003BV.ZZEventStatus;
				_UID02003BV.ZZVIEW_STAGEU_CODE = _UID02003BV.ZZEventStage;
			}
			_UID02003BV.Exceptions = otemp.Exceptions;
		}
		
		public override void OnUpdate()
		{

			UID02003BE otemp = _UID02003BM.Update(_UID02003BV.Entity);


			ZZTrace.Debug(ZFILE_NAME, "...123456...DATA_STATUS_CODE2 " +otemp.DATA_STATUS_CODE);
			foreach (LogisticException logistic in otemp.Exceptions)
			{	
				ZZTrace.Debug(ZFILE_NAME, "...123456...Exceptions " + logistic.Name +" - "+ logistic.Logistic +" - "+ logistic.Refx);
			}
			ZZTrace.Debug(ZFILE_NAME, "...123456...Count " + otemp.Exceptions.Count);
			if (otemp.Exceptions.Count == 0)
			{
				Trans.Commit();
				_UID02003BV.Entity = otemp;
				_UID02003BV.ZZVIEW_STATUS_CODE = _UID02003BV.ZZEventStatus;
				_UID02003BV.ZZVIEW_STAGEU_CODE = _UID02003BV.ZZEventStage;
			}
			_UID02003BV.Exceptions = otemp.Exceptions;
			
				
		}
			
		public override void OnAddNew()
		{
			UID02003BE otemp = _UID02003BM.AddNew(_UID02003BV.Entity);
			ZZTrace.Debug(ZFILE_NAME, "...123456...DATA_STATUS_CODE2 " +otemp.DATA_STATUS_CODE);
			foreach (LogisticException logistic in otemp.Exceptions)
			{	
				ZZTrace.Debug(ZFILE_NAME, "...123456...Exceptions " + logistic.Name +" - "+ logistic.Logistic +" - "+ logistic.Refx);
			}
			ZZTrace.Debug(ZFILE_NAME, "...123456...Count " + otemp.Exceptions.Count);
			if (otemp.Exceptions.Count == 0)
			{
				Trans.Commit();
				_UID02003BV.Entity = otemp;
				_UID02003BV.ZZVIEW_STATUS_CODE = _UID02003BV.ZZEventStatus;
				_UID02003BV.ZZVIEW_STAGEU_CODE = _UID02003BV.ZZEventStage;
			}
			_UID02003BV.Exceptions = otemp.Exceptions;

		}
		
		public override void OnDelete()
		{
			UID02003BE otemp = _UID02003BM.Delete(_UID02003BV.Entity);
			if (otemp.Exceptions.Count == 0)
			{
				Trans.Commit();
				// Refills the view after the delete. OnRetrieve sets the view's Exceptions to the
				// retrieval's list, and the assignment after this block then replaces it with the
				// delete's empty list.
				OnRetrieve("NEXT");
				_UID02003BV.ZZVIEW_STATUS_CODE = _UID02003BV.ZZEventStatus;
				_UID02003BV.ZZVIEW_STAGEU_CODE = _UID02003BV.ZZEventStage;

				
			}
			_UID02003BV.Exceptions = otemp.Exceptions;

			

		}

		/// <summary>
		/// Fills the shared event arguments with the action, code, current view status and sender
		/// name. Unlike the other write handlers, it calls no Trans.Commit.
		/// </summary>
		public override void OnUserDef(String cAction_Code, String cDefined_Code)
		{
			_XEventArgs.UDEF_CODE = cDefined_Code;
			_XEventArgs.Events = cAction_Code ;
			_XEventArgs.STATUS_CODE = _UID02003BV.ZZVIEW_STATUS_CODE;
			_XEventArgs.Sender = "UID02003B";


			UID02003BE otemp = _UID02003BM.UserDefine(_XEventArgs,_UID02003BV.Entity);
			if (otemp.Exceptions.Count == 0)
			{
				_UID02003BV.Entity = otemp;
				_UID02003BV.ZZVIEW_STATUS_CODE = _UID02003BV.ZZEventStatus;
				_UID02003BV.ZZVIEW_STAGEU_CODE = _UID02003BV.ZZEventStage;
				ZZTrace.Debug(ZFILE_NAME, cAction_Code +","+ cDefined_Code);
			}
			_UID02003BV.Exceptions = otemp.Exceptions;
		}


		/// <summary>
		/// Depends on OnInit having set DbName. Trans and ZZLiveBlock are handed to the model
		/// before Initialize and base.Process run.
		/// </summary>
		public override void Process()
		{
			try
			{
				Trans = new StreamContext(DbName);
				Trans.Writeable = true;
				_UID02003BM.Trans = Trans;
				_UID02003BM.ZZLiveBlock = _UID02003BV.ZZLiveBlock;
				_UID02003BM.Initialize();
				base.Process();
				ZZTrace.Debug(ZFILE_NAME, "Process");
			}
			catch (LogisticException ae)
			{
				// Business exceptions are shown to the user. Any other exception is logged and
				// shown as a SystemError, so a failed handler is not taken for a success.
				_UID02003BV.Exceptions.Add (ae) ;
				ZZTrace.Error(ZFILE_NAME, ae);
				try {
					// The rollback has its own try, so a rollback failure is only logged and the
					// finally block still closes the context.
					Trans.RollBack ( );
				}
				catch (Exception e1) {
					ZZTrace.Error(ZFILE_NAME, e1);
				}
			}
			catch (Exception e2)
			{
				_UID02003BV.Exceptions.Add (new LogisticException("UID02003B", "SystemError", e2.Message)) ;
				ZZTrace.Error(ZFILE_NAME, e2);	
				try {
					Trans.RollBack ( );
				}
				catch (Exception e1){
					ZZTrace.Error(ZFILE_NAME, e1);
				}
			}
			finally
			{
				// Runs after success and after either catch.
				Trans.Close();
				ZZTrace.Debug(ZFILE_NAME, "Finally");
			}

		}

		/// <summary>
		/// Must run before Process, because it copies in the DbName that Process opens. The logon
		/// id goes to the model, and then the view's setValue is called.
		/// </summary>
		public override void OnInit(System.Web.HttpContext objHttpContext)
		{
			_UID02003BV.OnInit(objHttpContext);
			DbName = _UID02003BV.DbName; 
			ZZEventArgs = _UID02003BV.ZZEventArgs; 
			ZZVIEW_STATUS_CODE = _UID02003BV.ZZVIEW_STATUS_CODE; 

			_UID02003BM.ZZLOGON_ID = _UID02003BV.ZZLOGON_ID;
			
			_UID02003BV.setValue();

		}

		/// <summary>
		/// Calls getValue on the view before the view renders.
		/// </summary>
		public override void Render(System.Web.UI.HtmlTextWriter objTextWriter)
		{
			_UID02003BV.getValue();
			_UID02003BV.Render(objTextWriter);
	
		}

	}
}
