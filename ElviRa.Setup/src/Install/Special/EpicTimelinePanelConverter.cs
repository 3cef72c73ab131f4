/*
 * Renames panel type "epic-timeline" to "roadmapping" in every RoomConfiguration row of
 * dbo.Config. It reads all rows into memory, deserializes each JSON value into
 * PlanningRoomConfiguration, and changes the matching panels. It writes back only the rows that
 * changed, as indented JSON, and reports the Instance of each row it saves.
 */
using System.Data.SqlClient;
using System.IO;
using Newtonsoft.Json;
using System.Text;
using System.Collections.Generic;
using System.Globalization;
using ElviRa.Utility.Extensions;
using System.Linq;

namespace ElviRa.Setup.Install.Special
{
	public class EpicTimelinePanelConverter : DataConverterBase
	{
		const string retreive_sql = @"
			select [Instance], [Value]
			from [dbo].[Config]
			where Type = 'RoomConfiguration'";

		const string update_sql = @"
				UPDATE Config
				SET Value = @value
				WHERE Instance = @id AND Type = 'RoomConfiguration'
			";

		public EpicTimelinePanelConverter(object connection) : base(connection) {}

		protected override void Convert()
		{
			RetreiveConfigRows()
				.Select(t => new { key = t.Key, config = DeserializeJson<PlanningRoomConfiguration>(t.Value) })
				.ForEach(row =>
				{
					var config = row.config;
					bool shouldSave = false;

					foreach (var panel in config.InstalledPanels)
					{
						if (panel.Type == "epic-timeline")
						{
							panel.Type = "roadmapping";
							shouldSave = true;
						}
					}

					// Rows with no panel of the old type are not written at all.
					if (shouldSave)
					{
						var key = row.key;
						var value = SerializeJson(config);
						SaveConfigRow(key, value);
						RaiseProgress("Saved row with id: {0}", row.key);
					}
				});
		}

		/// <summary>
		/// The rows are read into a list and the reader is closed before any update runs. A
		/// SqlConnection cannot run a second command while a reader is open on it unless MARS is
		/// enabled.
		/// </summary>
		IEnumerable<KeyValuePair<string, string>> RetreiveConfigRows()
		{
			var retreivedRows = new List<KeyValuePair<string, string>>();

			using (var sc = CreateSqlCommand(retreive_sql))
			using (var dr = sc.ExecuteReader())
			{
				while (dr.Read())
				{
					retreivedRows.Add(new KeyValuePair<string, string>((string)dr["Instance"], (string)dr["Value"]));
				}
				dr.Close();
			}

			return retreivedRows;
		}

		T DeserializeJson<T>(string json)
		{
			// JSON properties that the model does not declare are ignored on read, so only the
			// members of PlanningRoomConfiguration are written back.
			var settings = new JsonSerializerSettings()
			{
				MissingMemberHandling = MissingMemberHandling.Ignore,
			};
			return JsonConvert.DeserializeObject<T>(json, settings);
		}

		string SerializeJson<T>(T poco)
		{
			var serializer = new JsonSerializer() {Formatting = Formatting.Indented};

			var jsonBuilder = new StringBuilder(255);
			// The invariant culture keeps number and date formatting the same on every machine.
			using (var sw = new StringWriter(jsonBuilder, CultureInfo.InvariantCulture))
			using (var jw = new JsonTextWriter(sw))
			{
				jw.Formatting = serializer.Formatting;
				serializer.Serialize(jw, poco);
			}
			return jsonBuilder.ToString();
		}

		/// <summary>
		/// Updates the RoomConfiguration Config row with that Instance.
		/// </summary>
		void SaveConfigRow(string id, string serializedPoco)
		{
			// Both the Instance and the Type filter are needed, because the same Instance could
			// also appear under other config types.
			using (var sc = CreateSqlCommand(update_sql))
			{
				sc.Parameters.AddWithValue("id", id);
				sc.Parameters.AddWithValue("value", serializedPoco);

				sc.ExecuteNonQuery();
			}
		}
	}
}
