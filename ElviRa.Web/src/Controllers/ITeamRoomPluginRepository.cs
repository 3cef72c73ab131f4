/*
 * Registry of team room plugins. It registers and unregisters definitions, the latter by Guid,
 * installs, configures and uninstalls instances for a room oid, and lists definitions and
 * instances. It also has lookups for dynamic web panels and the progression board, plus Delivery
 * Insights API URLs, configuration state and management permission.
 */
using System;
using System.Collections.Generic;
using ElviRa.Web.Models.TeamRoom;

namespace ElviRa.Web.Controllers;

public interface ITeamRoomPluginRepository
{
    bool Register(PluginDefinition plugin);
    void Unregister(Guid pluginDefinitionId);
    /// <summary>
    /// Install returns a bool, while Configure and Uninstall return nothing.
    /// </summary>
    bool Install(string roomOid, PluginInstance plugin);
    void Configure(string roomOid, Guid instanceid, PluginInstance plugin);
    void Uninstall(string roomOid, Guid instanceid);
    /// <summary>
    /// This overload takes only the room oid, with no instance id.
    /// </summary>
    void Uninstall(string roomOid);
    IEnumerable<PluginInstance> GetInstances(string oidToken);
    IEnumerable<PluginDefinition> GetDefinitions();
    IEnumerable<PluginInstance> GetDynamicWebPanelInstances(string oidToken);
    PluginInstance GetProgressionBoardPluginInstance(string oidToken);
    Dictionary<string, string> GetDeliveryInsightsApiUrls();
    bool IsDeliveryInsightsConfigured();
    bool CanManageDeliveryInsights();
    PluginDefinition GetProgressionBoardPluginDefinition();
}
