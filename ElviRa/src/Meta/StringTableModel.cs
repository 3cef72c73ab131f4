/*
 * Describes how strings, long strings and blobs are kept in side tables and builds the SQL pieces
 * that use them. These include statements that save a value and output its key, joins that fetch
 * the stored value into a query, a tracking procedure call, and for blobs a select of the blob
 * handle. The base model works on the String table, and subclasses swap the table, procedures and
 * save statement. Joins are cached in a caller-supplied map so one query reuses a single join for
 * the same source and name.
 */
using System;
using System.Collections;
using System.Data;
using ElviRa.Relational;

namespace ElviRa.Meta
{
	public class StringStoreModel
	{
		public static readonly string IDColumn = "ID";
		public static readonly string ValueColumn = "Value";
		public static readonly string DefinitionColumn = "Definition";
		public static readonly string StringIDColumn = "StringID";

		protected readonly string _name;
		protected readonly string _fkcolumn;

		public virtual string Table => "String";

		/// <summary>
		/// Hashes the text with the same stable hash SaveString uses and binds hash and text as
		/// batch parameters named through generate, so the procedure can return the key in id.
		/// </summary>
		public virtual Statement StringToKey(Batch batch, AliasGenerator generate, Variable id, string value)
		{
			ProcedureStatement save = new ProcedureStatement("_SaveHashedString");
			save.Parameter(batch.InputParameter(generate.Alias("hash"), DbType.Int32, HashCode.HashCharsStable(value)));
			save.Parameter(batch.InputParameter(generate.Alias("value"), DbType.StringFixedLength, value));
			save.OutputParameter(id);
			return save;
		}

		public StringStoreModel(string name, string fkcolumn)
		{
			_name = name;
			_fkcolumn = fkcolumn;
		}

		public FromClause.Field GetField(FromClause table, IDictionary map, AliasGenerator generate)
		{
			return JoinStrings(table, map, generate)[ValueColumn];
		}

		public FromClause.Field GetField(FromClause table, IDictionary map, AliasGenerator generate, LiteralExpression definition)
		{
			return JoinAssetStrings(table, map, generate, definition)[ValueColumn];
		}

		/// <summary>
		/// Left join to the String table, cached in map under the source table and alias; for
		/// example, name Title gives alias TitleString, and a second request returns the cached
		/// join instead of adding another.
		/// </summary>
		private JoinClause JoinStrings(FromClause table, IDictionary map, AliasGenerator generate)
		{
			string alias = _name + Table;

			Pair key = new Pair(table, alias);
			JoinClause? jstr = (JoinClause?) map[key];
			if (jstr == null)
			{
				jstr = table.LeftJoin(Table, generate.Alias(alias));
				jstr.OnFieldsEqual(IDColumn, _fkcolumn);
				map.Add(key, jstr);
			}

			return jstr;
		}

		/// <summary>
		/// Joins through the AssetString table limited to the given definition, then from that join
		/// to String on StringID; each step is cached in map, the second keyed by the first join,
		/// so it is reused only under the same asset join.
		/// </summary>
		private JoinClause JoinAssetStrings(FromClause table, IDictionary map, AliasGenerator generate, LiteralExpression definition)
		{
			string assetname = "Asset" + Table;
			string alias = _name + assetname;
			Pair key = new Pair(table, alias);
			JoinClause? jastr = (JoinClause?) map[key];
			if (jastr == null)
			{
				jastr = table.Join(assetname, generate.Alias(alias));
				jastr.OnFieldsEqual(IDColumn, IDColumn);
				jastr.OnFieldEqual(DefinitionColumn, definition);
				map.Add(key, jastr);
			}

			alias = _name + Table;
			key = new Pair(jastr, alias);
			JoinClause? jstr = (JoinClause?) map[key];
			if (jstr == null)
			{
				jstr = jastr.Join(Table, generate.Alias(alias));
				jstr.OnFieldsEqual(IDColumn, StringIDColumn);
				map.Add(key, jstr);
			}

			return jstr;
		}

		public Statement Track(Expression id, Expression definition, Expression stringID)
		{
			ProcedureStatement ts = new ProcedureStatement(TrackStringProc);
			ts.Parameter(id);
			ts.Parameter(definition);
			ts.Parameter(stringID);
			return ts;
		}

		protected virtual string TrackStringProc => "TrackString";
	}

	internal class LongStringStoreModel : StringStoreModel
	{
		public LongStringStoreModel(string name, string fkcolumn)
			: base(name, fkcolumn) { }

		public override string Table => "LongString";

		protected override string TrackStringProc => "TrackLongString";

		/// <summary>
		/// Long strings are saved without a hash, sending only the text as a variable-length
		/// string.
		/// </summary>
		public override Statement StringToKey(Batch batch, AliasGenerator generate, Variable id, string value)
		{
			ProcedureStatement save = new ProcedureStatement("_SaveLongString");
			save.Parameter(batch.InputParameter(generate.Alias("value"), DbType.String, value));
			save.OutputParameter(id);
			return save;
		}
	}

	internal class BlobStoreModel : StringStoreModel
	{
		private static readonly byte[] EmptyBlob = new byte[0];

		public static readonly string HashColumn = "Hash";
		public static readonly string ContentTypeColumn = "ContentType";

		public BlobStoreModel()
			: base(null, null) { }

		public BlobStoreModel(string name, string fkcolumn)
			: base(name, fkcolumn) { }

		public override string Table => "Blob";

		/// <summary>
		/// Inserts a Blob row whose Value starts as an empty byte array, passing id to the insert.
		/// </summary>
		public override Statement StringToKey(Batch batch, AliasGenerator generate, Variable id, string? value)
		{
			InsertStatement stat = new InsertStatement(Table, id);
			stat.Insert(ValueColumn, EmptyBlob);
			return stat;
		}

		public Statement StringToKey(Batch batch, AliasGenerator generate, int id, byte[] value, string contentType)
		{
			// Saves the content type through the string table first, so its id variable is set
			// before the returned update stores it with the bytes on the row with the given id.
			var contentTypeId = StringTable.SaveString(batch, contentType, generate.Alias("contentTypeId"));
			UpdateStatement stat = new UpdateStatement(Table, null);
			stat.Update(HashColumn, value);
			stat.Update(ContentTypeColumn, contentTypeId);
			stat.WhereFieldEqual(IDColumn, id);
			return stat;
		}

		public Statement GetBlobHandleStatement(Expression id, Variable handle)
		{
			SimpleSelectStatement select = new SimpleSelectStatement();
			FromClause table = select.From(Table);
			table.OnFieldEqual(IDColumn, id);
			select.Assign(handle, Expression.BlobHandle(table[ValueColumn]));
			return select;
		}
	}
}
