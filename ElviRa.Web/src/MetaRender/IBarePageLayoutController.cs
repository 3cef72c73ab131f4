using ElviRa.Web.MetaControllers;

namespace ElviRa.Web.MetaRender
{
    /// <summary>
    /// Layout controller of the bare page: no sidebar and no project bar, only the content.
    /// </summary>
    public interface IBarePageLayoutController : IPageLayoutController
    {
    }
}
