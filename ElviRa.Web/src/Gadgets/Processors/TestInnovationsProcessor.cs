/*
 * Checks an ideas connector configuration: the stored settings are read, the submitted dictionary
 * is read over them, and InnovationsConnector.AssertTest is called. Requires ManageConfig. The
 * outcome is written to parms["MessageText"], either the success text or a failure text followed
 * by every message in the exception chain.
 */
namespace ElviRa.Web.Gadgets.Processors {
    using System;
    using System.Collections;
    using System.Text;
    using Domain.Ideas;
    using Util;
    using ServiceLocator;
    using SystemConfig;

    public class TestInnovationsProcessor : ParameterConsumerProcessor {
        protected override string PropertyName { get { return "TestInnovations"; } }
        public override string RequiredPrivilege { get { return "ManageConfig"; } }

        protected override void InternalProcess(IDictionary parms, object obj) {
            var currentConfig = new IdeasConfig().ReadFrom(Locator.Resolve<IConfigReader>());
            var ideasConfig = currentConfig.ReadFrom(new DictionaryConfigReader((IDictionary)obj));
            var message = Global.Loc.Resolve("InnovationsTest'OK");

            try {
                InnovationsConnector.AssertTest(ideasConfig);
            } catch (Exception ex) {
                // Logged before the text is built, so the full exception is kept even though the
                // user sees only messages.
                Global.Log(ex);

                var buffer = new StringBuilder(Global.Loc.Resolve("InnovationsTest'Failed"));
                buffer.AppendLine("<br/>");
                // Walks the InnerException chain outermost first, passing each message through the
                // localizer and ending each with "<br/>".
                for (; ex != null; ex = ex.InnerException) {
                    buffer.Append(Global.Loc.Resolve(ex.Message));
                    buffer.AppendLine("<br/>");
                }

                message = buffer.ToString();
            }
            parms["MessageText"] = message;
        }
    }
}
