/*
 * Holds the values of one ZUSQLDTM row for the UserPanel screen, together with screen state that
 * has no table mapping. Most properties carry an AttributeMapping that names their table and
 * column, and the three key properties USQL_CODE, DTL_NDX and LOGON_ID are also combined into the
 * computed PK_DATA string. DATA_STATUS_CODE starts as "Unproven", and UID02003BUI only places a
 * retrieved entity in its view once the model reports "Verified". The Exceptions list carries
 * LogisticException entries from model calls back to the action, which treats an empty list as
 * success.
 */
using System;
using System.Collections.Generic;
using Dot.StreamObject;
using Ixlelin.Framework;
using Ixlelin.Framework.Util;


namespace Ixlelin.UserPanel
{
	/// <summary>
	/// Extends EntityObject. The AttributeMapping on each mapped property gives the table and
	/// column that the value is tied to.
	/// </summary>
	public class UID02003BE : EntityObject 
	{

        /// <summary>
        /// USQL_CODE, DTL_NDX and LOGON_ID are the three parts that PK_DATA joins, and that the
        /// PICKUP branch of UID02003BUI.OnRetrieve reads back from parsed options.
        /// </summary>
        [AttributeMapping(TableName="ZUSQLDTM", ColumnName="USQL_CODE")]
		public String USQL_CODE
		{
			get
			{
				return _USQL_CODE;
			}
			set
			{
				_USQL_CODE = value;
			}
		}
        [AttributeMapping(TableName="ZUSQLDTM", ColumnName="DTL_NDX")]
		public String DTL_NDX
		{
			get
			{
				return _DTL_NDX;
			}
			set
			{
				_DTL_NDX = value;
			}
		}
        [AttributeMapping(TableName="ZUSQLDTM", ColumnName="LOGON_ID")]
		public String LOGON_ID
		{
			get
			{
				return _LOGON_ID;
			}
			set
			{
				_LOGON_ID = value;
			}
		}
      		[AttributeMapping(TableName="ZUSQLDTM", ColumnName="ACTIVE_BIT")]
		public Boolean ACTIVE_BIT
		{
			get
			{
				return _ACTIVE_BIT;
			}
			set
			{
				_ACTIVE_BIT = value;
			}
		}
	      	[AttributeMapping(TableName="ZUSQLDTM", ColumnName="TABLE_NAME")]
		public String TABLE_NAME
		{
			get
			{
				return _TABLE_NAME;
			}
			set
			{
				_TABLE_NAME = value;
			}
		}
        /// <summary>
        /// Unlike its neighbours, TABLE_NAME01 is mapped to table VARIABLE rather than ZUSQLDTM.
        /// LANG_NAME below is mapped the same way.
        /// </summary>
        [AttributeMapping(TableName="VARIABLE", ColumnName="TABLE_NAME01")]
		public String TABLE_NAME01
		{
			get
			{
				return _TABLE_NAME01;
			}
			set
			{
				_TABLE_NAME01 = value;
			}
		}
        [AttributeMapping(TableName="ZUSQLDTM", ColumnName="COLUMN_NAME")]
		public String COLUMN_NAME
		{
			get
			{
				return _COLUMN_NAME;
			}
			set
			{
				_COLUMN_NAME = value;
			}
		}
        [AttributeMapping(TableName="ZUSQLDTM", ColumnName="ALIAS_NAME")]
		public String ALIAS_NAME
		{
			get
			{
				return _ALIAS_NAME;
			}
			set
			{
				_ALIAS_NAME = value;
			}
		}
	      	[AttributeMapping(TableName="ZUSQLDTM", ColumnName="LABEL_ID")]
		public String LABEL_ID
		{
			get
			{
				return _LABEL_ID;
			}
			set
			{
				_LABEL_ID = value;
			}
		}
      [AttributeMapping(TableName="VARIABLE", ColumnName="LANG_NAME")]
		public String LANG_NAME
		{
			get
			{
				return _LANG_NAME;
			}
			set
			{
				_LANG_NAME = value;
			}
		}
	      	[AttributeMapping(TableName="ZUSQLDTM", ColumnName="STATUS_CODE")]
		public String STATUS_CODE
		{
			get
			{
				return _STATUS_CODE;
			}
			set
			{
				_STATUS_CODE = value;
			}
		}
     /// <summary>
     /// The handlers in UID02003BUI test Count == 0 to decide whether a model call succeeded, and
     /// they copy this list to the view either way.
     /// </summary>
     public List<LogisticException> Exceptions = new List<LogisticException>();
        /// <summary>
        /// Backing fields start as "" rather than null, so a fresh entity returns text from every
        /// getter and from the PK_DATA concatenation.
        /// </summary>
        private String _USQL_CODE = "";
		private String _DTL_NDX = "";
		private String _LOGON_ID = "";
		private Boolean _ACTIVE_BIT=false;
		private String _TABLE_NAME = "";
		private String _TABLE_NAME01 = "";
		private String _COLUMN_NAME = "";
		private String _ALIAS_NAME = "";
		private String _LABEL_ID = "";
		private String _LANG_NAME = "";
		private String _STATUS_CODE = "";

