/*
 * Form model for sync settings; the copying constructor fills Enabled and Url from an
 * AgilitySyncConfiguration and leaves Success false.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using ElviRa.Web.DomainServices;

namespace ElviRa.Web.Models
{
    public class AgilitySyncConfigurationViewModel
    {
        public AgilitySyncConfigurationViewModel()
        {

        }

        public AgilitySyncConfigurationViewModel(AgilitySyncConfiguration configuration) : this()
        {
            Enabled = configuration.Enabled;
            Url = configuration.Url;
        }

        [DisplayName("Label'AgilitySyncEnabled")]
        public bool Enabled { get; set; }

        public bool Success { get; set; }

        /// <summary>
        /// The pattern accepts http or https, a host made of dot-separated word-or-hyphen labels,
        /// and an optional numeric port. It then requires exactly one path segment with no slash,
        /// question mark, hash, backslash or whitespace, plus an optional trailing slash. A second
        /// path segment fails validation.
        /// </summary>
        [DisplayName("Label'AgilitySyncUrl")]
        [Required(ErrorMessage = "Validation'Url'Required")]
        [RegularExpression(@"^https?:\/\/[\w-]+(\.[\w-]+)*(:[0-9]+)?\/[^\/?#\\\s]+\/?$",
            ErrorMessage = "Validation'Url'AppUrl")]
        public string Url { get; set; }
    }
}
