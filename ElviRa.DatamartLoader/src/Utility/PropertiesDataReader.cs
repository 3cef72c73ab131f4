/*
 * Presents a sequence of PropertyBag rows as an IDataReader. The first row supplies the field
 * names and count even before Read is called. Each Read then advances a separate enumerator, which
 * starts again at that first row. Field names are resolved through GetName and GetOrdinal, and
 * values are read by position through GetValue.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace ElviRa.Morpheus.Utility
{
	public class PropertiesDataReader : IDataReader
	{
		readonly IEnumerator<PropertyBag> _enumerator;
		Properties _fields;

		public PropertiesDataReader(IEnumerable<PropertyBag> data)
		{
			// First throws on an empty sequence, and GetEnumerator walks the sequence again from
			// its start, so data must support being enumerated twice.
			_fields = data.First();
			_enumerator = data.GetEnumerator();
		}

		public int FieldCount { get { return _fields.Count; } }

		public string GetName(int i)
		{
			return _fields.GetName(i);
		}

		public int GetOrdinal(string name)
		{
			// An exact match wins; a case-insensitive match is taken only when none exists, so
			// "title" finds "Title" when no field is named exactly "title".
			for (var i = 0; i < _fields.Count; i++)
				if (name.Equals(_fields.GetName(i), StringComparison.InvariantCulture))
					return i;
			for (var i = 0; i < _fields.Count; i++)
				if (name.Equals(_fields.GetName(i), StringComparison.InvariantCultureIgnoreCase))
					return i;
			throw new IndexOutOfRangeException("No such field name: " + name);
		}

		bool IDataReader.Read()
		{
			if (_enumerator.MoveNext())
			{
				_fields = _enumerator.Current;
				return true;
			}
			// After the last row the current row is null, so field access fails from then on.
			_fields = null;
			return false;
		}

		object IDataRecord.GetValue(int i)
		{
			// Values are taken from the current row by position, so every row should list its
			// fields in the same order as the first row.
			return _fields.GetValue(i);
		}

		void IDisposable.Dispose()
		{
			if (_enumerator != null) _enumerator.Dispose();
		}

		string IDataRecord.GetDataTypeName(int i)
		{
			throw new NotImplementedException();
		}

		Type IDataRecord.GetFieldType(int i)
		{
			throw new NotImplementedException();
		}

		int IDataRecord.GetValues(object[] values)
		{
			throw new NotImplementedException();
		}

		bool IDataRecord.GetBoolean(int i)
		{
			throw new NotImplementedException();
		}

		byte IDataRecord.GetByte(int i)
		{
			throw new NotImplementedException();
		}

		long IDataRecord.GetBytes(int i, long fieldOffset, byte[] buffer, int bufferoffset, int length)
		{
			throw new NotImplementedException();
		}

		char IDataRecord.GetChar(int i)
		{
			throw new NotImplementedException();
		}

		long IDataRecord.GetChars(int i, long fieldoffset, char[] buffer, int bufferoffset, int length)
		{
			throw new NotImplementedException();
		}

		Guid IDataRecord.GetGuid(int i)
		{
			throw new NotImplementedException();
		}

		short IDataRecord.GetInt16(int i)
		{
			throw new NotImplementedException();
		}

		int IDataRecord.GetInt32(int i)
		{
			throw new NotImplementedException();
		}

		long IDataRecord.GetInt64(int i)
		{
			throw new NotImplementedException();
		}

		float IDataRecord.GetFloat(int i)
		{
			throw new NotImplementedException();
		}

		double IDataRecord.GetDouble(int i)
		{
			throw new NotImplementedException();
		}

		string IDataRecord.GetString(int i)
		{
			throw new NotImplementedException();
		}

		decimal IDataRecord.GetDecimal(int i)
		{
			throw new NotImplementedException();
		}

		DateTime IDataRecord.GetDateTime(int i)
		{
			throw new NotImplementedException();
		}

		IDataReader IDataRecord.GetData(int i)
		{
			throw new NotImplementedException();
		}

		bool IDataRecord.IsDBNull(int i)
		{
			throw new NotImplementedException();
		}

		object IDataRecord.this[int i]
		{
			get { throw new NotImplementedException(); }
		}

		object IDataRecord.this[string name]
		{
			get { throw new NotImplementedException(); }
		}

		void IDataReader.Close()
		{
			throw new NotImplementedException();
		}

		DataTable IDataReader.GetSchemaTable()
		{
			throw new NotImplementedException();
		}

		bool IDataReader.NextResult()
		{
			throw new NotImplementedException();
		}

		int IDataReader.Depth
		{
			get { throw new NotImplementedException(); }
		}

		bool IDataReader.IsClosed
		{
			get { throw new NotImplementedException(); }
		}

		int IDataReader.RecordsAffected
		{
			get { throw new NotImplementedException(); }
		}
	}
}
