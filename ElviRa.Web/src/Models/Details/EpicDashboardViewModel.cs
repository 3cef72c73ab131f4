/*
 * Epic dashboard summary that adds an epic path and a colored type column to the numbered summary,
 * plus two fixed relation panes for sub-epics and scopes.
 */
using System;
using System.Web;

using ElviRa.Model;
using ElviRa.ServiceLocator;
using ElviRa.Localization;

using ElviRa.Web.Persistence.ColumnMapping;
using ElviRa.Retrieval;
using ElviRa.Web.Persistence;
using ElviRa.Web.Models.UI;

namespace ElviRa.Web.Models.Details { 
    [AssetType("Epic")]
    public class EpicDashboardViewModel : NumberedSummaryViewModel {
        [Column]
        public EpicPathViewModel EpicPath { get; set; }

        [Column]
        public ColoredListViewModel Type { get; set; }

        /// <summary>
        /// Builds a new relation from constant values on every read. Label holds a localization key
        /// string as it stands, unlike the Bundle fields that pass keys through the localizer, and
        /// GridProfilePath names the gadget profile used for its grid.
        /// </summary>
        public RelationViewModel EpicHierarchy
        {
            get
            {
                return new RelationViewModel
                {
                    Name = "EpicHierarchy",
                    Label = "AttributeDefinition'Subs:Epic'Epic",
                    GridProfilePath = "/Gadgets/EpicDashboard/EpicDashboardEpicHierarchyList/Gadget",
                    IsVisible = true,
                };
            }
        }

        /// <summary>
        /// Follows the same pattern as EpicHierarchy, pointing at the scope hierarchy list gadget.
        /// </summary>
        public RelationViewModel ScopeHierarchy
        {
            get
            {
                return new RelationViewModel
                {
                    Name = "ScopeHierarchy",
                    Label = "AttributeDefinition'Scopes'ScopeLabel",
                    GridProfilePath = "/Gadgets/EpicDashboard/EpicDashboardScopeHierarchyList/Gadget",
                    IsVisible = true,
                };
            }
        }
    }
}
