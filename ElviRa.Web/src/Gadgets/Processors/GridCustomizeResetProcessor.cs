/*
 * Resets the current user's grid customization by passing the profile at the gadget's settings
 * ProfilePath to GridProfileReset.
 */
using ElviRa.Profile;
using ElviRa.Web.Util;

namespace ElviRa.Web.Gadgets.Processors {
    public class GridCustomizeResetProcessor : GadgetParameterConsumerProcessor {
        public override string PropertyName => "CustomizeReset";

        protected override void InternalProcess(GadgetParameters parms, object obj) {
            IProfile userProfile = Global.CurrentUserProfile[parms.Settings.ProfilePath];
            GridProfileReset.Execute(userProfile);
        }
    }
}
