/*
 * Applies a non-generic dictionary of changes.
 */
using System.Collections;

namespace ElviRa.Web.MetaControllers
{
    public interface IUpdateController : IMetaController
    {
        void Update(IDictionary changes);
    }
}
