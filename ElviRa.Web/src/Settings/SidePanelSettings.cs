/*
 * Holds a user's side panel choices. The open tab is stored as a raw string under
 * SidePanel/OpenTab in the user profile. The ShouldShow methods decide which panels apply to a
 * detail view model type: delivery progress and delivery insights for story and defect summaries,
 * and epic delivery progress for epic summaries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElviRa.Web.Config.Profile;
using ElviRa.Web.Models.Details;

namespace ElviRa.Web.Settings
{
    public class SidePanelSettings : ISidePanelSettings
    {
        private readonly UserProfile _userProfile;
        private readonly List<Type> _deliveryProgressValidModelTypes = new List<Type> {
            typeof(StorySummaryViewModel),
            typeof(DefectSummaryViewModel)
        };
        private readonly List<Type> _epicDeliveryProgressValidModelTypes = new List<Type> { typeof(EpicSummaryViewModel) };
        private readonly List<Type> _deliveryInsightsValidModelTypes = new List<Type> {
            typeof(StorySummaryViewModel),
            typeof(DefectSummaryViewModel)
        };

        public SidePanelSettings(UserProfile userProfile)
        {
            _userProfile = userProfile;
        }

        public string OpenTab
        {
            get { return _userProfile["SidePanel/OpenTab"].Value; }
            set { _userProfile["SidePanel/OpenTab"].Value = value; }
        }

        public bool ShouldShowDeliveryProgress(Type modelType)
        {
            // List.Contains compares Type objects by equality, so a subclass of a listed model
            // type does not match.
            return _deliveryProgressValidModelTypes.Contains(modelType);
        }

        public bool ShouldShowEpicDeliveryProgress(Type modelType)
        {
            return _epicDeliveryProgressValidModelTypes.Contains(modelType);
        }
        public bool ShouldShowDeliveryInsights(Type modelType)
        {
            return _deliveryInsightsValidModelTypes.Contains(modelType);
        }
    }
}
