/*
 * Pairs a translated inner field with the alias exposing it outward.
 */
using ElviRa.Relational;

namespace ElviRa.Data.Sql2k
{
	internal class Enlistment : FieldInfo {
		public readonly string Alias;

		public Enlistment(FieldInfo field, string alias) : base(field.TableAlias, field.ColumnName) {
			Alias = alias;
		}
	}
}
