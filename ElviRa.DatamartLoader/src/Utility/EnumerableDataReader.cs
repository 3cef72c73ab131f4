/*
 * Presents a sequence of T as a forward-only IDataReader for consumers that take data readers. The
 * enumerator is obtained in the constructor, but the sequence advances only as Read is called.
 * Each successful Read rebuilds the field set from the current item, and field names, ordinals and
 * values all go through that field set. Disposing the reader disposes the enumerator.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace ElviRa.Morpheus.Utility {
    public class EnumerableDataReader<T> : IDataReader, IDisposable {
        private readonly IEnumerator<T> _enumerator;
        /// <summary>
        /// Built from default(T) before the first Read and again after the last one. This lets
        /// FieldCount and GetName be called before any row is read, for example when a consumer
        /// maps columns up front.
        /// </summary>
        private Properties _fields = new Properties<T>(default(T));

        public EnumerableDataReader(IEnumerable<T> data) {
            _enumerator = data.GetEnumerator();
        }

        public int FieldCount {
            get { return _fields.Count; }
        }

        /// <summary>
        /// Goes through the field set built for the current item, or for default(T) when no row is
        /// current.
        /// </summary>
        public string GetName(int i) {
            return _fields.GetName(i);
        }

        /// <summary>
        /// Two passes: an exact InvariantCulture match is tried first, then a case-insensitive one,
        /// so "id" finds a field named "ID" unless a field named exactly "id" also exists. An
        /// unknown name throws IndexOutOfRangeException.
        /// </summary>
        public int GetOrdinal(string name) {
            for(int i = 0; i < _fields.Count; i++) {
                if(name.Equals(_fields.GetName(i), StringComparison.InvariantCulture)) {
                    return i;
                }
            }
            for(int i = 0; i < _fields.Count; i++) {
                if(name.Equals(_fields.GetName(i), StringComparison.InvariantCultureIgnoreCase)) {
                    return i;
                }
            }
            throw new IndexOutOfRangeException("No such field name: " + name);
        }

        /// <summary>
        /// Returns false once the sequence is exhausted, after resetting the fields to default(T).
        /// </summary>
        bool IDataReader.Read() {
            if(_enumerator.MoveNext()) {
                _fields = new Properties<T>(_enumerator.Current);
                return true;
            }
            _fields = new Properties<T>(default(T));
            return false;
        }

        /// <summary>
        /// Reads from the field set built by the last Read, so the value reflects the current item
        /// only.
        /// </summary>
        object IDataRecord.GetValue(int i) {
            return _fields.GetValue(i);
        }

        void IDisposable.Dispose() {
            if(_enumerator != null){
                _enumerator.Dispose();
            }
        }

        string IDataRecord.GetDataTypeName(int i) {
            throw new NotImplementedException();
        }

        Type IDataRecord.GetFieldType(int i) {
            throw new NotImplementedException();
        }

        int IDataRecord.GetValues(object[] values) {
            throw new NotImplementedException();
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

        Guid IDataRecord.GetGuid(int i) {
            throw new NotImplementedException();
        }

        Int16 IDataRecord.GetInt16(int i) {
            throw new NotImplementedException();
        }

        Int32 IDataRecord.GetInt32(int i) {
            throw new NotImplementedException();
        }

        Int64 IDataRecord.GetInt64(int i) {
            throw new NotImplementedException();
        }

        float IDataRecord.GetFloat(int i) {
            throw new NotImplementedException();
        }

        double IDataRecord.GetDouble(int i) {
            throw new NotImplementedException();
        }

        string IDataRecord.GetString(int i) {
            throw new NotImplementedException();
        }

        Decimal IDataRecord.GetDecimal(int i) {
            throw new NotImplementedException();
        }

        DateTime IDataRecord.GetDateTime(int i) {
            throw new NotImplementedException();
        }

        IDataReader IDataRecord.GetData(int i) {
            throw new NotImplementedException();
        }

        bool IDataRecord.IsDBNull(int i) {
            throw new NotImplementedException();
        }

        object IDataRecord.this[int i] {
            get { throw new NotImplementedException(); }
        }

        object IDataRecord.this[string name] {
            get { throw new NotImplementedException(); }
        }

        void IDataReader.Close() {
            throw new NotImplementedException();
        }

        DataTable IDataReader.GetSchemaTable() {
            throw new NotImplementedException();
        }

        bool IDataReader.NextResult() {
            throw new NotImplementedException();
        }

        int IDataReader.Depth {
            get { throw new NotImplementedException(); }
        }

        bool IDataReader.IsClosed {
            get { throw new NotImplementedException(); }
        }

        int IDataReader.RecordsAffected {
            get { throw new NotImplementedException(); }
        }

    }
}
