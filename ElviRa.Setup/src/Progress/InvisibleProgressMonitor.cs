/*
 * Sends progress only to the logger: the title when constructed, then each message with its
 * severity and indentation. Steps, abort handling and disposal do nothing, so no UI or console
 * output appears.
 */
using System;
using ElviRa.Setup.Utility;

namespace ElviRa.Setup.Progress
{
    public class InvisibleProgressMonitor : DisposableProgressMonitor
    {
        private Logger _logger;

        public InvisibleProgressMonitor(string title, Logger logger)
        {
            _logger = logger;
            // The title is logged once, before any message.
            logger.WriteLine(title);
        }

        public override void Message(string msg, Severity sev, Exception ex)
        {
            // Same layout as the other monitors: severity, indentation, message, with the
            // exception's type and text on a second line.
            _logger.WriteLine(string.Format("{0}:{2} {1}", sev, msg, _tabs));
            if (ex != null)
            {
                _logger.WriteLine(string.Format("{0}:{1} [{2}] {3}", sev, _tabs, ex.GetType(), ex.Message));
            }
        }

        public override void PrepareSteps(int stepcount)
        {
        }

        public override void StepForward()
        {
        }
        public override void StepBackward()
        {
        }

        public override bool AbortEnabled
        {
            get
            {
                return false;
            }
            set
            {
                /*nothing*/
            }
        }

        public override bool AbortRequested
        {
            get { return false; }
        }

        public override void Dispose()
        {
        }
    }
}
