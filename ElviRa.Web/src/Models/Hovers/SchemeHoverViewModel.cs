/*
 * Holds the hover fields for Scheme assets. The owning scope's name is read as an attribute and
 * then presented through a computed Name field.
 */
using ElviRa.Localization;
using ElviRa.Retrieval;
using ElviRa.ServiceLocator;
using ElviRa.Web.Models.UI;
using ElviRa.Web.Persistence.ColumnMapping;

namespace ElviRa.Web.Models.Hovers
{
    [AssetType("Scheme")]
    public class SchemeHoverViewModel
    {
        [Oid]
        public string OidToken { get; set; }
        
        [AttributeDefinition("OwnedByScope.Name")]
        public string DisplayName { get; set; }

        /// <summary>
        /// Builds a new visible text field on every read, labelled with the localized
        /// Title'Project'Workspace key and valued with DisplayName.
        /// </summary>
        public TextFieldViewModel Name
        {
            get
            {
                return new TextFieldViewModel
                {
                    IsVisible = true,
                    Label = Locator.Resolve<ILocalizerResolver>().Resolve("Title'Project'Workspace"),
                    Value = DisplayName
                };
            }
        }
    }
}
