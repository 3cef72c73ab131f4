/*
 * Converts an operation name to FilterOperation. The TryParse result is ignored, so an
 * unrecognised or null string yields the enum's default value.
 */
using ElviRa.Meta;
using ElviRa.Web.Filters;

namespace ElviRa.Web.ConfigFilters
{
    public static class FilterOperationParser
    {
        public static FilterOperation Parse(string filterOperationString)
        {
            FilterOperation operationAsEnum;
            System.Enum.TryParse <FilterOperation>(filterOperationString, out operationAsEnum);

            return operationAsEnum;
        }
    }
}
