/*
 * Works out a three-way capacity-planning level from whether two meta-model asset types are
 * visible, and turns planning on or off by showing or hiding the "Capacity" type. Level reads
 * IsCapacityPlanningEnabled first and checks "Team" visibility only when capacity is visible.
 * Nothing is cached here: each read asks the visibility manager again, so the result follows
 * whatever state that manager holds.
 */
using System.Web;
using ElviRa.Meta;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.Util
{
    public class CapacityLevelManager : ICapacityLevelManager
    {
        private readonly IVisibilityManager _visibilityManager;
        private readonly IMetaModel _metaModel;

        public CapacityLevelManager(IVisibilityManager visibilityManager, IMetaModel metaModel)
        {
            _visibilityManager = visibilityManager;
            _metaModel = metaModel;
        }

        /// <summary>
        /// Capacity hidden gives Off whatever Team's visibility is. Capacity visible with Team
        /// hidden gives ByMember, and with both visible it gives ByMemberByTeam.
        /// </summary>
        public CapacityLevel Level
        {
            get
            {
                if (IsCapacityPlanningEnabled)
                {
                    var teamType = _metaModel.GetAssetType("Team");
                    var teamIsVisible = _visibilityManager.IsVisible(teamType);

                    if (teamIsVisible)
                    {
                        return CapacityLevel.ByMemberByTeam;
                    }
                    return CapacityLevel.ByMember;
                }

                return CapacityLevel.Off;
            }
        }

        public bool IsCapacityPlanningEnabled
        {
            get
            {
                var capType = _metaModel.GetAssetType("Capacity");
                return _visibilityManager.IsVisible(capType);
            }
            // Setting true shows the "Capacity" asset type and false hides it, so this setter is
            // what moves Level between Off and one of the two enabled levels.
            set
            {
                var capType = _metaModel.GetAssetType("Capacity");

                if (value)
                {
                    _visibilityManager.Show(capType);
                }
                else
                {
                    _visibilityManager.Hide(capType);
                }
            }
        }
    }
}
