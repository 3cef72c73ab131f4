/*
 * Renders a reports icon link that opens a floating popup with an embedded load trend report. The
 * click script picks the member, team or total report from the keys in the parameters and builds
 * the report's JSON parameters by joining strings. The URL resolver turns these into a report URL,
 * which goes with a title to the floating gadget script.
 */
using System;
using System.Collections;
using System.Web.UI;
using Newtonsoft.Json;
using ElviRa.Localization;
using ElviRa.ServiceLocator;
using ElviRa.Web.Controls;
using ElviRa.Web.MetaRender;
using ElviRa.Web.Models;

namespace ElviRa.Web.Gadgets
{
    public class LoadTrendGraphIcon : V1ControlRenderer
    {
        /// <summary>
        /// Keys read are Member, Team, MemberName, TeamName, startTimebox and endTimebox;
        /// GetOnClick also writes Entity into this same dictionary.
        /// </summary>
        private readonly IDictionary _parameters;
        private readonly string _containerEntityId;
        private readonly string _title;

        private readonly IScriptSite _scriptSite;
        protected readonly ILocalizerResolver Localizer;

        public LoadTrendGraphIcon(IDictionary parameters, string containerEntityId, string title, IScriptSite scriptSite, ILocalizerResolver localizer)
        {
            _parameters = parameters;
            _containerEntityId = containerEntityId;
            _title = title;
            _scriptSite = scriptSite;
            Localizer = localizer;
        }

        protected override HtmlTextWriterTag Tag
        {
            get { return HtmlTextWriterTag.Img; }
        }


        public override void Render(HtmlTextWriter writer)
        {
                // The javascript:void(0) href keeps the link from navigating, so only the onClick
                // script acts.
                var wrapperEle = new V1Link() { Href = "javascript:void(0);" };
                wrapperEle.Attributes.Add("onClick", GetOnClick());
                wrapperEle.Attributes.Add("title", _title);
                var icon = new IconModel("reports-icon");
                wrapperEle.AddControl(new V1Svg(icon));
                wrapperEle.Render(writer);
        }

        private string GetOnClick()
        {
            // parms refers to the constructor's dictionary, so setting Entity changes the caller's
            // dictionary too.
            var parms = _parameters;
            parms["Entity"] = _containerEntityId;
            var embeddedReportUrl = "";
            var title = "";

            string strJsonParameters = "{ ";
            // Member is checked before Team, so when both are present the member report is used
            // and the team still goes into its parameters. With only Team=T, startTimebox=A and
            // endTimebox=B, the string becomes { "team"  : "T", "startTimebox" : "A", "endTimebox"
            // : "B" }.
            if (parms.Contains("Member"))
            {
                strJsonParameters = strJsonParameters + "\"member\" : \"" + parms["Member"] + "\", ";
                strJsonParameters = strJsonParameters + "\"team\" : \"" + parms["Team"] + "\", ";
                strJsonParameters = strJsonParameters + "\"startTimebox\" : \"" + parms["startTimebox"] + "\", ";
                strJsonParameters = strJsonParameters + "\"endTimebox\" : \"" + parms["endTimebox"] + "\" }";

                // Every branch asks for the GetReport action of the Report controller in the Redux
                // area, with autoRun and embedded both true.
                embeddedReportUrl =
                    Locator.Resolve<IUrlResolver>().MvcAction("GetReport", "Report", new
                    {
                        reportName = "MemberLoadTrendMember",
                        area = "Redux",
                        parameters = strJsonParameters,
                        options = JsonConvert.SerializeObject(new { autoRun = true, embedded = true })
                    });

                title = Localizer.Resolve("CapacityPlanningMemberLoadTrendGraph'Title") + " " + parms["MemberName"];
            }
            else if (parms.Contains("Team"))
            {
                strJsonParameters = strJsonParameters + "\"team\"  : \"" + parms["Team"] + "\", ";
                strJsonParameters = strJsonParameters + "\"startTimebox\" : \"" + parms["startTimebox"] + "\", ";
                strJsonParameters = strJsonParameters + "\"endTimebox\" : \"" + parms["endTimebox"] + "\" }";

                embeddedReportUrl =
                    Locator.Resolve<IUrlResolver>().MvcAction("GetReport", "Report", new
                    {
                        reportName = "MemberLoadTrendTeam",
                        area = "Redux",
                        options = JsonConvert.SerializeObject(new { autoRun = true, embedded = true }),
                        parameters = strJsonParameters
                    });

                title = Localizer.Resolve("CapacityPlanningTeamLoadTrendGraph'Title") + " " + parms["TeamName"];
            }
            else
            {
                strJsonParameters = strJsonParameters + "\"startTimebox\" : \"" + parms["startTimebox"] + "\", ";
                strJsonParameters = strJsonParameters + "\"endTimebox\" : \"" + parms["endTimebox"] + "\" }";

                embeddedReportUrl =
                    Locator.Resolve<IUrlResolver>().MvcAction("GetReport", "Report", new
                    {
                        reportName = "MemberLoadTrendTotal",
                        area = "Redux",
                        parameters = strJsonParameters,
                        options = JsonConvert.SerializeObject(new { autoRun = true, embedded = true })
                    });

                title = "CapacityPlanningTotalLoadTrendGraph'Title";
            }

            // The floating gadget script is registered before the call that uses it. The two #
            // markers take the report URL and the title; the popup is 640 wide and centered, and
            // its close link answers key code 27 (Escape).
            _scriptSite.Uses("V1.Gadgets.FloatingGadget");
            return ScriptSite.FormatScript(@"V1.Gadgets.FloatingGadget.ShowFloatingGadgetEvent(event, this, #, {
						Size : 640,
						Anchor : ""CenterScreen"",
						Links : [ { Title : ""Button'Close"", KeyCode : 27, Handler : V1.True, ClassName : ""cancel-btn"" } ],
                        PopupTitle: #
					} )", embeddedReportUrl, title);
        }

    }
}
