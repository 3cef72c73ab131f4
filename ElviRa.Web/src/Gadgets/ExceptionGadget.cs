/*
 * Turns an exception into a gadget showing a localized message. Clicking the message reveals a
 * hidden, HTML-encoded details block. Building it logs a UIException wrapper whose message carries
 * a fresh GUID reference. The details hold friendly messages for the whole inner-exception chain
 * followed by that reference, so the on-screen text and the log entry share the same GUID.
 */
using System;
using System.Text;
using System.Web;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Controls;

namespace ElviRa.Web.Gadgets
{
    public class ExceptionGadget : Gadget
    {
        private readonly Exception _exception;

        public ExceptionGadget(Exception e)
        {
            _exception = e;
        }

        /// <summary>
        /// Licensing and visibility are forced on so the error always renders.
        /// </summary>
        protected override bool IsLicensed => true;

        protected override bool IsVisible => true;

        protected override ICompositeRenderable TopLevelElement
        {
            get
            {
                V1Div result = CreateException(_exception, GadgetPath);
                result.Attributes.Add("gadget", GadgetType);
                return result;
            }
        }

        public static V1Div CreateException(Exception e, string title)
        {
            V1Div result = new V1Div("gadget Exception");

            // One line per exception from outermost to innermost, followed by the logged wrapper's
            // "Reference: <guid>" message.
            string friendlymessage = BuildFriendlyMessage(e);
            UIException uie = new UIException(e);
            Global.Log(uie);
            string message = friendlymessage + uie.Message;

            V1Div details = new V1Div("ExceptionDetails")
            {
                HttpUtility.HtmlEncode(message).HtmlizeWhitespace()
            };
            details.AddClass("hidden");

            string outmessage = null;

            // Only ILocalizerSafeException messages are localized. If Resolve returns the text
            // unchanged or nothing, the generic "Exception'Widget" message is shown instead.
            if (e.Message != null
                && e is ILocalizerSafeException)
            {
                outmessage = Global.Loc.Resolve(e.Message);
            } 

            if (outmessage == e.Message || outmessage == null)
            {
                outmessage = Global.Loc.Resolve("Exception'Widget");
            }

            V1Div  sender= new V1Div("ExceptionMessage")
            {              
                 outmessage
            };
            sender.Attributes.Add("title", Global.Loc.Resolve("Exception'ClickForMore"));
            // The click handler shows the details div by its generated ID.
            sender.Attributes.Add("onclick", ElviRa.Web.ScriptSite.FormatScript("$id(#).show()", details.ID));
            sender.Attributes.Add("style", "cursor: pointer;");
            result.AddControl(sender);
            result.AddControl(details);

            return result;
        }

        static string BuildFriendlyMessage(Exception e)
        {
            StringBuilder result = new StringBuilder();
            while (e != null)
            {
                result.AppendLine(GetFriendlyMessage(e));
                e = e.InnerException;
            }
            return result.ToString();
        }

        private static string GetFriendlyMessage(Exception e)
        {
            // V1Exception messages are treated as localization keys; if resolving throws, the raw
            // message is used.
            if (e is V1Exception) {
                try {
                    return Global.Loc.Resolve(e.Message);
                } catch {}
            }
            return e.Message;
        }
    }

    class UIException : V1Exception
    {
        /// <summary>
        /// The message is "Reference: " plus a new GUID in hyphenated "D" format, with the original
        /// exception kept as the inner exception.
        /// </summary>
        public UIException(Exception exception) : base("Reference: " + Guid.NewGuid().ToString("D"), exception) { }
    }
}
