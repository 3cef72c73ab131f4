/*
 * API-facing panel management for a planning room context string: list available and installed
 * panels, install by type, and update or uninstall by panel Guid.
 */
using System;
using System.Collections.Generic;
using ElviRa.Web.Models.Api;

namespace ElviRa.Web.DomainServices {
    public interface IPlanningRoomPanelApiService {
        IEnumerable<PanelDefinitionModel> GetAvailablePanels(string roomContext);

        IEnumerable<InstalledPanelModel> GetInstalledPanels(string roomContext);

        /// <summary>
        /// Install and Update both return the resulting installed panel model and take the same
        /// update payload.
        /// </summary>
        InstalledPanelModel Install(string roomContext, string type, PanelConfigUpdateModel panelConfig);

        void Uninstall(string roomContext, Guid panelId);

        InstalledPanelModel Update(string roomContext, Guid panelId, PanelConfigUpdateModel panelConfig);
    }
}
