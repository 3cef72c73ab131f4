/*
 * Carries the chart type string for a bubble chart color setting.
 */
namespace ElviRa.Web.ModelBuilders.Reports {
    public class ColorModel {
        public string Type { get; set; }
    }
}
