/*
 * Describes a panel type: id, config, type and name, configuration options and link, perspective
 * settings, URL and epic filter flags, and availability. Description and display title take an
 * ILocalizer, so the caller chooses the localizer on each call.
 */
namespace ElviRa.Web.Panels {
    using System;
    using ElviRa.Web.Models;
    using ElviRa.Web.Util;

    public interface IPanelType {
        Guid Id { get; }
        PanelConfig Config { get; }
        string Type { get; }
        string Name { get; }
        bool CanConfigure { get; }
        string ConfigureLink { get; }
        bool UseRoomPerspective { get; }
        Perspective Perspective { get; }
        string GetDescription(ILocalizer localizer);
        string GetDisplayTitle(ILocalizer localizer);
        bool CanConfigurePerspective { get; }
        bool CanConfigureSingleLevel { get; }
        bool HasUrl { get; }
        bool HasEpicTypeFilter { get; }
        bool IsAvailable { get; }
    }
}
