/*
 * Builds a fixed configuration for a floating Save/Cancel bar as an anonymous object and returns
 * the string that ToJsonString produces from it.
 */
using ElviRa.Utility.Extensions;
using ElviRa.Web.Controls;

namespace ElviRa.Web.Models.ActionMenus
{
    public static class FloatingActions
    {
        public static string Config()
        {
            // Each call builds a new anonymous object; both elements take their css class name
            // from ButtonClass.ButtonType, confirm for Save and cancel for Cancel.
            return new {
                color = "CenterScreen",
                delay = 500,
                elements = new object[] {
                    new { text = "Link'Save", toggle = "V1.Gadgets.Detail.FloatingGadgetSave", order = 13, css = ButtonClass.ButtonType.confirm.ClassName},
                    new { text = "Link'Cancel", toggle = "V1.True", order = 27, css = ButtonClass.ButtonType.cancel.ClassName }
                },
                position = new { top = 1 }
            }.ToJsonString();
        }
    }
}
