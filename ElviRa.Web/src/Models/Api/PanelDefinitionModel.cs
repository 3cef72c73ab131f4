/*
 * API view of a panel type that the room offers, telling the client whether it is installed,
 * configurable, and allowed to be added again.
 */
using System.Linq;
using ElviRa.Web.Panels;
using ElviRa.Web.Util;

namespace ElviRa.Web.Models.Api {
    public class PanelDefinitionModel {
        public string Name { get; set; }
        public string Type { get; set; }
        public string Description { get; set; }

        public bool CanConfigure { get; set; }

        public bool CanInstallAnother { get; set; }

        public bool AlreadyInstalled { get; set; }

        public PanelDefinitionModel(IPanelType panelType, RoomConfiguration roomConfig, ILocalizer localizer) {
            Name = panelType.Name;
            Type = panelType.Type;
            Description = panelType.GetDescription(localizer);
            AlreadyInstalled = roomConfig.InstalledPanels.Any(instance => instance.Type == panelType.Type);
            // A type can be added again when it is limitless or not yet installed, so an installed
            // type that is not limitless cannot.
            CanInstallAnother = roomConfig.LimitlessPanels().Contains(panelType.Type) || !AlreadyInstalled;
            CanConfigure = panelType.CanConfigure;
        }
    }
}
