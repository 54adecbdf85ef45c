// Stand-in for the outside data layer Dot.StreamObject: entities mapped by [AttributeMapping], read
// and written on SQLite (Mono.Data.Sqlite). Values always go as parameters; a column name is used
// only when it is a mapped column of the entity, and names are quoted as identifiers.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Mono.Data.Sqlite;

namespace Dot.StreamObject
{
	[AttributeUsage(AttributeTargets.Property)]
	public class AttributeMapping : Attribute
	{
		public string TableName { get; set; } = "";
		public string ColumnName { get; set; } = "";
		public string Name { get; set; } = "";
	}

	public class EntityObject
	{
		/// <summary>True once the object was read from or saved to the database.</summary>
		public bool Verified { get; set; }
		internal object[] StoredKeys;
	}

	/// <summary>The mapped columns of an entity type.</summary>
	static class Mapping
	{
		public static List<KeyValuePair<PropertyInfo, AttributeMapping>> Columns(Type type)
		{
			var all = type.GetProperties()
				.Select(p => new KeyValuePair<PropertyInfo, AttributeMapping>(p, (AttributeMapping)p.GetCustomAttribute(typeof(AttributeMapping))))
				.Where(c => c.Value != null).ToList();
			return all.Where(c => c.Value.TableName == all[0].Value.TableName).ToList();
		}

		public static string Table(Type type) { return Columns(type)[0].Value.TableName; }

		public static string Quote(string name) { return "\"" + name.Replace("\"", "\"\"") + "\""; }

		/// <summary>The quoted column for "COLUMN" or "TABLE.COLUMN"; an unmapped name is refused.</summary>
		public static string Column(Type type, string name)
		{
			foreach (var c in Columns(type))
				if (string.Equals(name, c.Value.ColumnName, StringComparison.OrdinalIgnoreCase)
					|| string.Equals(name, c.Value.TableName + "." + c.Value.ColumnName, StringComparison.OrdinalIgnoreCase))
					return Quote(c.Value.ColumnName);
			throw new ArgumentException("Not a column of " + Table(type) + ": " + name);
		}
	}

	public class StreamContext
	{
		private readonly string _DbName;
		private SqliteConnection _Connection;
		private SqliteTransaction _Transaction;
		/// <summary>The parameter values of statements made elsewhere (ZZQLite), by statement text.</summary>
		internal readonly Dictionary<string, object[]> Bound = new Dictionary<string, object[]>();

		public StreamContext(string DbName)
		{
			_DbName = DbName;
		}

		/// <summary>Setting it opens a transaction; Commit or RollBack ends it, Close rolls back what is left.</summary>
		public bool Writeable
		{
			get { return _Transaction != null; }
			set
			{
				if (value && _Transaction == null)
					_Transaction = Connection().BeginTransaction();
			}
		}

		private SqliteConnection Connection()
		{
			if (_Connection == null)
			{
				_Connection = new SqliteConnection("Data Source=" + _DbName);
				_Connection.Open();
			}
			return _Connection;
		}

		public void Commit()
		{
			if (_Transaction != null) _Transaction.Commit();
			_Transaction = null;
		}

		public void RollBack()
		{
			if (_Transaction != null) _Transaction.Rollback();
			_Transaction = null;
		}

		public void Close()
		{
			RollBack();
			if (_Connection != null) _Connection.Close();
			_Connection = null;
		}

		/// <summary>Runs a statement with @p0, @p1... bound to args; names, when given, gets the column names.</summary>
		internal List<object[]> Query(string sql, object[] args, List<string> names = null)
		{
			var rows = new List<object[]>();
			try
			{
				using (var cmd = Connection().CreateCommand())
				{
					cmd.CommandText = sql;
					cmd.Transaction = _Transaction;
					for (int i = 0; i < args.Length; i++)
						cmd.Parameters.AddWithValue("@p" + i, ToDb(args[i]));
					using (var reader = cmd.ExecuteReader())
					{
						for (int i = 0; names != null && i < reader.FieldCount; i++)
							names.Add(reader.GetName(i));
						while (reader.Read())
						{
							var row = new object[reader.FieldCount];
							reader.GetValues(row);
							rows.Add(row);
						}
					}
				}
			}
			finally
			{
				if (_Transaction == null) Close();
			}
			return rows;
		}

