/*
 * Manages the datamart's foreign keys around a load. Specifications registered through
 * RegisterForeignKey are kept in memory until CreateForeignKeys turns each into an alter table
 * statement. DropForeignKeys runs the embedded drop script instead.
 */
using System.Collections.Generic;
using log4net;
using ElviRa.Morpheus.Specifications;
using ElviRa.Morpheus.Utility;

namespace ElviRa.Morpheus
{
	public class Foreigner {
		private readonly DatamartConnection _connection;
		private readonly ILog _log;
		private IList<ForeignKeySpecification> _foreignKeys;

		public Foreigner(DatamartConnection connection, ILog log) {
			_foreignKeys = new List<ForeignKeySpecification>();
			_connection = connection;
			_log = log;
		}

		public void DropForeignKeys() {
			_connection.Execute(Commands.DropForeignKeys);
		}

		public void CreateForeignKeys() {
			foreach (var foreignKey in _foreignKeys) {
				// "with nocheck" adds the constraint without validating existing rows; column
				// lists are comma-joined, so columns A,B referencing X,Y become "foreign key (A,B)
				// references T(X,Y)".
				var sql = string.Format("alter table {0} with nocheck add constraint {1} foreign key ({2}) references {3}({4})",
					foreignKey.TableFullName, foreignKey.Name, foreignKey.ColumnNames.Join(","),
					foreignKey.ReferenceTableFullName, foreignKey.ReferenceColumnNames.Join(","));
				_log.Debug(sql);
				_connection.Execute(sql);
			}
		}

		public void RegisterForeignKey(ForeignKeySpecification fk) {
			_foreignKeys.Add(fk);
		}
	}
}
