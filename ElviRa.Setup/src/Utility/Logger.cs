/*
 * Writes an installer log to a file opened in append mode, with each run bracketed by separator
 * lines and open and close times. Every line is prefixed with the time elapsed since Open and the
 * current indentation, which Section raises until its returned object is disposed. Exceptions are
 * logged with their whole inner-exception chain, and SQL Server error lists and SetupErrors
 * collections are expanded. As a MarshalByRefObject, it can be called from another AppDomain
 * through a proxy.
 */
using System;
using System.Data.SqlClient;
using System.IO;
using System.Reflection;
using System.Text;
using ElviRa.Setup.Install;
using ElviRa.Utility;

namespace ElviRa.Setup.Utility
{
    public class Logger : MarshalByRefObject, IDisposable
    {
        public Logger(string logfilename)
        {
            _logfilename = logfilename;
        }

        private const string _majorsep = "================================================================";

        private string _logfilename;
        private StreamWriter _writer;
        private DateTime _opened;

        /// <summary>
        /// Creates the log folder if needed, then appends to the file. AutoFlush writes each line
        /// out immediately, so lines already logged are on disk even if the process ends abruptly.
        /// </summary>
        public void Open()
        {
            FileSys.CreateFolder(Path.GetDirectoryName(_logfilename));

            _writer = new StreamWriter(_logfilename, true);
            _writer.AutoFlush = true;
            _opened = DateTime.Now;
            _writer.WriteLine(_majorsep);
            _writer.WriteLine("Log opened {0}", _opened);
            _writer.WriteLine("By {0}", Assembly.GetEntryAssembly().Location);
        }

        public void Close()
        {
            Dispose();
        }

        /// <summary>
        /// Writes the closing lines once. Afterwards _writer is null, so repeated calls and later
        /// WriteLine calls write nothing.
        /// </summary>
        public void Dispose()
        {
            if(_writer != null)
            {
                _writer.WriteLine("Log closed {0}", DateTime.Now);
                _writer.WriteLine(_majorsep);
                _writer.Close();
                _writer = null;
            }
        }

        public void WriteLine(string message)
        {
            if(_writer != null)
            {
                // Elapsed TimeSpan since Open, e.g. 00:00:01.2500000 one and a quarter seconds in.
                _writer.Write(DateTime.Now - _opened);
                _writer.Write('\t');
                _writer.Write((string)_tabs);
                _writer.WriteLine(message);
            }
        }

        /// <summary>
        /// Logs the message, the chain of exception types and messages, and the outer exception's
        /// stack trace, separated by blank lines.
        /// </summary>
        public void Write(string message, Exception e)
        {
            WriteLine(message);
            WriteLine(string.Empty);
            WriteLine(GetExceptionMessage(e));
            WriteLine(string.Empty);
            WriteLine(e.StackTrace);
            WriteLine(string.Empty);
        }

        private readonly Tabs _tabs = new Tabs();

        /// <summary>
        /// Logs the heading and indents the lines that follow. Dispose the returned object,
        /// typically with using, so that _tabs.Outdent runs and the previous level returns.
        /// </summary>
        public IDisposable Section(string message)
        {
            WriteLine(message);

            _tabs.Indent();
            return new OnDispose(_tabs.Outdent);
        }

        /// <summary>
        /// Walks from e through each InnerException and writes one "[type] message" line per level.
        /// </summary>
        private string GetExceptionMessage(Exception e)
        {
            var builder = new StringBuilder();
            for(Exception current = e; current != null; current = current.InnerException)
            {
                builder.Append(string.Format("[{0}] {1}\r\n", current.GetType(), FormattedExceptionMessage(current)));
            }

            return builder.ToString();
        }

        private string FormattedExceptionMessage(Exception e)
        {
            if(e is SqlException)
            {
                var sqle = (SqlException) e;

                var builder = new StringBuilder();
                for(int i = 0; i < sqle.Errors.Count; i++)
                {
                    var current = sqle.Errors[i];
                    if(i > 0)
                    {
                        builder.Append("\r\n    ");
                    }
                    // Procedure and line are prefixed only when they add information: a named
                    // procedure, or a line number above 1.
                    if(!string.IsNullOrEmpty(current.Procedure) || current.LineNumber > 1)
                    {
                        builder.AppendFormat("[{0}] line {1}: ", current.Procedure, current.LineNumber);
                        
                    }
                    builder.Append(current.Message);
                }
                return builder.ToString();
            }
            // Aggregated setup failures list each contained exception with its own chain and stack
            // trace.
            if(e is SetupErrors)
            {
                var setupErrors = (SetupErrors) e;

                var builder = new StringBuilder();
                foreach(Exception item in setupErrors)
                {
                    builder.Append("\r\n\r\n");
                    builder.Append(GetExceptionMessage(item));
                    builder.Append("\r\n");
                    builder.Append(item.StackTrace);
                }
                return builder.ToString();
            }

            return e.Message;
        }
    }
}
