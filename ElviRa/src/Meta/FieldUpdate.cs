/*
 * Holds, for one named field, the optional variables for its old and new values. Either one may
 * stay null, as HasOldValue and HasNewValue report.
 */
using Relational = ElviRa.Relational;

namespace ElviRa.Meta {
	public class FieldUpdate {
		public readonly string FieldName;
		Relational.Variable _oldvalue /*NULLABLE*/;
		Relational.Variable _newvalue /*NULLABLE*/;
		public FieldUpdate(string fieldname) {
			FieldName = fieldname;
		}
		public bool HasOldValue => _oldvalue != null;
		public Relational.Variable OldValue {
			get => _oldvalue;
			set => _oldvalue = value;
		}
		public bool HasNewValue => _newvalue != null;
		public Relational.Variable NewValue {
			get => _newvalue;
			set => _newvalue = value;
		}
	}
}
