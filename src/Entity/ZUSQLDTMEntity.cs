/*
 * Holds one row of table ZUSQLDTM as an object with settable properties. Every property carries an
 * AttributeMapping that gives the same table name and its own column name, so code that reads
 * these attributes can copy values between a row and the object by column. Each String property
 * starts as "", so a new object holds no null text. The Boolean, DateTime and Int32 properties
 * start at their type defaults.
 */
using System;
using Dot.StreamObject;

namespace Ixlelin.Entity
{
	/// <summary>
	/// A stored column line of ZUSQLDTM, with its audit and security columns.
	/// </summary>
	public class ZUSQLDTMEntity : EntityObject
	{
		[AttributeMapping(TableName="ZUSQLDTM", ColumnName="USQL_CODE")]
		public String USQL_CODE { get; set; } = "";
		[AttributeMapping(TableName="ZUSQLDTM", ColumnName="DTL_NDX")]
		public String DTL_NDX { get; set; } = "";
		[AttributeMapping(TableName="ZUSQLDTM", ColumnName="LOGON_ID")]
		public String LOGON_ID { get; set; } = "";
		/// <summary>
		/// This property has no initializer, so a new object starts with false until the value is
		/// set or read in.
		/// </summary>
		[AttributeMapping(TableName="ZUSQLDTM", ColumnName="ACTIVE_BIT")]
		public Boolean ACTIVE_BIT { get; set; }
		[AttributeMapping(TableName="ZUSQLDTM", ColumnName="TABLE_NAME")]
		public String TABLE_NAME { get; set; } = "";
		[AttributeMapping(TableName="ZUSQLDTM", ColumnName="COLUMN_NAME")]
		public String COLUMN_NAME { get; set; } = "";
		[AttributeMapping(TableName="ZUSQLDTM", ColumnName="ALIAS_NAME")]
		public String ALIAS_NAME { get; set; } = "";
		[AttributeMapping(TableName="ZUSQLDTM", ColumnName="LABEL_ID")]
		public String LABEL_ID { get; set; } = "";
		[AttributeMapping(TableName="ZUSQLDTM", ColumnName="STATUS_CODE")]
		public String STATUS_CODE { get; set; } = "";
		/// <summary>
		/// This property has no initializer, so it holds DateTime.MinValue until set. ZCHG_DATE
		/// starts the same way.
		/// </summary>
		[AttributeMapping(TableName="ZUSQLDTM", ColumnName="ZADD_DATE")]
		public DateTime ZADD_DATE { get; set; }
		[AttributeMapping(TableName="ZUSQLDTM", ColumnName="ZADD_USER")]
		public String ZADD_USER { get; set; } = "";
		[AttributeMapping(TableName="ZUSQLDTM", ColumnName="ZCHG_DATE")]
		public DateTime ZCHG_DATE { get; set; }
		[AttributeMapping(TableName="ZUSQLDTM", ColumnName="ZCHG_USER")]
		public String ZCHG_USER { get; set; } = "";
		[AttributeMapping(TableName="ZUSQLDTM", ColumnName="ZSECURITY_CODE1")]
		public String ZSECURITY_CODE1 { get; set; } = "";
		[AttributeMapping(TableName="ZUSQLDTM", ColumnName="ZSECURITY_CODE2")]
		public String ZSECURITY_CODE2 { get; set; } = "";
		[AttributeMapping(TableName="ZUSQLDTM", ColumnName="ZSECURITY_CODE3")]
		public String ZSECURITY_CODE3 { get; set; } = "";
		[AttributeMapping(TableName="ZUSQLDTM", ColumnName="ZSECURITY_CODE4")]
		public String ZSECURITY_CODE4 { get; set; } = "";
		[AttributeMapping(TableName="ZUSQLDTM", ColumnName="ZSECURITY_CODE5")]
		public String ZSECURITY_CODE5 { get; set; } = "";
		[AttributeMapping(TableName="ZUSQLDTM", ColumnName="ZSECURITY_CODE6")]
		public String ZSECURITY_CODE6 { get; set; } = "";
		/// <summary>
		/// This property has no initializer, so a new object starts at 0. It is the only numeric
		/// column of the row.
		/// </summary>
		[AttributeMapping(TableName="ZUSQLDTM", ColumnName="ZSECURITY_RIGHT")]
		public Int32 ZSECURITY_RIGHT { get; set; }
	}
}
