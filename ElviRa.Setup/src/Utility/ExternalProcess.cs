/*
 * Runs an external program hidden and forwards every line it writes to stdout and stderr as
 * messages, inside a monitor section named after the command. Each stream is drained by its own
 * thread while the caller waits for the process to exit. A non-zero exit code is turned into an
 * exception.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using ElviRa.Setup.Progress;

namespace ElviRa.Setup.Utility
{
    public static class ExternalProcess
    {
        private class ConsoleCaptureThread
        {
            private readonly ProgressMonitor _monitor;
            private readonly StreamReader _streamreader;

            public ConsoleCaptureThread(ProgressMonitor monitor, StreamReader streamreader)
            {
                _monitor = monitor;
                _streamreader = streamreader;
            }

            public void Run()
            {
                // Reads until end of stream, which arrives when the child closes that pipe.
                for (string line = _streamreader.ReadLine(); line != null; line = _streamreader.ReadLine())
                {
                    // Each line is reported as an Info message, with trailing CR/LF removed.
                    _monitor.Message(line.TrimEnd(new[] {'\r', '\n'}));
                }
            }
        }

        public static void Spawn(string path, string args, ProgressMonitor monitor)
        {
            using (monitor.Section("Execute: " + path + " " + args))
            {
                // UseShellExecute must be false for redirection; no console window is shown.
                var pinfo = new ProcessStartInfo(path, args)
                {
                    CreateNoWindow = true,
                    WindowStyle = ProcessWindowStyle.Hidden,
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                    RedirectStandardError = true
                };
                using (var process = Process.Start(pinfo))
                {
                    var outputcapture = new ConsoleCaptureThread(monitor, process.StandardOutput);
                    var errorcapture = new ConsoleCaptureThread(monitor, process.StandardError);
                    // Separate reader threads drain both pipes at once, so the child never blocks
                    // on a full output buffer while the caller waits.
                    Thread outputthread = new Thread(outputcapture.Run);
                    Thread errorthread = new Thread(errorcapture.Run);
                    outputthread.Start();
                    errorthread.Start();
                    process.WaitForExit();
                    // The section still outdents because the using block disposes it while the
                    // exception propagates.
                    if (process.ExitCode != 0)
                        throw new Exception("External process failed");
                }
            }
        }
    }
}
