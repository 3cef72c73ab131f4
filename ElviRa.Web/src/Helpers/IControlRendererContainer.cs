/*
 * Generic container that renders read-only text, editable text and pick list controls.
 */
using ElviRa.Web.Controls;
using ElviRa.Web.Models;

namespace ElviRa.Web.Helpers
{
    public interface IControlRendererContainer<T>
    {
        void RenderText(Field<string> control);
        void RenderPickList(PickList control);
        void RenderEditText(Field<string> control);
    }
}
