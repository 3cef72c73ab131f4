/*
 * Turns one result row of a query into the value of one selected attribute: each subclass holds
 * the column indexes it needs and GetValue reads them from the DataRow. Some subclasses return the
 * raw cell, and others convert it. A cell can pass through a transformer, or become an Oid built
 * from an id and an asset-type name resolved through the resolver. It can also become a formatted
 * number or string, a LongString carrying its id, or a blob that wraps the data store. A null key
 * or value column usually yields DB.Null or Oid.Null instead of a value.
 */
using System.Data;
using ElviRa.Data;
using ElviRa.Relational;
using ElviRa.Utility;

namespace ElviRa.Meta
{
	internal abstract class SelectedAttribute : ISelectedAttribute
	{
		/// <summary>
		/// Definition of the attribute being read; it may be null for selections that have none, as
		/// the nullable constructors allow.
		/// </summary>
		public readonly AttributeDefinition? AttributeDefinition;

		protected SelectedAttribute(AttributeDefinition? attribdef)
		{
			AttributeDefinition = attribdef;
		}

		/// <summary>
		/// Reads this attribute's value from row; of the subclasses here, only the blob selection
		/// uses store, wrapping it in its result.
		/// </summary>
		public abstract object GetValue(DataRow row, IDataStore store);
	}

	internal class SimpleSelectedAttribute : SelectedAttribute
	{
		private readonly SelectColumn _column;

		public SimpleSelectedAttribute(AttributeDefinition attribdef, SelectColumn column)
		: base(attribdef)
		{
			_column = column;
		}

		public override object GetValue(DataRow row, IDataStore store)
		{
			// Returns the cell unchanged, including DBNull when the column is empty.
			return row[_column.Index];
		}
	}

	internal class TransformSelectedAttribute : SimpleSelectedAttribute
	{
		private readonly ITransformer _fromDb;

		public TransformSelectedAttribute(AttributeDefinition attribdef, SelectColumn column, ITransformer fromDb)
		: base(attribdef, column)
		{
			_fromDb = fromDb;
		}

		public override object GetValue(DataRow row, IDataStore store)
		{
			// Reads the raw cell through the base class and hands it, DBNull included, to the
			// transformer.
			return _fromDb.Transform(base.GetValue(row, store));
		}
	}

	internal class ExecuteCheckSelectedAttribute : SimpleSelectedAttribute
	{
		private readonly SelectColumn _typeColumn;

		private readonly string _opName;
		private readonly INameResolver _resolver;

		public ExecuteCheckSelectedAttribute(AttributeDefinition attribdef, SelectColumn valueColumn, SelectColumn typeColumn, string opName, INameResolver resolver)
		: base(attribdef, valueColumn)
		{
			_typeColumn = typeColumn;
			_opName = opName;
			_resolver = resolver;
		}

		public override object GetValue(DataRow row, IDataStore store)
		{
			// The type column holds a name that the resolver maps to an AssetType; the value is
			// returned only when that type's named operation is licensed, otherwise the result is
			// the boxed boolean false.
			AssetType t = (AssetType) _resolver.ResolveName((string) row[_typeColumn.Index]);
			if (!t.GetOperation(_opName).IsLicensed) return false;
			return base.GetValue(row, store);
		}
	}

	internal class OidSelectedAttribute : SelectedAttribute
	{
		private readonly SelectColumn _idcolumn;
		private readonly SelectColumn _typecolumn;
		private readonly INameResolver _resolver;

		public OidSelectedAttribute(AttributeDefinition? attribdef, SelectColumn idcolumn, SelectColumn typecolumn, INameResolver resolver)
		: base(attribdef)
		{
			_idcolumn = idcolumn;
			_typecolumn = typecolumn;
			_resolver = resolver;
		}

		public override object GetValue(DataRow row, IDataStore store)
		{
			// Field<int?> yields null for a DBNull cell, so a missing id gives Oid.Null without
			// reading the type column.
			var id = row.Field<int?>(_idcolumn.Index);
			if (id == null)
				return Oid.Null;

			AssetType t = (AssetType) _resolver.ResolveName((string) row[_typecolumn.Index]);
			return new Oid(t, id.Value);
		}
	}

	internal class MultiTextAttribute : SelectedAttribute
	{
		private readonly SelectColumn _id;
		private readonly SelectColumn _value;

		public MultiTextAttribute(SelectColumn id, SelectColumn value, AttributeDefinition? attrDef) : base(attrDef)
		{
			_id = id;
			_value = value;
		}

		public override object GetValue(DataRow row, IDataStore store)
		{
			var id = row[_id.Index];
			return row[_value.Index];
		}
	}

	internal class MomentOidSelectedAttribute : SelectedAttribute
	{
		private readonly SelectColumn _idcolumn;
		private readonly SelectColumn _typecolumn;
		private readonly SelectColumn _momentcolumn;
		private readonly INameResolver _resolver;

