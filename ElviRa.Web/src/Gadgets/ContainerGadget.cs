/*
 * Renders a div of child gadgets named in container settings, skipping any whose visibility
 * predicate evaluates false. AddContentStubs applies the same filter but adds StubGadget
 * placeholders built from the current user's profile settings instead of the real gadgets.
 */
using System;
using ElviRa.Web.Controls;
using ElviRa.Web.Predicates;
using ElviRa.Web.Settings;

namespace ElviRa.Web.Gadgets
{
    [Settings(typeof(ContainerSettings))]
    public class ContainerGadget : Gadget
    {
        protected IContainerSettings Settings => (IContainerSettings)base.Settings;

        protected override ICompositeRenderable TopLevelElement
        {
            get
            {
                V1Div div = new V1Div();
                AddStandardAttributes(div);
                AddContents(div, Settings.Contents);
                return div;
            }
        }

        internal static void AddContents(V1Div div, ContainerContentSettingsSelfEnum contents)
        {
            foreach (IContainerContentSettings settings in contents)
            {
                if (!IsHidden(settings.VisiblePredicate))
                {
                    GadgetParameters gadparms = new GadgetParameters();
                    // The content path goes in as the "gadget" parameter, and the Gadget property
                    // of the parameters supplies the instance to add.
                    gadparms["gadget"] = settings.Content;
                    div.AddControl(gadparms.Gadget);
                }
            }
        }

        internal static void AddContentStubs(V1Div div, ContainerContentSettingsSelfEnum contents)
        {
            foreach (IContainerContentSettings settings in contents)
            {
                if (!IsHidden(settings.VisiblePredicate))
                {
                    // Stub settings are read from the current user's profile at the same content
                    // path that AddContents would render.
                    Gadget result = Create(typeof(StubGadget), Global.CurrentUserProfile[settings.Content].As<IStubSettings>(), null);
                    div.AddControl(result);
                }
            }
        }

        private static bool IsHidden(string visiblepredicatetoken)
        {
            // A null or empty predicate token means visible; otherwise the item is hidden only
            // when the predicate evaluates false.
            return !String.IsNullOrEmpty(visiblepredicatetoken) && !Predicate.EvaluateToken(visiblepredicatetoken);
        }
    }
}
