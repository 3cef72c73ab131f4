/*
 * A renderable that holds child controls, added one at a time or as a params array.
 */
namespace ElviRa.Web.Controls;

public interface ICompositeRenderable : IRenderable
{
    void AddControl(params object[] controls);
    void AddControl(object control);
}
