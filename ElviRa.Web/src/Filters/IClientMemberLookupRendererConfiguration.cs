/*
 * Asset lookup renderer configuration with one added flag, showMyself.
 */
namespace ElviRa.Web.Filters
{
    public interface IClientMemberLookupRendererConfiguration:IClientAssetLookupRendererConfiguration
    {
        bool showMyself{ get; }
    }
}
