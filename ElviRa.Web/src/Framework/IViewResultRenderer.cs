/*
 * Renders an MVC view result for a given controller and returns the output as a string.
 */
using System.Web.Mvc;
using ElviRa.Web.Controls;

namespace ElviRa.Web.Framework {
    public interface IViewResultRenderer {
        string Render(ControllerBase controller, ViewResultBase viewResultBase);
    }
}
