/*
 * Velocity display model: only Label and Description reach the JSON, because the value and period
 * sub-fields are marked JsonIgnore.
 */
using Newtonsoft.Json;
using ElviRa.Web.Persistence.ColumnMapping;

namespace ElviRa.Web.Models.UI
{
    [ColumnMappingDataSource( typeof(VelocityColumnMappingDataSource) )]
    public class VelocityViewModel
    {
        public string Label { get; set; }

        [JsonIgnore]
        public TextFieldViewModel ValueField { get; set; }

        [JsonIgnore]
        public DurationViewModel PeriodField { get; set; }

        public string Description { get; set; }
    }
}
