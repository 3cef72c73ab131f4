/*
 * Streams query results as indented JSON to a TextWriter. FromResults writes an outer array
 * holding one inner array per QueryResult. Each asset becomes an object with "_oid", one property
 * per attribute, one array per relation, and "_children" when there are children, with nested
 * assets written recursively. SerializeAttrValue maps each value by its runtime type. Disposing
 * the instance disposes the Json.NET writer.
 */
using System.Collections;
using System.IO;
using System.Collections.Generic;
using System;
using ElviRa.Data;
using ElviRa.Utility.Extensions;
using Newtonsoft.Json;

namespace ElviRa.StructuredQuery {
    public class Json : IDisposable {
        private readonly JsonWriter _writer;

        /// <summary>
        /// Copies the whole blob stream into memory before encoding, reading from the stream's
        /// current position.
        /// </summary>
        private static string BlobToBase64(Blob blob) {
            using(var memStream = new MemoryStream()) {
                blob.Data.CopyTo(memStream);
                return Convert.ToBase64String(memStream.ToArray());
            }
        }

        private void WriteProperty(string name, string value) {
            _writer.WritePropertyName(name);
            _writer.WriteValue(value);
        }

        private void WriteAssets(AssetList assets) {
            _writer.WriteStartArray();
            foreach(var asset in assets) {
                AssetToDict(asset);
            }
            _writer.WriteEndArray();
        }

        private void AssetToDict(Asset asset) {
            _writer.WriteStartObject();
            WriteProperty("_oid", asset.Oid.Token);
            WriteAttributes(asset.Attributes);
            WriteRelations(asset);
            WriteChildren(asset.Children);
            _writer.WriteEndObject();
        }

        private void WriteAttributes(IEnumerable<IAttribute> attributes) {
            foreach(var attr in attributes) {
                WriteAttribute(attr);
            }
        }

        private void WriteAttribute(IAttribute attr) {
            _writer.WritePropertyName(attr.Definition.Name);
            // Multivalue attributes always become arrays, even with zero or one value.
            if(attr.Definition.IsMultivalue) {
                SerializeAttrValues(attr.Values);
            } else {
                SerializeAttrValue(attr.Value);
            }
        }

        private void SerializeAttrValues(IEnumerable values) {
            _writer.WriteStartArray();
            foreach(var value in values) {
                SerializeAttrValue(value);
            }
            _writer.WriteEndArray();
        }

        private void WriteRelations(Asset asset) {
            // Every relation is written, including those whose related list is empty, which
            // produce an empty array.
            foreach(var rel in asset.Relations) {
                WriteRelatedAssets(rel.Name, asset.GetRelatedAssets(rel));
            }
        }

        private void WriteChildren(AssetList children) {
            // Unlike relations, "_children" is left out entirely when the list is null or empty.
            if(children != null && children.Count > 0) {
                WriteRelatedAssets("_children", children);
            }
        }

        private void WriteRelatedAssets(string name, AssetList assets) {
            _writer.WritePropertyName(name);
            WriteAssets(assets);
        }

        private void SerializeAttrValue(object value) {
            // Type checks run in order. DBNull becomes JSON null and a nested Asset is written as
            // a full object.
            if(value is DBNull) {
                _writer.WriteNull();
            } else if(value is DateTime) {
                // Dates are written as ISO 8601 strings through the ToIso8601 extension.
                _writer.WriteValue(((DateTime)value).ToIso8601());
            } else if(value is Oid) {
                WriteOid((Oid)value);
            } else if(value is Asset) {
                AssetToDict((Asset)value);
            } else if(value is Blob) {
                _writer.WriteValue(BlobToBase64((Blob)value));
            } else {
                // Every remaining value, numbers and booleans included, is written as a string.
                // Doubles are first narrowed to float, which prints fewer significant digits, for
                // example 1.0/3 prints as "0.3333333".
                if(value is double) {
                    value = (float)(double)value;
                }
                _writer.WriteValue(value.ToString());
            }
        }

        /// <summary>
        /// A bare Oid is written as an object holding only "_oid", the same identity shape an asset
        /// object starts with.
        /// </summary>
        private void WriteOid(Oid oid) {
            _writer.WriteStartObject();
            WriteProperty("_oid", oid.Token);
            _writer.WriteEndObject();
        }

        private void QueryResultToDicts(QueryResult result) {
            WriteAssets(result.Assets);
        }

        #region Public members

        public Json(TextWriter output) {
            var s = new JsonTextWriter(output);
            s.Formatting = Newtonsoft.Json.Formatting.Indented;
            _writer = s;
        }

        /// <summary>
        /// Results are not flattened. Two QueryResults give [[...],[...]].
        /// </summary>
        public void FromResults(IEnumerable<QueryResult> results) {
            _writer.WriteStartArray();
            foreach(var result in results) {
                QueryResultToDicts(result);
            }
            _writer.WriteEndArray();
        }
        #endregion

        /// <summary>
        /// Explicit implementation, so callers must cast to IDisposable or use a using block.
        /// </summary>
        void IDisposable.Dispose() {
            ((IDisposable)_writer).Dispose();
        }
    }

}
