/*
 * Appends a plain-text log to a file, one entry per line, each prefixed with the time elapsed
 * since Open and the current indentation. Open must run first, because WriteLine does nothing
 * until a writer exists. Close or Dispose writes a closing banner and drops the writer. Exceptions
 * are expanded through their inner chains, and property bags or dictionaries are logged as titled,
 * indented sections built from Information items.
 */
using System;
using System.Data.SqlClient;
using System.IO;
using System.Text;
using ElviRa.Morpheus.Setup.Install;

namespace ElviRa.Morpheus.Setup.Utility {
    /// <summary>
    /// Deriving from MarshalByRefObject means callers in another application domain work through a
    /// proxy to this one instance and its file.
    /// </summary>
    public class Logger : MarshalByRefObject, IDisposable {
        const string _majorsep = "================================================================";

        string _logfilename;
        StreamWriter _writer;
        string _tabs = string.Empty;
        int _indent;
        DateTime _opened;

        public Logger(string logfilename) {
            _logfilename = logfilename;
        }

        public void Open() {
            FileSys.CreateFolder(Path.GetDirectoryName(_logfilename));
            // The second argument appends, so earlier runs stay in the file and each run is framed
            // by its own banners.
            _writer = new StreamWriter(_logfilename, true);
            _opened = DateTime.Now;
            _writer.WriteLine(_majorsep);
            _writer.WriteLine("Log opened {0}", _opened);
            _writer.WriteLine("By {0}", System.Reflection.Assembly.GetEntryAssembly().Location);
        }

        public void Close() {
            Dispose();
        }

        public void Dispose() {
            // Setting the writer to null makes repeated Close or Dispose calls do nothing.
            if (_writer != null) {
                _writer.WriteLine("Log closed {0}", DateTime.Now);
                _writer.WriteLine(_majorsep);
                _writer.Close();
                _writer = null;
            }
        }

        public void WriteLine(string message) {
            if (_writer != null) {
                // The prefix is a TimeSpan, so a line written 90 seconds after Open starts with
                // 00:01:30 followed by its fractional seconds.
                _writer.Write(DateTime.Now - _opened);
                _writer.Write('\t');
                _writer.Write(_tabs);
                _writer.WriteLine(message);
            }
        }

        /// <summary>
        /// Each part goes through WriteLine, so a multi-line message or stack trace gets the prefix
        /// only on its first line.
        /// </summary>
        public void Write(string message, Exception e) {
            WriteLine(message);
            WriteLine(string.Empty);
            WriteLine(GetExceptionMessage(e));
            WriteLine(string.Empty);
            WriteLine(e.StackTrace);
            WriteLine(string.Empty);
        }

        public void Indent() {
            _tabs = new string('\t', ++_indent);
        }

        public void Outdent() {
            _tabs = new string('\t', --_indent);
        }

        string GetExceptionMessage(Exception e) {
            StringBuilder sb = new StringBuilder();
            // Walks the InnerException chain from the outermost exception inward, writing one
            // bracketed type name and message per exception, each ending in CRLF.
            for (; e != null; e = e.InnerException) {
                sb.Append(string.Format("[{0}] {1}\r\n", e.GetType(), FormattedExceptionMessage(e)));
            }
            return sb.ToString();
        }

        string FormattedExceptionMessage(Exception e) {
            if (e is SqlException) {
                SqlException se = (SqlException)e;
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < se.Errors.Count; i++) {
                    SqlError se2 = se.Errors[i];
                    if (i > 0)
                        sb.Append("\r\n    ");
                    // The procedure and line prefix is left out only when the procedure name is
                    // empty and the line number is 1.
                    if (se2.Procedure.Length > 0 || se2.LineNumber != 1)
                        sb.AppendFormat("[{0}] line {1}: ", se2.Procedure, se2.LineNumber);
                    sb.Append(se2.Message);
                }
                return sb.ToString();
            }
            else if (e is MultipleException) {
                MultipleException me = (MultipleException)e;
                StringBuilder sb = new StringBuilder();
                // Each grouped exception is expanded with its own inner chain and stack trace, so
                // nested groups recurse through GetExceptionMessage.
                foreach (Exception e2 in me) {
                    sb.Append("\r\n\r\n");
                    sb.Append(GetExceptionMessage(e2));
                    sb.Append("\r\n");
                    sb.Append(e2.StackTrace);
                }
                return sb.ToString();
            }
            else
                return e.Message;
        }

        /// <summary>
        /// A value that is itself a sequence of Information becomes a nested section one tab
        /// deeper; anything else prints as Title: Value, and a null value leaves the right side
        /// empty.
        /// </summary>
        void Log(Information info) {
            var subinfos = info.Value as System.Collections.Generic.IEnumerable<Information>;
            if (subinfos == null)
                WriteLine(info.Title + ": " + info.Value?.ToString());
            else
                LogSection(info.Title, subinfos);
        }

        void LogSection(string title, System.Collections.Generic.IEnumerable<Information> subinfos) {
            WriteLine(title);
            Indent();
            foreach (Information i in subinfos)
                Log(i);
            Outdent();
        }

        public void LogProperties<T>(string title, T t) {
            LogSection(title, new GenericInformation<T>(t));
        }

        public void LogDictionary(string title, System.Collections.Generic.IDictionary<string, object> d) {
            // Each dictionary entry becomes a StandardInformation titled by its Key, in the
            // dictionary's enumeration order.
            var subinfos = System.Linq.Enumerable.Cast<Information>(System.Linq.Enumerable.Select(d, (e) => new StandardInformation(e.Key, e.Value)));
            LogSection(title, subinfos);
        }
    }

    /// <summary>
    /// Lazily yields one StandardInformation per index produced by IntExtensions.Do over
    /// PropertyGetter&lt;T&gt;.Count, pairing GetName with GetValue on the wrapped object; values
    /// are read when the sequence is enumerated, not when it is constructed.
    /// </summary>
    public class GenericInformation<T> : System.Collections.Generic.IEnumerable<Information> {
        readonly T _t;

        public GenericInformation(T t) {
            _t = t;
        }

        public System.Collections.Generic.IEnumerator<Information> GetEnumerator() {
            return System.Linq.Enumerable.Cast<Information>(
                System.Linq.Enumerable.Select(
                    ElviRa.Morpheus.Utility.IntExtensions.Do(ElviRa.Morpheus.Utility.PropertyGetter<T>.Count),
                    (i) => new StandardInformation(ElviRa.Morpheus.Utility.PropertyGetter<T>.GetName(i), ElviRa.Morpheus.Utility.PropertyGetter<T>.GetValue(_t, i))
                )
            ).GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
            return GetEnumerator();
        }
    }

    internal class StandardInformation : Information {
        public StandardInformation(string title, object value) {
            Title = title;
            Value = value;
        }

        public string Title { get; private set; }

        public object Value { get; private set; }
    }

}
