/*
 * Reconciles object and column metadata records, read and written through AdHoc, with the table
 * descriptors from the registry. Synchronize looks up each registered table's existing object
 * record by object name and inserts one when none exists. It then reconciles that table's columns:
 * missing column records are inserted, existing ones are left unchanged, and records for columns
 * the descriptor no longer lists are removed. Per-table counts are summed through ObjectStats and
 * logged once at the end.
 */
using System.Collections.Generic;

namespace ElviRa.Morpheus.Analytics
{
    public class TableSyncronizer
    {
        private readonly AdHoc _adhoc;
        private readonly log4net.ILog _log;
        private readonly DescriptorRegistry _registry;
        public TableSyncronizer(AdHoc adhoc, log4net.ILog log, DescriptorRegistry registry)
        {
            _adhoc = adhoc;
            _log = log;
            _registry = registry;
        }

        public void Synchronize()
        {
            var descriptors = _adhoc.GetExistingObjects();
            _log.DebugFormat("Found {0} existing object records", descriptors.Count);

            ObjectStats stats = default(ObjectStats);

            foreach (var table in _registry.Descriptors())
            {
                // The lookup by object name gives the existing ID, or null when there is no
                // record, and each table's counts are added to the running total.
                stats += InsertOrUpdate(table, descriptors[table.ObjectName]);
            }

            _log.InfoFormat("Inserted {0}, Updated {1} Object Metadata Records", stats.Inserted, stats.Updated);
        }

        private struct ObjectStats
        {
            public int Updated;
            public int Inserted;

            public static ObjectStats operator +(ObjectStats a, ObjectStats b)
            {
                return new ObjectStats { Inserted = a.Inserted + b.Inserted, Updated = a.Updated + b.Updated };
            }
        }

        private ObjectStats InsertOrUpdate(TableDescriptor table, int? tableID)
        {
            var stats = new ObjectStats();

            if (tableID != null)
            {
                _log.DebugFormat("Object Metadata existed for '{0}' (ID {1}) no changes made", table.ObjectName, tableID.Value);
                // Counted as updated although nothing is written to the object record; its columns
                // are still reconciled below.
                stats.Updated++;
            }
            else
            {
                tableID = _adhoc.InsertObject(table);
                _log.DebugFormat("Added Object Metadata record for '{0}'", table.ObjectName);
                stats.Inserted++;
            }

            // tableID is non-null here on both paths, because the insert branch assigns it.
            UpdateColumns(tableID.Value, table.GetColumns());

            return stats;
        }

        private void UpdateColumns(int tableID, IEnumerable<ColumnDescriptor> columns)
        {
            var descriptors = _adhoc.GetExistingColumns(tableID);

            foreach (var column in columns)
            {
                InsertOrUpdate(tableID, column, descriptors[column.ColumnName]);
                // Removing each listed name leaves only records for columns the descriptor no
                // longer has, and the next loop deletes them.
                descriptors.Remove(column.ColumnName);
            }

            foreach (var pair in descriptors)
            {
                _log.DebugFormat("\tRemoving Column {0} from table", pair.Key, tableID);
                _adhoc.RemoveColumn(pair.Value);
            }
        }

        private void InsertOrUpdate(int tableID, ColumnDescriptor column, int? columnID)
        {
            if (columnID != null)
            {
                // An existing column record is kept as is, so a changed definition is not written
                // back.
                return;
            }

            // A column with an explicit definition or type goes through the raw insert, and any
            // other column uses the plain insert.
            if (column.Definition != null || column.ColumnType != null)
            {
                _adhoc.InsertColumnRaw(tableID, column);
            }
            else
            {
                _adhoc.InsertColumn(tableID, column);
            }
        }
    }
}
