/*
 * Base processor contract: names the privilege a processor requires.
 */
namespace ElviRa.Web.Gadgets.Processors
{
    public interface IProcessor
    {
        string RequiredPrivilege { get; }
    }
}
