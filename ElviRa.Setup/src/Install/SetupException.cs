/*
 * Exception types that carry a list of errors gathered during a setup phase, expose them as a
 * collection and join their messages. Nested SetupErrors are flattened when added, so an error
 * raised by a child sequence contributes its individual exceptions rather than a wrapper.
 */
using System;
using System.Collections;

namespace ElviRa.Setup.Install {
    public abstract class SetupErrors : System.ApplicationException, ICollection {
        private ArrayList _exceptions = new ArrayList();

        public SetupErrors(params Exception[] exceptions) {
            foreach (Exception e in exceptions) {
                Add(e);
            }
        }

        public virtual int Count { get { return _exceptions.Count; } }
        public virtual bool IsSynchronized { get { return _exceptions.IsSynchronized; } }
        public virtual object SyncRoot { get { return _exceptions.SyncRoot; } }
        public virtual void CopyTo(Array a, int i) { _exceptions.CopyTo(a, i); }
        public virtual IEnumerator GetEnumerator() { return _exceptions.GetEnumerator(); }

        public Exception this[int index] { get { return (Exception) _exceptions[index]; } }

        /// <summary>
        /// Null is ignored, and a SetupErrors is unpacked into its inner exceptions.
        /// </summary>
        public void Add(Exception ex) {
            if(ex == null) return;
            var errors = ex as SetupErrors;
            if(errors != null) _exceptions.AddRange(errors._exceptions);
            else _exceptions.Add(ex);
        }

        public override string Message {
            get {
                ArrayList messages = new ArrayList();
                foreach (Exception e in _exceptions) {
                    // Empty messages are skipped, and an empty list yields an empty string.
                    if (e.Message != null && e.Message != string.Empty) {
                        messages.Add(e.Message);
                    }
                }
                return string.Join("\n", (string[]) messages.ToArray(typeof (string)));
            }
        }
    }

    public class CommitPhaseErrors : SetupErrors {
        public CommitPhaseErrors() : base() { }
    }

    public class ExecutePhaseErrors : SetupErrors {
        public ExecutePhaseErrors(params Exception[] exceptions) : base(exceptions) { }
    }

    public class RollbackPhaseErrors : SetupErrors {
        public RollbackPhaseErrors() : base() { }
    }

    /// <summary>
    /// Derives from CommitPhaseErrors, so handlers that catch commit errors also catch these.
    /// </summary>
    public class UninstallErrors : CommitPhaseErrors {
    }
}
