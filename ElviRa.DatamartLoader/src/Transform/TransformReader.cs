/*
 * Wraps an IDataReader and appends computed columns after its own, so consumers see the inner
 * fields followed by one field per registered extension. Moving between rows and disposal go
 * straight to the inner reader. Each extension value comes from calling its parameterless function
 * at the moment the value is read, so that function must look at whatever state reflects the
 * current row. Register extensions before a consumer reads FieldCount or ordinals, because each
 * Extend call widens the record.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace ElviRa.Morpheus.Transform {
    public class TransformReader : IDataReader {
        private readonly IDataReader _innerReader;

        private readonly IList<Extension> _extensions = new List<Extension>();

        public TransformReader(IDataReader innerReader) {
            _innerReader = innerReader;
        }

        /// <summary>
        /// The order of calls fixes ordinals: the k-th extension, counting from zero, sits at inner
        /// FieldCount + k. Names are not checked for duplicates.
        /// </summary>
        public void Extend<T>(string columnName, Func<T> getValue) {
            _extensions.Add(new Extension<T>(columnName, getValue));
        }

        bool IDataReader.Read() {
            return _innerReader.Read();
        }

        int IDataRecord.FieldCount {
            get { return _innerReader.FieldCount + _extensions.Count; }
        }

        /// <summary>
        /// Extensions are searched first with case-sensitive equality, so one sharing a name with
        /// an inner column hides it; other names go to the inner reader. Example: 3 inner fields
        /// and a second extension named "Total" give ordinal 4.
        /// </summary>
        int IDataRecord.GetOrdinal(string name) {
            for(int i = 0; i < _extensions.Count; i++) {
                if(_extensions[i].Name == name) {
                    return i + _innerReader.FieldCount;
                }
            }
            return _innerReader.GetOrdinal(name);
        }

        /// <summary>
        /// Ordinals at or above the inner FieldCount are shifted down to index the extension list:
        /// with 3 inner fields, ordinal 3 is extension 0.
        /// </summary>
        string IDataRecord.GetName(int i) {
            if(i < _innerReader.FieldCount) {
                return _innerReader.GetName(i);
            }
            return _extensions[i - _innerReader.FieldCount].Name;
        }

        public object GetValue(int i) {
            if(i < _innerReader.FieldCount) {
                return _innerReader.GetValue(i);
            }
            return _extensions[i - _innerReader.FieldCount].GetValue();
        }

        object IDataRecord.this[int i] {
            get { return GetValue(i); }
        }

        /// <summary>
        /// A null extension result arrives as DBNull.Value and the cast throws
        /// InvalidCastException, so this suits only extensions returning non-null strings.
        /// </summary>
        string IDataRecord.GetString(int i) {
            if(i < _innerReader.FieldCount) {
                return _innerReader.GetString(i);
            }
            return (string)_extensions[i - _innerReader.FieldCount].GetValue();
        }

        /// <summary>
        /// Extension values follow the inner fields while the array has room. With 3 inner fields,
        /// 2 extensions and a length-4 array, extension 0 goes in slot 3 and the method returns 4.
        /// </summary>
        int IDataRecord.GetValues(object[] values) {
            int count = _innerReader.GetValues(values);
            for(int i = _innerReader.FieldCount, j = 0; i < values.Length && j < _extensions.Count; ++i, ++j) {
                values[i] = _extensions[j].GetValue();
                ++count;
            }
            return count;
        }

        bool IDataReader.IsClosed {
            get { return _innerReader.IsClosed; }
        }

        int IDataReader.Depth {
            get { throw new NotImplementedException(); }
        }

        int IDataReader.RecordsAffected {
            get { throw new NotImplementedException(); }
        }

        DataTable IDataReader.GetSchemaTable() {
            throw new NotImplementedException();
        }

        bool IDataReader.NextResult() {
            throw new NotImplementedException();
        }

        void IDataReader.Close() {
            throw new NotImplementedException();
        }

        Type IDataRecord.GetFieldType(int i) {
            throw new NotImplementedException();
        }

        string IDataRecord.GetDataTypeName(int i) {
            throw new NotImplementedException();
        }

        bool IDataRecord.IsDBNull(int i) {
            throw new NotImplementedException();
        }

        object IDataRecord.this[string name] {
            get { throw new NotImplementedException(); }
        }

        bool IDataRecord.GetBoolean(int i) {
            throw new NotImplementedException();
        }

        byte IDataRecord.GetByte(int i) {
            throw new NotImplementedException();
        }

        long IDataRecord.GetBytes(int i, long fieldOffset, byte[] buffer, int bufferoffset, int length) {
            throw new NotImplementedException();
        }

        char IDataRecord.GetChar(int i) {
            throw new NotImplementedException();
        }

        long IDataRecord.GetChars(int i, long fieldoffset, char[] buffer, int bufferoffset, int length) {
            throw new NotImplementedException();
        }

        IDataReader IDataRecord.GetData(int i) {
            throw new NotImplementedException();
        }

        DateTime IDataRecord.GetDateTime(int i) {
            throw new NotImplementedException();
        }

        decimal IDataRecord.GetDecimal(int i) {
            throw new NotImplementedException();
        }

        double IDataRecord.GetDouble(int i) {
            throw new NotImplementedException();
        }

        float IDataRecord.GetFloat(int i) {
            throw new NotImplementedException();
        }

        Guid IDataRecord.GetGuid(int i) {
            throw new NotImplementedException();
        }

        short IDataRecord.GetInt16(int i) {
            throw new NotImplementedException();
        }

        int IDataRecord.GetInt32(int i) {
            throw new NotImplementedException();
        }

        long IDataRecord.GetInt64(int i) {
            throw new NotImplementedException();
        }

        void IDisposable.Dispose() {
            _innerReader.Dispose();
        }

        /// <summary>
        /// Boxes each result, maps null to DBNull.Value, and wraps any exception from the function
        /// in one naming the column, with the original kept as inner exception. The function runs
        /// anew on every read.
        /// </summary>
        private class Extension<T> : Extension {
            protected Func<T> _getValue;

            public Extension(string name, Func<T> getValue) {
                Name = name;
                _getValue = getValue;
            }

            public string Name { get; private set; }
            public object GetValue() { 
                try {
                    return (object)_getValue() ?? DBNull.Value;
                }
                catch(Exception ex) {
                    throw new Exception("Column=" + Name, ex);
                }
            }
        }

        /// <summary>
        /// Non-generic view letting extensions of different value types share one list.
        /// </summary>
        private interface Extension {
            string Name { get; }
            object GetValue();
        }
    }
}
