/*
 * Gives a floating entity page its content renderers, the names in Uses, and the floating action
 * configuration for a given context Oid.
 */
namespace ElviRa.Web.MetaRender {
    using System.Collections.Generic;
    using ElviRa.Web.Gadgets;
    using ElviRa.Web.MetaControllers;

    public interface IFloatEntityPageController : IMetaController {
        FloatGadgetActionItemImpl GetFloatingActionConfig(Oid contextOid);
        IEnumerable<IRenderer> Contents { get; }
        IEnumerable<string> Uses { get; }
    }
}
