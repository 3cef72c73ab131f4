/*
 * Sends trace output to the current request's ASP.NET trace log, but only while page tracing is
 * on. Tabs become four spaces, and every assertion failure is dropped without a trace.
 */
using System;
using System.Diagnostics;
using System.Web;

namespace ElviRa.Web
{
    public class AssertListener : DefaultTraceListener
    {
        public override void Fail(string message)
        {
            Fail(message, null);
        }

        public override void WriteLine(string message)
        {
            // WriteLine adds no newline of its own, so each message becomes a separate trace
            // entry.
            Write(message);
        }

        public override void Write(string message)
        {
            if (HttpContext.Current != null && HttpContext.Current.Trace.IsEnabled)
            {
                HttpContext.Current.Trace.Write(message.Replace("\t", "    "));
            }
        }

        /// <summary>
        /// Both Fail overloads end in this empty body, so a failed assertion neither stops the
        /// request nor writes anything.
        /// </summary>
        public override void Fail(string message, string detailMessage)
        {
        }
    }
}