		private static object ToDb(object value)
		{
			if (value is bool) return (bool)value ? 1 : 0;
			if (value is DateTime)
				return (DateTime)value == DateTime.MinValue ? null : ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
			return value;
		}

		private static object FromDb(object value, Type type)
		{
			if (value == null || value is DBNull)
				return type == typeof(string) ? "" : Activator.CreateInstance(type);
			if (type == typeof(DateTime))
				return DateTime.Parse(Convert.ToString(value, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
			return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
		}

		private List<string> KeyColumns(Type type)
		{
			return Query("SELECT name FROM pragma_table_info(@p0) WHERE pk > 0 ORDER BY pk", new object[] { Mapping.Table(type) })
				.Select(r => (string)r[0]).ToList();
		}

		private List<EntityObject> Select(Type type, List<string> keys, string where, List<object> args, string orderBy, int top)
		{
			var columns = Mapping.Columns(type);
			string sql = "SELECT " + string.Join(", ", columns.Select(c => Mapping.Quote(c.Value.ColumnName)))
				+ " FROM " + Mapping.Quote(Mapping.Table(type))
				+ (where == "" ? "" : " WHERE " + where) + (orderBy == "" ? "" : " ORDER BY " + orderBy)
				+ (top > 0 ? " LIMIT " + top : "");
			var found = new List<EntityObject>();
			foreach (var row in Query(sql, args.ToArray()))
			{
				var entity = (EntityObject)Activator.CreateInstance(type);
				for (int i = 0; i < columns.Count; i++)
					columns[i].Key.SetValue(entity, FromDb(row[i], columns[i].Key.PropertyType));
				entity.Verified = true;
				entity.StoredKeys = KeyValues(entity, keys);
				found.Add(entity);
			}
			return found;
		}

		private List<EntityObject> Select(CriteriaRetrieve criteria)
		{
			var args = new List<object>();
			string where = string.Join(" AND ", criteria.Conditions.Select(c => c.Sql(args)).Where(s => s != ""));
			return Select(criteria.EntityType, KeyColumns(criteria.EntityType), where, args, string.Join(", ", criteria.Orders), criteria.Top);
		}

		private static object[] KeyValues(EntityObject entity, List<string> keys)
		{
			var columns = Mapping.Columns(entity.GetType());
			return keys.Select(k => columns.First(c => string.Equals(c.Value.ColumnName, k, StringComparison.OrdinalIgnoreCase)).Key.GetValue(entity)).ToArray();
		}

		private string KeyWhere(List<string> keys, List<object> args, object[] values)
		{
			return string.Join(" AND ", keys.Select((k, i) => { args.Add(values[i]); return Mapping.Quote(k) + " = @p" + (args.Count - 1); }));
		}

		public List<EntityObject> RetrieveEntitys(CriteriaRetrieve criteria)
		{
			return Select(criteria);
		}

		public List<T> RetrieveEntitys<T>(CriteriaRetrieve criteria) where T : EntityObject
		{
			return Select(criteria).Cast<T>().ToList();
		}

		/// <summary>The first matching row, or null.</summary>
		public EntityObject RetrieveEntity(CriteriaRetrieve criteria)
		{
			return Select(criteria).FirstOrDefault();
		}

		/// <summary>Reads the row with this entity's primary key into it; Verified tells whether it was found.</summary>
		public void RetrieveEntity(EntityObject entity)
		{
			var keys = KeyColumns(entity.GetType());
			var args = new List<object>();
			var found = Select(entity.GetType(), keys, KeyWhere(keys, args, KeyValues(entity, keys)), args, "", 1);
			entity.Verified = found.Count > 0;
			if (!entity.Verified) return;
			foreach (var c in Mapping.Columns(entity.GetType()))
				c.Key.SetValue(entity, c.Key.GetValue(found[0]));
			entity.StoredKeys = found[0].StoredKeys;
		}

		/// <summary>Inserts an object that is new, updates one that was read (by the key it was read with).</summary>
		public void SaveChanges(EntityObject entity)
		{
			var columns = Mapping.Columns(entity.GetType());
			var keys = KeyColumns(entity.GetType());
			var args = columns.Select(c => c.Key.GetValue(entity)).ToList();
			string table = Mapping.Quote(Mapping.Table(entity.GetType()));
			if (entity.Verified && entity.StoredKeys != null)
				Query("UPDATE " + table + " SET " + string.Join(", ", columns.Select((c, i) => Mapping.Quote(c.Value.ColumnName) + " = @p" + i))
					+ " WHERE " + KeyWhere(keys, args, entity.StoredKeys), args.ToArray());
			else
				Query("INSERT INTO " + table + " (" + string.Join(", ", columns.Select(c => Mapping.Quote(c.Value.ColumnName)))
					+ ") VALUES (" + string.Join(", ", columns.Select((c, i) => "@p" + i)) + ")", args.ToArray());
			entity.Verified = true;
			entity.StoredKeys = KeyValues(entity, keys);
		}

		public void DeleteEntity(EntityObject entity)
		{
			var keys = KeyColumns(entity.GetType());
			var args = new List<object>();
			string where = KeyWhere(keys, args, entity.StoredKeys ?? KeyValues(entity, keys));
			Query("DELETE FROM " + Mapping.Quote(Mapping.Table(entity.GetType())) + " WHERE " + where, args.ToArray());
			entity.Verified = false;
		}
	}

