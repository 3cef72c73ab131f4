using System.Diagnostics.CodeAnalysis;

namespace ElviRa.Web.Util.Filters
{
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    internal static partial class ApplicatorManager
    {

    }
}
