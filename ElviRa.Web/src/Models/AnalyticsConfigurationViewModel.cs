/*
 * Carries the analytics settings between a form and an AnalyticsConfiguration, whose four values
 * the second constructor copies. The annotations give key strings for labels and validation
 * messages, and Url and SigningKey are required.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using ElviRa.Web.DomainServices;

namespace ElviRa.Web.Models {
    public class AnalyticsConfigurationViewModel {

        public AnalyticsConfigurationViewModel() {
        }

        public AnalyticsConfigurationViewModel(AnalyticsConfiguration configuration) : this() {
            Enabled = configuration.Enabled;
            Url = configuration.Url;
            SigningKey = configuration.SigningKey;
            Success = configuration.Success;
        }

        [DisplayName("Label'AnalyticsEnabled")]
        public bool Enabled { get; set; }

        public bool Success { get; set; }

        [DisplayName("Label'AnalyticsUrl")]
        [Required(ErrorMessage = "Validation'Url'Required")]
        [RegularExpression(@"^https?:\/\/[\w-]+(\.[\w-]+)*(:[0-9]+)?\/[^\/?#\\\s]+\/?$",
            ErrorMessage = "Validation'Url'AppUrl")]
        public string Url { get; set; }

        [DisplayName("Label'AnalyticsSigningKey")]
        [Required(ErrorMessage = "Validation'SigningKey'Required")]
        public string SigningKey { get; set; }
    }
}
