/*
 * Turns a ControlInfo into a renderer, export text or data, or an editability answer;
 * GetNeededAttributes takes the smaller ControlInfoLight instead.
 */
using ElviRa.Web.Controls;

namespace ElviRa.Web.ControlManager;

public interface IControlBuilder
{
    V1ControlRenderer GetRenderableControl(ControlInfo info);
    string GetExportText(ControlInfo info);
    object GetExportData(ControlInfo info);
    AttributeSelection GetNeededAttributes(ControlInfoLight dietInfo);
    bool IsEditable(ControlInfo info);
}
