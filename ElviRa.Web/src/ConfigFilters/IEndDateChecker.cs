/*
 * Answers whether the attribute named by a token counts as an end date.
 */
namespace ElviRa.Web.ConfigFilters;

public interface IEndDateChecker
{
    bool IsEndDate(string attributeToken);
}
