/*
 * Two IIS install steps that do their work in Execute and undo it in Rollback, while Commit only
 * advances progress. CreateWebSite creates a site from its name, protocol, binding information and
 * web directory, and Rollback deletes that site by name. UpdateBinding replaces a site's binding
 * for one protocol and keeps the binding that IIS.UpdateBinding returns, so Rollback can write it
 * back.
 */
using ElviRa.Setup.Progress;
using ElviRa.Setup.Utility;
using static ElviRa.Setup.Utility.IIS;

namespace ElviRa.Setup.Install {
    public class CreateWebSite : InstallStep {
        private readonly string _webSite;
        private readonly string _protocol;
        private readonly string _bindingInfo;
        private readonly string _webdir;

        public CreateWebSite(string webSite, string protocol, string bindingInfo, string webdir) {
            _webSite = webSite;
            _webdir = webdir;
            _protocol = protocol;
            _bindingInfo = bindingInfo;
        }

        public override void Execute(ProgressMonitor monitor) {
            monitor.StepForward();
            // The message is written only after CreateWebsite returns, so a failed creation shows
            // no "created" message.
            IIS.CreateWebsite(_webSite, _protocol, _bindingInfo, _webdir);

            monitor.Message("Website " + _webSite + " created");
        }
        /// <summary>
        /// Nothing is left to apply at commit; the step only advances the monitor.
        /// </summary>
        public override void Commit(ProgressMonitor monitor) {
            monitor.StepForward();
        }

        /// <summary>
        /// Deletes the site even when Execute failed before creating it.
        /// </summary>
        public override void Rollback(ProgressMonitor monitor) {
            monitor.StepBackward();
            monitor.Message("Website " + _webSite + " deleted");
            IIS.DeleteWebsite(_webSite);
        }
    }

    public class UpdateBinding : InstallStep {
        private readonly string _webSite;
        private readonly string _protocol;
        private readonly string _bindingInfo;
        
        /// <summary>
        /// Holds the binding returned by Execute and stays null until Execute has run.
        /// </summary>
        private string _currentBinding;

        public UpdateBinding(string webSite, string protocol, string bindingInfo) {
            _webSite = webSite;
            _protocol = protocol;
            _bindingInfo = bindingInfo;
        }

        public override void Execute(ProgressMonitor monitor) {
            monitor.StepForward();
            // The previous binding is returned and kept for rollback.
            _currentBinding = IIS.UpdateBinding(_webSite, _protocol, _bindingInfo);

            monitor.Message("Website " + _webSite + " binding updated");
        }
        public override void Commit(ProgressMonitor monitor) {
            monitor.StepForward();
        }

        public override void Rollback(ProgressMonitor monitor) {
            monitor.StepBackward();
            monitor.Message("Website " + _webSite + " binding rollback");
            // The same protocol is passed again, so only the binding information for that protocol
            // is put back.
            IIS.UpdateBinding(_webSite, _protocol, _currentBinding);
        }
    }

}
