/*
 * Supplies a repeater's title and content renderers; IMetaController is named by its full
 * namespace.
 */
namespace ElviRa.Web.MetaRender {
    using System.Collections.Generic;
    using ElviRa.Web.Controls;

    public interface IMultiValueRepeaterController : ElviRa.Web.MetaControllers.IMetaController {
        IEnumerable<IRenderer> Contents {get;}
        string Title {get;}
    }
}
