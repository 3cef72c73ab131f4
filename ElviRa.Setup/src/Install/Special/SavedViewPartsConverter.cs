/*
 * Rewrites the JSON of every PublishedPayload row whose Type is SavedView. Convert loads all such
 * rows into memory and deserializes each Value into a top-level dictionary. It passes that
 * dictionary to ConvertSavedView and writes the reserialized result back only when that method
 * returns non-null. The base ConvertSavedView always returns null, so this class changes nothing
 * on its own; subclasses override it to say how a saved view is reshaped.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace ElviRa.Setup.Install.Special
{
    public class SavedViewPartsConverter : DataConverterBase
    {
        private struct PublishedPayload
        {
            public Guid ID;
            public string Value;
        }

        private const string retrieve_published_payloads_sql = @"
			select [ID], [Value]
			from [dbo].[PublishedPayload]
			where Type = 'SavedView'";

        private const string update_published_payload_sql = @"
			update [dbo].[PublishedPayload]
			set Value = @payload
			where ID = @ID
		";

        public SavedViewPartsConverter(object connection) : base(connection)
        {
        }

        protected override void Convert()
        {
            foreach (PublishedPayload payload in FetchPublishedPayloads())
            {
                Dictionary<string, object> deserialized = JsonConvert.DeserializeObject<Dictionary<string, object>>(payload.Value);
                // A Value holding the JSON literal null deserializes to null, and that row is
                // skipped.
                if(deserialized != null)
                {
                    IDictionary<string, object> result = ConvertSavedView(deserialized);
                    if (result != null)
                    {
                        string serialized = JsonConvert.SerializeObject(result);
                        UpdatePublishedPayload(payload.ID.ToString(), serialized);
                    }
                }
            }
        }

        /// <summary>
        /// Hook for subclasses: return the changed dictionary to have it saved, or null to leave
        /// the row untouched.
        /// </summary>
        public virtual IDictionary<string, object> ConvertSavedView(IDictionary<string, object> savedView)
        {
            return null;
        }

        private IEnumerable<PublishedPayload> FetchPublishedPayloads()
        {
            // All rows are collected and the reader closed before Convert issues any update
            // command.
            List<PublishedPayload> results = new List<PublishedPayload>();
            using (SqlCommand command = CreateSqlCommand(retrieve_published_payloads_sql))
            {
                using (SqlDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        results.Add(new PublishedPayload {
                            ID = (Guid)reader["ID"],
                            Value = (string)reader["Value"]
                        });
                    }
                    reader.Close();
                }
            }
            return results;
        }

        private void UpdatePublishedPayload(string ID, string value) {
            using (SqlCommand command = CreateSqlCommand(update_published_payload_sql)) {
                // The Guid ID arrives here in its string form.
                command.Parameters.AddWithValue("ID", ID);
                command.Parameters.AddWithValue("payload", value);
                command.ExecuteNonQuery();
            }
        }
    }
}
