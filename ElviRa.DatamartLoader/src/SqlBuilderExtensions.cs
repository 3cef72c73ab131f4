/*
 * Fluent helpers that append SQL clauses to a ParameterizedSql through its + operator, keeping
 * each value beside its ? placeholder. Audit joins select rows whose audit range covers a
 * LastAuditID. The date helpers shift UTC times by a timezone offset given in hours.
 */
using ElviRa.Morpheus.Configuration;
using ElviRa.Morpheus.Sql;

namespace ElviRa.Morpheus {
	public static class SqlBuilderExtensions {
		public static ParameterizedSql FromDay(this string sql, float timezoneOffset, Moment moment, int dayLimit) {
			return FromDay(new ParameterizedSql(sql), timezoneOffset, moment, dayLimit);
		}

		public static ParameterizedSql FromDay(this ParameterizedSql sql, float timezoneOffset, Moment moment, int dayLimit) {
			// Wraps the LastAuditIDs command as a derived table aliased Day, carrying its
			// parameters along.
			return sql + "from (" + Commands.LastAuditIDs(timezoneOffset, moment, dayLimit) + ") Day";
		}

		public static ParameterizedSql AndDateKeyAtLeast(this string sql, int minDateKey) {
			return AndDateKeyAtLeast(new ParameterizedSql(sql), minDateKey);
		}

		public static ParameterizedSql AndDateKeyAtLeast(this ParameterizedSql sql, int minDateKey) {
			return sql + new ParameterizedSql("and DateKey>=?", minDateKey);
		}

		public static ParameterizedSql GetLocalDate(this ParameterizedSql sql, float timezoneOffset) {
			return sql + new ParameterizedSql("DateAdd(hh, ?, GETUTCDATE())", timezoneOffset);
		}

		/// <summary>
		/// Matches rows whose audit range covers LastAuditID, with a null AuditEnd read as
		/// 2000000000; an open row with AuditBegin 10 matches any LastAuditID from 10 to
		/// 1999999999.
		/// </summary>
		public static ParameterizedSql JoinByAudit(this ParameterizedSql sql, string table, string alias) {
			string join =
				string.Format(
					"join {0} {1} on {1}.AuditBegin<=LastAuditID and LastAuditID<isnull({1}.AuditEnd,2000000000)",
					table, alias
					);
			return sql + join;
		}

		public static ParameterizedSql JoinByIdAndAudit(this ParameterizedSql sql, string table, string alias, string id) {
			string join =
				string.Format(
					"join {0} {1} on {1}.AuditBegin<=LastAuditID and LastAuditID<isnull({1}.AuditEnd,2000000000) and {1}.ID={2}",
					table, alias, id
					);
			return sql + join;
		}

		public static ParameterizedSql Where(this ParameterizedSql sql, string condition) {
			return sql + ("where " + condition);
		}

		public static ParameterizedSql And(this ParameterizedSql sql, string condition) {
			// Falls back to Where when no code exists yet, so the first condition gets the where
			// keyword.
			return string.IsNullOrEmpty(sql.Code) ? sql.Where(condition) : sql + ("and " + condition);
		}

		public static string NotClosed(this string baseAssetAlias) {
			// Treats an AssetState below 128 as not closed.
			return baseAssetAlias + ".AssetState < 128";
		}

		public static ParameterizedSql AndAuditWithinRetention(
		this string sql, string auditColumn, float timezoneOffset, Moment moment, int retentionDays) {

			// Keeps rows whose audit column is at least the first Audit ID whose local day is more
			// than retentionDays before the local day of the moment's audit. Days are counted from
			// a fixed base date, and local time adds the offset in hours. For example, with moment
			// day 1000 and 30 retention days, audits from day 971 onward are kept.
			string condition = string.Format(
				@" and {0} >= (
				select min(ID) from Audit 
				where DateDiff(D, '2002-10-01', DateAdd(hh, ?, ChangeDateUTC))
				> (select DateDiff(D, '2002-10-01', DateAdd(hh, ?, ChangeDateUTC)) from Audit where ID = ?) 
				- ?)",
				auditColumn);
			// The four values fill the placeholders in order: offset, offset, moment Id, retention
			// days.
			return (ParameterizedSql) sql + new ParameterizedSql(condition, timezoneOffset, timezoneOffset, moment.Id,
				retentionDays);
		}
	}
}
