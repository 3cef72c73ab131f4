/*
 * Reuses ProjectPathViewModel unchanged, restating its column-mapping data source attribute.
 */
using ElviRa.Web.Persistence.ColumnMapping;

namespace ElviRa.Web.Models
{
    [ColumnMappingDataSource(typeof(ProjectPathColumnMappingDataSource))]
    public class EpicProjectPathViewModel : ProjectPathViewModel
    {
    }
}
