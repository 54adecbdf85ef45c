using System;
using Dot.StreamObject;

namespace Ixlelin.Entity
{
	/// <summary>
	/// A caption of ZULABELM: the text LANG_NAME shown for LABEL_ID.
	/// </summary>
	public class ZULABELMEntity : EntityObject
	{
		[AttributeMapping(TableName="ZULABELM", ColumnName="LABEL_ID")]
		public String LABEL_ID { get; set; } = "";
		[AttributeMapping(TableName="ZULABELM", ColumnName="LANG_NAME")]
		public String LANG_NAME { get; set; } = "";
	}
}
