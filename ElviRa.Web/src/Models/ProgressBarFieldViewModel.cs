/*
 * A progress bar field bound through ProgressBarMappingDataSource. Its visibility and HasValue
 * both depend only on whether Value is null, so the field shows exactly when it has a value.
 */
using Newtonsoft.Json;
using ElviRa.Web.Models.UI;
using ElviRa.Web.Persistence.ColumnMapping;

namespace ElviRa.Web.Models
{
    [ColumnMappingDataSource(typeof(ProgressBarMappingDataSource))]
    public class ProgressBarFieldViewModel : IField
    {
        /// <summary>
        /// Value is left out of Json.NET output. The getter-only IsVisible and HasValue derived
        /// from it are still serialized.
        /// </summary>
        [JsonIgnore]
        public object Value { get; set; }

        public double Width { get; set; }

        public string ClassNames { get; set; }

        public string Label { get; set; }

        /// <summary>
        /// A Value of zero or an empty string still counts as visible; only null hides the field.
        /// </summary>
        public bool IsVisible
        {
            get { return Value != null; }
        }

        public bool IsImportant { get; set; }

        public string Name { get; set; }
        public string Description { get; set; }
        public string Token { get; set; }

        public bool HasValue
        {
            get { return Value != null; }
        }

        public string Url { get; set; }
        public string Title { get; set; }
        public double GoalProgress { get; set; }
        public bool ShowGoal { get; set; }

        public bool IsDeferred { get; set; }

        /// <summary>
        /// The constant "ProgressBar" identifies this field kind.
        /// </summary>
        public string FieldType
        {
            get
            {
                return "ProgressBar";
            }
        }
    }
}