	public class CriteriaRetrieve
	{
		internal readonly Type EntityType;
		internal readonly List<Condition> Conditions = new List<Condition>();
		internal readonly List<string> Orders = new List<string>();

		public CriteriaRetrieve(Type entityType)
		{
			EntityType = entityType;
		}

		/// <summary>The most rows read; 0 is no limit.</summary>
		public int Top { get; set; }

		public Condition NewCondition()
		{
			var condition = new Condition(EntityType);
			Conditions.Add(condition);
			return condition;
		}

		public void OrderBy(string column, bool ascending)
		{
			Orders.Add(Mapping.Column(EntityType, column) + (ascending ? " ASC" : " DESC"));
		}
	}

	/// <summary>
	/// Its own terms are ANDed; the conditions made by its NewCondition() are ORed together as one
	/// more term. An empty column name adds no term.
	/// </summary>
	public class Condition
	{
		private readonly Type _EntityType;
		private readonly List<KeyValuePair<string, object>> _Terms = new List<KeyValuePair<string, object>>();
		private readonly List<Condition> _AnyOf = new List<Condition>();

		internal Condition(Type entityType)
		{
			_EntityType = entityType;
		}

		private void Add(string column, string format, object value)
		{
			if (string.IsNullOrEmpty(column)) return;
			_Terms.Add(new KeyValuePair<string, object>(string.Format(format, Mapping.Column(_EntityType, column)), value));
		}

		public void Equals(string column, object value) { Add(column, "{0} = {{0}}", value); }

		public void GreaterThan(string column, object value) { Add(column, "{0} > {{0}}", value); }

		public void LessThan(string column, object value) { Add(column, "{0} < {{0}}", value); }

		/// <summary>The column contains the text.</summary>
		public void Expression(string column, string text) { Add(column, "instr({0}, {{0}}) > 0", text); }

		public Condition NewCondition()
		{
			var condition = new Condition(_EntityType);
			_AnyOf.Add(condition);
			return condition;
		}

		internal string Sql(List<object> args)
		{
			var parts = new List<string>();
			foreach (var term in _Terms)
			{
				args.Add(term.Value);
				parts.Add(string.Format(term.Key, "@p" + (args.Count - 1)));
			}
			var any = _AnyOf.Select(c => c.Sql(args)).Where(s => s != "").ToList();
			if (any.Count > 0) parts.Add("(" + string.Join(" OR ", any) + ")");
			return parts.Count == 0 ? "" : "(" + string.Join(" AND ", parts) + ")";
		}
	}

	/// <summary>Reads the rows of a statement one by one, Top rows at most (0 = all).</summary>
	public class QueryRows
	{
		private readonly StreamContext _Trans;
		private List<object[]> _Rows = new List<object[]>();
		private int _Index;

		public QueryRows(StreamContext Trans)
		{
			_Trans = Trans;
		}

		public string CommandText { get; set; } = "";
		public int Top { get; set; }

		public void Open()
		{
			object[] args;
			_Rows = _Trans.Query(CommandText, _Trans.Bound.TryGetValue(CommandText, out args) ? args : new object[0]);
			if (Top > 0 && _Rows.Count > Top) _Rows.RemoveRange(Top, _Rows.Count - Top);
			_Index = 0;
		}

		public bool EOF { get { return _Index >= _Rows.Count; } }

		public object this[int i] { get { return _Rows[_Index][i]; } }

		public void MoveNext() { _Index++; }

		public void Close() { _Rows = new List<object[]>(); }
	}
}
