using System;
using Dot.StreamObject;

namespace Ixlelin.Entity
{
	/// <summary>
	/// A column of the data dictionary ZUDATCDM; its TABLE_NAME values are the known tables.
	/// </summary>
	public class ZUDATCDMEntity : EntityObject
	{
		[AttributeMapping(TableName="ZUDATCDM", ColumnName="TABLE_NAME")]
		public String TABLE_NAME { get; set; } = "";
		[AttributeMapping(TableName="ZUDATCDM", ColumnName="COLUMN_NAME")]
		public String COLUMN_NAME { get; set; } = "";
	}
}
