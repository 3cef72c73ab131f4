/*
 * Reports setup progress as text: each message goes both to the console and to the logger,
 * prefixed with its severity and the current indentation. Step counting, abort handling and
 * disposal do nothing, so only text is ever produced.
 */
using System;
using ElviRa.Setup.Utility;

namespace ElviRa.Setup.Progress
{
    public class ConsoleProgressMonitor : DisposableProgressMonitor
    {
        private readonly Logger _logger;

        public ConsoleProgressMonitor(string title, Logger logger)
        {
            _logger = logger;
            // The title becomes the first output line; it goes through WriteLine, which needs
            // _logger, so the field has to be set first.
            WriteLine(title);
        }
        void WriteLine(string title)
        {
            Console.WriteLine(title);
            _logger.WriteLine(title);
        }

        public override void Message(string msg, Severity sev, Exception ex)
        {
            // Arguments are laid out as severity, indentation, message, so nested messages line up
            // under their section.
            WriteLine(string.Format("{0}:{2} {1}", sev, msg, _tabs));
            if (ex != null)
            {
                // The exception is written on a second line with its type in brackets; inner
                // exceptions are not included.
                WriteLine(string.Format("{0}:{1} [{2}] {3}", sev, _tabs, ex.GetType(), ex.Message));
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
