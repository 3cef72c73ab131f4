/*
 * Settings common to the epic, request, story and task/test board services: customization key and
 * permission, board type, color-by relation, and card count and asset ID toggles.
 */
namespace ElviRa.Web.Gadgets.Boards
{
    public interface IBasicBoardService
    {
        string CustomizationKey { get; }
        bool CanMemberCustomizeBoard { get; }
        BoardType BoardType { get; }
        IAttributeDefinition ColorByRelation { get; }
        bool IsCardCountEnabled { get; }
        bool IsAssetIDEnabled { get; }
    }
}
