/*
 * Renders a report gadget as an embedded filter gadget followed by a content div. The filter child
 * is created with the same settings and a "FromReport" flag. The content div receives stubs for
 * the settings' Contents only when the "ShowContents" parameter is true. The style-toggleable
 * subclass repeats the same steps with its own gadget type name and its style-toggleable filter
 * gadget.
 */
namespace ElviRa.Web.Gadgets {
    using Controls;
    using Settings;

    [Settings(typeof(ReportSettings))]
    public class ReportGadget : Gadget {
        protected override string GadgetType { get { return "ReportGadget"; } }

        protected override ICompositeRenderable TopLevelElement {
            get {
                var outerdiv = new V1Div();

                var gpr = new GadgetParameters();
                gpr["FromReport"] = true;
                // The child filter gadget shares this gadget's settings, so its filter items come
                // from the same report configuration.
                var gf = Create(typeof(ReportFilterGadget), Settings, gpr);
                outerdiv.AddControl(gf);

                AddStandardAttributes(outerdiv);

                SetParameters();
                var content = new V1Div("content");
                // Defaults to false when "ShowContents" is absent or not a bool, leaving the
                // content div empty.
                var shouldgetcontent = Parameters["ShowContents"] as bool? ?? false;
                if (shouldgetcontent) {
                    ContainerGadget.AddContentStubs(content, Settings.Contents);
                }
                outerdiv.AddControl(content);
                return outerdiv;
            }
        }

        protected IReportSettings Settings {
            get { return (IReportSettings) base.Settings; }
        }
    }

    [Settings(typeof(ReportSettings))]
    public class StyleToggleableReportGadget : ReportGadget {
        protected override string GadgetType
        {
            get { return "StyleToggleableReportGadget"; }
        }

        protected override ICompositeRenderable TopLevelElement
        {
            get {
                var outerdiv = new V1Div();

                var gpr = new GadgetParameters();
                gpr["FromReport"] = true;
                // The only step that differs from ReportGadget besides GadgetType: it builds the
                // filter gadget whose panel carries the closed-style toggle.
                var gf = Create(typeof(StyleToggleableReportFilterGadget), Settings, gpr);
                outerdiv.AddControl(gf);

                AddStandardAttributes(outerdiv);

                SetParameters();
                var content = new V1Div("content");
                var shouldgetcontent = Parameters["ShowContents"] as bool? ?? false;
                if (shouldgetcontent) {
                    ContainerGadget.AddContentStubs(content, Settings.Contents);
                }
                outerdiv.AddControl(content);
                return outerdiv;
            }
        }

        /// <summary>
        /// Re-exposes the inherited ReportGadget.Settings, which is already typed as
        /// IReportSettings.
        /// </summary>
        new protected IReportSettings Settings {
            get { return base.Settings; }
        }
    }
}
