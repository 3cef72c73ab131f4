/*
 * Two field configuration view models that pass a prepared model to the base class and differ only
 * in the localized heading each returns as WorkspaceMessage.
 */
using ElviRa.Web.Util;

namespace ElviRa.Web.Models.Visibility
{
    public class RequiredFieldConfigurationViewModel : FieldConfigurationViewModel
    {
        public RequiredFieldConfigurationViewModel(FieldConfiguration model, ILocalizer localizer) : base(model, localizer)
        {
        }

        public override string WorkspaceMessage => _localizer.Resolve("Menu'Admin'DisplayFields'RequiredFields");
    }

    /// <summary>
    /// Same shape as the required-fields model, but titled for global fields.
    /// </summary>
    public class GlobalFieldConfigurationViewModel : FieldConfigurationViewModel
    {
        public GlobalFieldConfigurationViewModel(FieldConfiguration model, ILocalizer localizer) : base(model, localizer)
        {
        }

        public override string WorkspaceMessage => _localizer.Resolve("Menu'Admin'DisplayFields'Global");
    }
}
