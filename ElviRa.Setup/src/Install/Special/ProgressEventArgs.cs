/*
 * Event data for progress reports: the format string is filled in with its arguments once, when
 * the object is built.
 */
using System;

namespace ElviRa.Setup.Install.Special
{
    public class ProgressEventArgs : EventArgs
    {
        public ProgressEventArgs(string format, object[] args)
        {
            Message = string.Format(format, args);
        }

        public string Message { get; set; }
    }
}