		public MomentOidSelectedAttribute(AttributeDefinition? attribdef, SelectColumn idcolumn, SelectColumn typecolumn, SelectColumn momentcolumn, INameResolver resolver)
		: base(attribdef)
		{
			_idcolumn = idcolumn;
			_typecolumn = typecolumn;
			_momentcolumn = momentcolumn;
			_resolver = resolver;
		}

		public override object GetValue(DataRow row, IDataStore store)
		{
			var id = row.Field<int?>(_idcolumn.Index);
			if (id == null)
				return Oid.Null;

			AssetType t = (AssetType) _resolver.ResolveName((string) row[_typecolumn.Index]);
			// The moment may be null and is passed to the Oid as it is, so only the id decides
			// whether Oid.Null is returned.
			var moment = row.Field<int?>(_momentcolumn.Index);
			return new Oid(t, id.Value, moment);
		}
	}

	internal class AssetNumberSelectedAttribute : SelectedAttribute
	{
		private readonly SelectColumn _numbercolumn;
		private readonly SelectColumn _typecolumn;
		private readonly INameResolver _resolver;

		public AssetNumberSelectedAttribute(AttributeDefinition attribdef, SelectColumn idcolumn, SelectColumn typecolumn, INameResolver resolver)
		: base(attribdef)
		{
			_numbercolumn = idcolumn;
			_typecolumn = typecolumn;
			_resolver = resolver;
		}

		public override object GetValue(DataRow row, IDataStore store)
		{
			// A null number yields DB.Null before any type name is resolved.
			if (row.IsNull(_numbercolumn.Index)) return DB.Null;

			AssetType t = (AssetType) _resolver.ResolveName((string) row[_typecolumn.Index]);
			string? pattern = t.NumberPattern;
			// Types without their own pattern use five-digit zero padding, so number 42 becomes
			// "00042" and 123456 stays "123456".
			pattern ??= "{0:00000}";

			return string.Format(pattern, row[_numbercolumn.Index]);
		}
	}
	internal class FormattedSelectedAttribute : SelectedAttribute
	{
		private readonly SelectColumn _column;
		private readonly string _format;

		public FormattedSelectedAttribute(AttributeDefinition attribdef, SelectColumn column, string format)
		: base(attribdef)
		{
			_column = column;
			_format = format;
		}

		public override object GetValue(DataRow row, IDataStore store)
		{
			// A null cell gives DB.Null rather than the format applied to DBNull.
			if (row.IsNull(_column.Index)) return DB.Null;

			return string.Format(_format, row[_column.Index]);
		}
	}

	internal class NullSelectedAttribute : SelectedAttribute
	{
		public NullSelectedAttribute(AttributeDefinition attribdef)
		: base(attribdef)
		{
		}

		public override object GetValue(DataRow row, IDataStore store)
		{
			// Always DB.Null, whatever the row holds.
			return DB.Null;
		}
	}

	internal class LongStringSelectedAttribute : SelectedAttribute
	{
		private readonly SelectColumn _idcolumn;
		private readonly SelectColumn _valuecolumn;

		public LongStringSelectedAttribute(AttributeDefinition attribdef, SelectColumn idcolumn, SelectColumn valuecolumn)
		: base(attribdef)
		{
			_idcolumn = idcolumn;
			_valuecolumn = valuecolumn;
		}

		public override object GetValue(DataRow row, IDataStore store)
		{
			// Only the value column is null-checked; a non-null value is paired with the id from
			// the id column into a LongString.
			if (row.IsNull(_valuecolumn.Index)) return DB.Null;

			return new LongString((int) row[_idcolumn.Index], (string) row[_valuecolumn.Index]);
		}
	}

	internal class BlobSelectedAttribute : SelectedAttribute
	{
		private readonly string _tablename;
		private readonly string _columnname;
		private readonly SelectColumn _idcolumn;
		private readonly SelectColumn _handlecolumn;
		private readonly SelectColumn _sizecolumn;

		public BlobSelectedAttribute(AttributeDefinition atrtribdef, string tablename, string columnname, SelectColumn idcolumn, SelectColumn handlecolumn, SelectColumn sizecolumn)
		: base(atrtribdef)
		{
			_tablename = tablename;
			_columnname = columnname;
			_idcolumn = idcolumn;
			_handlecolumn = handlecolumn;
			_sizecolumn = sizecolumn;
		}

		public override object GetValue(DataRow row, IDataStore store)
		{
			// A null handle gives DB.Null; otherwise the table name, column name, id, raw handle
			// and size are packed into a BlobInfo and wrapped together with the store.
			if (row.IsNull(_handlecolumn.Index)) return DB.Null;

			return new DataStoreBlob(store, new BlobInfo(
				                                _tablename,
				                                _columnname,
				                                (int) row[_idcolumn.Index],
				                                row[_handlecolumn.Index],
				                                (int) row[_sizecolumn.Index]));
		}
	}
}
