/*
 * Walks a DataRowCollection in order, turning the Key and Value columns of each row into a
 * Template, one per GetNextTemplate call. Once every row is used it returns null. Dispose has
 * nothing to release.
 */
using System.Data;
using ElviRa.Localization;

namespace ElviRa.Web.Util.Localization {
    public class TableTemplateSet : ITemplateSet {
        private readonly DataRowCollection _data;
        private int _current;

        public TableTemplateSet(DataRowCollection data) {
            _data = data;
        }

        public void Dispose() {}

        public Template GetNextTemplate() {
            if (_current >= _data.Count) {
                return null;
            }

            DataRow row = _data[_current];
            var tag = (string) row["Key"];
            var value = (string) row["Value"];
            var template = new Template(tag, value);
            // The index moves on only after the row is read, so if a cast throws, the same row
            // stays current.
            _current++;
            return template;
        }
    }
}
