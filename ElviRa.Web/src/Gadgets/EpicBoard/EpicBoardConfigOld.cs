/*
 * Holds epic-board settings and writes them as one JSON object. The copy constructor gives the
 * copy its own WIP limit and cycle range objects. Relations and strings are shared by reference.
 * Serialize leaves out every null member and writes each relation as its Token. The group-by order
 * is written only alongside a group-by relation.
 */
using ElviRa.Utility;
using ElviRa.Web.Gadgets.StoryBoard;
using ElviRa.Web.Gadgets.TaskBoard;

namespace ElviRa.Web.Gadgets.EpicBoard {
    public class EpicBoardConfigOld : IJsonSerializable {
        /// <summary>
        /// Both objects start non-null, so a new config serializes the WipLimits and CycleRanges
        /// keys even when nothing else is set.
        /// </summary>
        public EpicBoardConfigOld() {
            WipLimitSettings = new WipLimitSettings();
            CycleRanges = new CycleRanges();
        }
        
        public EpicBoardConfigOld(EpicBoardConfigOld copyFrom)
            : this() {
            WipLimitSettings = new WipLimitSettings(copyFrom.WipLimitSettings);
            CycleRanges = new CycleRanges(copyFrom.CycleRanges);
            // Relations are shared by reference, not cloned, so the copy and the source point at
            // the same definitions.
            PivotRelation = copyFrom.PivotRelation;
            PolicyDescription = copyFrom.PolicyDescription;
            GroupByRelation = copyFrom.GroupByRelation;
            GroupByOrder = copyFrom.GroupByOrder;
            LeftSideColumnName = copyFrom.LeftSideColumnName;
            RightSideColumnName = copyFrom.RightSideColumnName;
            TabColumnName = copyFrom.TabColumnName;
        }
        
        public Order GroupByOrder { get; set; }

        public CycleRanges CycleRanges { get; set; }

        public IAttributeDefinition GroupByRelation { get; set; }

        public IAttributeDefinition PivotRelation { get; set; }

        public string PolicyDescription { get; set; }

        public WipLimitSettings WipLimitSettings { get; set; }

        public string LeftSideColumnName { get; set; }

        public string RightSideColumnName { get; set; }

        public string TabColumnName { get; set; }
        
        public void Serialize(JsonWriter jsonWriter) {
            jsonWriter.StartObject();
            // Setters accept null, so every member is checked before it is written.
            if(WipLimitSettings != null) {
                jsonWriter.Write("WipLimits", WipLimitSettings);
            }
            if(CycleRanges != null) {
                jsonWriter.Write("CycleRanges", CycleRanges);
            }
            if(PivotRelation != null) {
                jsonWriter.Write("PivotRelation", PivotRelation.Token);
            }
            if(PolicyDescription != null) {
                jsonWriter.Write("PolicyDescription", PolicyDescription);
            }
            if(LeftSideColumnName != null) {
                jsonWriter.Write("LeftSideColumnName", LeftSideColumnName);
            }
            if(RightSideColumnName != null) {
                jsonWriter.Write("RightSideColumnName", RightSideColumnName);
            }
            if(TabColumnName != null) {
                jsonWriter.Write("TabColumnName", TabColumnName);
            }
            if (GroupByRelation != null) {
                // The relation goes under the key "GroupByList". GroupByOrder sits inside this
                // check, so an order set without a relation is dropped from the JSON.
                jsonWriter.Write("GroupByList", GroupByRelation.Token);
                jsonWriter.Write("GroupByOrder", GroupByOrder);
            }
            jsonWriter.FinishObject();
        }
    }
}