		/// <summary>
		/// These four values and the security and audit values further down carry no
		/// AttributeMapping in this class.
		/// </summary>
		private String _DATA_ATVT_CODE = "";
		/// <summary>
		/// UID02003BUI.OnRetrieve replaces the view's entity only when the retrieved entity reports
		/// "Verified". An entity still holding this default is therefore never shown by that path.
		/// </summary>
		private String _DATA_STATUS_CODE = "Unproven";
		private String _ATVT_CODE = "";
		private String _P_DATA = "";

        public String DATA_STATUS_CODE
        {
               get
               {
                       return _DATA_STATUS_CODE;
              }
              set
              {
                       _DATA_STATUS_CODE = value;
              }
       }

        public String DATA_ATVT_CODE
        {
               get
               {
                       return _DATA_ATVT_CODE;
              }
              set
              {
                       _DATA_ATVT_CODE = value;
              }
       }



        public String ATVT_CODE
        {
               get
               {
                       return _ATVT_CODE;
              }
              set
              {
                       _ATVT_CODE = value;
              }
       }



        public String P_DATA
        {
               get
               {
                       return _P_DATA;
              }
              set
              {
                       _P_DATA = value;
              }
       }

       /// <summary>
       /// Created eagerly, so the getter returns an object unless the setter has been given null.
       /// </summary>
       Wxf _Wxf = new Wxf();
	      public Wxf Wxf
        {
               get
               {
                       return _Wxf;
              }
              set
              {
                       _Wxf = value;
              }
       }

        /// <summary>
        /// Computed on each read and never stored. For USQL_CODE "A", DTL_NDX "1" and LOGON_ID "u",
        /// the result is Base64Encoder("USQL_CODE=A") + "|" + Base64Encoder("DTL_NDX=1") + "|" +
        /// Base64Encoder("LOGON_ID=u"). The '|' between pieces and the '=' inside each piece match
        /// the Spliter settings in the PICKUP branch, which decodes Base64 before it reads these
        /// three names.
        /// </summary>
        public String PK_DATA
        {
               get
               {
                       String context;
				       context = ZZGeneral.Base64Encoder("USQL_CODE=" +USQL_CODE);
				       context += "|";
				       context +=ZZGeneral.Base64Encoder("DTL_NDX=" +DTL_NDX);
				       context += "|";
				       context +=ZZGeneral.Base64Encoder("LOGON_ID=" +LOGON_ID);
				       return context;
              }
       }
       
        private String _USECURITY_CODE1 = "";
		private String _USECURITY_CODE2 = "";
		private String _USECURITY_CODE3 = "";
		private String _USECURITY_CODE4 = "";
		private String _USECURITY_CODE5 = "";
		private String _USECURITY_CODE6 = "";
		/// <summary>
		/// USECURITY_RIGHT starts at 50. The other security and audit fields start empty.
		/// </summary>
		private Int32 _USECURITY_RIGHT = 50;
		private String _UZADD_DATE = "";
		private String _UZADD_USER = "";
		private String _UZCHG_DATE = "";
		private String _UZCHG_USER = "";

       	public String USECURITY_CODE1
        {
               get
               {
                       return _USECURITY_CODE1;
              }
              set
              {
                       _USECURITY_CODE1 = value;
              }
       }

       	public String USECURITY_CODE2
        {
               get
               {
                       return _USECURITY_CODE2;
              }
              set
              {
                       _USECURITY_CODE2 = value;
              }
       }

       	public String USECURITY_CODE3
        {
               get
               {
                       return _USECURITY_CODE3;
              }
              set
              {
                       _USECURITY_CODE3 = value;
              }
       }

       	public String USECURITY_CODE4
        {
               get
               {
                       return _USECURITY_CODE4;
              }
              set
              {
                       _USECURITY_CODE4 = value;
              }
       }

       	public String USECURITY_CODE5
        {
               get
               {
                       return _USECURITY_CODE5;
              }
              set
              {
                       _USECURITY_CODE5 = value;
              }
       }

       	public String USECURITY_CODE6
        {
               get
               {
                       return _USECURITY_CODE6;
              }
              set
              {
                       _USECURITY_CODE6 = value;
              }
       }

       	public Int32 USECURITY_RIGHT
        {
               get
               {
                       return _USECURITY_RIGHT;
              }
              set
              {
                       _USECURITY_RIGHT = value;
              }
       }

       	public String UZADD_DATE
        {
               get
               {
                       return _UZADD_DATE;
              }
              set
              {
                       _UZADD_DATE = value;
              }
       }

       	public String UZADD_USER
        {
               get
               {
                       return _UZADD_USER;
              }
              set
              {
                       _UZADD_USER = value;
              }
       }

       	public String UZCHG_DATE
        {
               get
               {
                       return _UZCHG_DATE;
              }
              set
              {
                       _UZCHG_DATE = value;
              }
       }

       	public String UZCHG_USER
        {
               get
               {
                       return _UZCHG_USER;
              }
              set
              {
                       _UZCHG_USER = value;
              }
       }

		
	}
}
