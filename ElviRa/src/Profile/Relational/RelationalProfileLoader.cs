/*
 * Loads profile values from two tables in a single batch: ProfileName maps integer ids to segment
 * names, and ProfileValue stores each value under a binary path made of 4-byte big-endian name
 * ids. When the root is longer than one character, only values whose binary path lies from the
 * root's binary form (inclusive) up to a bound computed by a database function (exclusive) are
 * fetched. The root's own segments are then stripped, so each value reaches the callback with a
 * path relative to the profile root.
 */
using System.Collections.Generic;
using System.Data;
using ElviRa.Data;
using ElviRa.Relational;

namespace ElviRa.Profile.Relational {
    public sealed class NamespaceInfo {
        public static string Namespace { get { return typeof(NamespaceInfo).Namespace; } }
    }

    public class RelationalProfileLoader : ProfileLoader {
        private readonly IDataStore _ds;
        private readonly string _root;
        private readonly int _rootDepth;

        public RelationalProfileLoader(IDataStore ds, string root) {
            _ds = ds;
            _root = root;

            _rootDepth = 0;
            // A root of "/" or "" has depth 0. Otherwise each '/' counts one segment, so "/a/b"
            // has depth 2, which is the number of leading 4-byte ids skipped in each binary path.
            var characters = root.Length > 1 ? root : "";
            foreach(var t in characters)
            {
                if(t == '/') _rootDepth += 1;
            }
        }

        public override void Load(LoadValueDelegate loadValue) {
            DataRowCollection nameRows; int nameIdIndex, nameValueIndex; DataRowCollection valueRows; int valuePathIndex, valueValueIndex;
            FetchData(out nameRows, out nameIdIndex, out nameValueIndex, out valueRows, out valuePathIndex, out valueValueIndex);

            var nameById = new Dictionary<int, string>(nameRows.Count);
            foreach(DataRow row in nameRows) {
                // Dictionary.Add throws if the name table contains the same id twice.
                nameById.Add((int)row[nameIdIndex], (string)row[nameValueIndex]);
            }

            foreach(DataRow row in valueRows) {
                var binPath = (byte[])row[valuePathIndex];
                var value = (string)row[valueValueIndex];
                var names = ResolveBinPath(binPath, nameById);
                loadValue(ProfilePath.GetAbsolute(names), value);
            }
        }

        private void FetchData(out DataRowCollection nameRows, out int nameIdIndex, out int nameValueIndex, out DataRowCollection valueRows, out int valuePathIndex, out int valueValueIndex) {
            var batch = new Batch();

            var names = new SimpleSelectStatement();
            var ns = names.From("ProfileName");
            var nameId = names.Select(ns["ID"], "ID");
            var nameValue = names.Select(ns["Name"], "Name");
            batch.Statements.Add(names);

            // The stored procedure converts the root string to its binary path form inside the
            // database, and writes the result into a batch variable that the later statements use.
            var rootPathStr = batch.InputParameter("rootPath", DbType.StringFixedLength, _root);
            var rootPathBin = batch.Variable("binRootPath", DbType.Binary);
            var toBin = new ProcedureStatement("Profile_PathStrToBin");
            toBin.Parameter(rootPathStr);
            toBin.OutputParameter(rootPathBin);
            batch.Statements.Add(toBin);

            var upperBound = batch.Variable("upperBound", DbType.Binary, Expression.Function("dbo.Profile_PathUpperBound", rootPathBin));

            var values = new SimpleSelectStatement();
            var vs = values.From("ProfileValue");
            var valuePath = vs["Path"];
            var valueValue = vs["Value"];
            var valuePathField = values.Select(valuePath, "Path");
            var valueValueField = values.Select(valueValue, "Value");

            // For "/" or "" no filter is added and every stored value is loaded.
            if(_root.Length > 1) {
                values.Where(Predicate.And(
                    Predicate.LessOrEqual(rootPathBin, valuePath),
                    Predicate.LessThan(valuePath, upperBound)
                    ));
            }

            batch.Statements.Add(values);
            
            _ds.Execute(batch);

            // Column indexes are only known once the batch has executed, which is why they are
            // read here rather than when the select is built.
            nameRows = names.Result.Rows; nameIdIndex = nameId.Index; nameValueIndex = nameValue.Index;
            valueRows = values.Result.Rows; valuePathIndex = valuePathField.Index; valueValueIndex = valueValueField.Index;
        }

        string[] ResolveBinPath(byte[] binPath, IDictionary<int, string> names) {
            // For example, a 12-byte path with a root depth of 1 gives depth 2, reading ids from
            // bytes 4–7 and 8–11.
            var depth = binPath.Length / 4 - _rootDepth;
            var result = new string[depth];
            for(var i = 0; i < depth; i++) {
                var index = (_rootDepth + i) * 4;
                // The four bytes are combined big-endian into one int. An id missing from the
                // names table throws KeyNotFoundException.
                var id = binPath[index] << 24 | binPath[index + 1] << 16 | binPath[index + 2] << 8 | binPath[index + 3];
                var name = names[id];
                result[i] = name;
            }
            return result;
        }
    }
}
