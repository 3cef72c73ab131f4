/*
 * Loads the SystemConfig table into a name-to-value map held as a snapshot. The base class gets a
 * loader that resolves a data store and calls LoadData. SetValue and RemoveValue change the table,
 * then call Invalidate on the snapshot.
 */
using System;
using System.Collections.Generic;
using System.Data;
using ElviRa.SystemConfig;
using ElviRa.Data;
using ElviRa.Relational;
using ElviRa.Utility;

namespace ElviRa.SystemConfig
{
	public class SystemConfigLoader : Threadsafe.Snapshot<ISystemConfigData>
	{
		public SystemConfigLoader(ILocatorFor<IDataStore> dataStoreLocator) : base(() => LoadData(dataStoreLocator.Resolve()))
		{
		}

		public static ISystemConfigData LoadData(IDataStore dataStore)
		{
			var query = new SimpleSelectStatement();
			var from = query.From("SystemConfig");
			var nameCol = query.Select(from["Name"]);
			var valueCol = query.Select(from["Value"]);
			// Rows with a null Value are skipped, so such names are absent from the map.
			query.Where(from["Value"].IsNotNull());
			dataStore.Execute(new Batch { Statements = { query } });

			DataColumn nameColAbsolute = query.Result.Columns[nameCol.Index];
			DataColumn valueColAbsolute = query.Result.Columns[valueCol.Index];

			var keyValues = new SystemConfigData();
			// Dictionary.Add throws if two rows share the same Name.
			foreach (DataRow row in query.Result.Rows)
			{
				keyValues.Add((String)row[nameColAbsolute], (String)row[valueColAbsolute]);
			}
			return keyValues;
		}

		public void SetValue(String name, String value, IDataStore dataStore)
		{
			// Name is the key column and Value the column written for that key.
			var query = new UpdateOrInsertStatement("SystemConfig");
			query.Key("Name", name);
			query.Update("Value", value);
			dataStore.Execute(new Batch { Statements = {query}});
			Invalidate();
		}

		public void RemoveValue(String name, IDataStore dataStore)
		{
			var query = new DeleteStatement("SystemConfig");
			query.WhereFieldEqual("Name", name);
			dataStore.Execute(new Batch { Statements = { query } });
			Invalidate();
		}


		private class SystemConfigData : Dictionary<String, String>, ISystemConfigData
		{
			/// <summary>
			/// A missing name gives null instead of throwing, which the reader turns into the
			/// caller's default.
			/// </summary>
			String ISystemConfigData.this[String name]
			{
				get
				{
					String value;
          TryGetValue(name, out value);
					return value;
				}
			}
		}
	}
}
