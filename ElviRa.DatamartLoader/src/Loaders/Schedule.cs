/*
 * Specifies the Schedule dimension from the Schedule and BaseAsset tables. TimeboxLength and
 * TimeboxGap are copied as VarChar(100) text under the names IterationLength and IterationGap,
 * which Project reads back by those names.
 */
using System.Data;
using ElviRa.Morpheus.Specifications;

namespace ElviRa.Morpheus.Loaders
{
    public static partial class Dim
    {
        public class Schedule : DimensionSpecification
        {
            public Schedule(Member member)
                : base("Schedule")
            {
                SourceTables = new[] { "Schedule", "BaseAsset" };

                AddStringField("Name", "BaseAsset.Name");
                AddNativeField("IterationLength", "Schedule.TimeboxLength", SqlDbType.VarChar, 100);
                AddNativeField("IterationGap", "Schedule.TimeboxGap", SqlDbType.VarChar, 100);
                AddInstigatorNames(member["Name"]);
            }
        }
    }
}
