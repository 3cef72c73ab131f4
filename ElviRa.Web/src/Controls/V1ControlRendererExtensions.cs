namespace ElviRa.Web.Controls
{
    /// <summary>
    /// Instance form of Widget.HookEvent for the V1 renderers: the event name is given without
    /// its "on" prefix ("click", "change").
    /// </summary>
    public static class V1ControlRendererExtensions
    {
        public static void HookEvent(this V1ControlRenderer control, string eventname, string code)
        {
            Widget.HookEvent(control, eventname, code);
        }

        public static void HookEvent(this V1Link control, string eventname, string code)
        {
            Widget.HookEvent(control, eventname, code);
        }
    }
}
