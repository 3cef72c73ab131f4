/*
 * Specifies the OkrSession dimension from the OkrSession table. It carries the name, begin and end
 * dates, display id and asset state.
 */
using ElviRa.Morpheus.Specifications;

namespace ElviRa.Morpheus.Loaders {
    public static partial class Dim {
        public class OkrSession : DimensionSpecification {
            public OkrSession(Member member) : base("OkrSession") {
                SourceTables = new[] { "OkrSession" };

                AddStringField("Name", "OkrSession.Name");
                AddDateField("BeginDate", "OkrSession.BeginDate");
                AddDateField("EndDate", "OkrSession.EndDate");
                AddDisplayIdField("DisplayId", "OkrSession");
                // The date keys read the same source columns as the two dates above and are
                // excluded from ad hoc use.
                AddDateKeyField("BeginDateKey", "OkrSession.BeginDate").ExcludeFromAdHoc();
                AddDateKeyField("EndDateKey", "OkrSession.EndDate").ExcludeFromAdHoc();

                AddAssetState();
            }
        }
    }
}
