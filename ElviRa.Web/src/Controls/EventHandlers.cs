/*
 * Lowercase HTML event attribute names for click, double-click and key press.
 */
namespace ElviRa.Web.Controls;

public static class EventHandlers
{
    public const string OnClick = "onclick";
    public const string OnDoubleClick = "ondblclick";
    public const string OnKeyPress = "onkeypress";
}
