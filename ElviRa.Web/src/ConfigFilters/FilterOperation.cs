/*
 * Comparison kinds a stored config filter can use: include or exclude, existence, find or
 * contains, ordered comparisons, and range.
 */
namespace ElviRa.Web.ConfigFilters;

public enum FilterOperation
{
    Include,
    Exclude,
    Exists,
    NotExists,
    Find,
    GreaterThan,
    GreaterThanOrEqualTo,
    LessThan,
    LessThanOrEqualTo,
    Range,
    Contains
}
