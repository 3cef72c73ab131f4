/*
 * Setter-only hook through which an IMetaModel is supplied.
 */
using ElviRa.Meta;

namespace ElviRa.Web.Injection
{
    public interface INeedMetaModel
    {
        IMetaModel MetaModel { set; }
    }
}
