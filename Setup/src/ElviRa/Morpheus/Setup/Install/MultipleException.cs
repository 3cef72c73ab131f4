/*
 * Aggregate exception that gathers other exceptions in one list and flattens nested
 * MultipleExceptions into it. Its Message joins the non-empty messages of the gathered exceptions
 * with newlines. The list is exposed through ICollection and a read-only indexer.
 * CommitPhaseErrors and ExecutePhaseErrors add no behaviour; their type tells callers which phase
 * failed.
 */
using System;

namespace ElviRa.Morpheus.Setup.Install
{
    using System;
    using System.Collections;

    /// <summary>
    /// An aggregate exception class that uses the exceptions reported by its
    /// children to construct its own exception message, for reporting to the user.
    /// </summary>
	public class MultipleException : ApplicationException, ICollection 
	{
        #region .NET collections stuff
        public virtual int Count
        {
            get
            {
                return _exceptions.Count;
            }
        }


        public virtual bool IsSynchronized
        {
            get
            {
                return _exceptions.IsSynchronized;
            }
        }

        public virtual object SyncRoot
        {
            get
            {
                return _exceptions.SyncRoot;
            }
        }

        public virtual void CopyTo(Array a, int i)
        {
            _exceptions.CopyTo(a, i);
        }

        public virtual System.Collections.IEnumerator GetEnumerator()
        {
            return _exceptions.GetEnumerator();
        }

        #endregion

        #region additional collections stuff
        /// <summary>
        /// Index follows insertion order, with a flattened MultipleException's entries in their own
        /// order.
        /// </summary>
        public Exception this[int index]
        {
            get
            {
                return (Exception)_exceptions[index];
            }
        }

        /// <summary>
        /// Null is ignored. Every list is built only through Add, so no list ever holds a
        /// MultipleException, and copying one level flattens fully. Example: Add(new
        /// MultipleException(a, null, b)) adds a and b.
        /// </summary>
        public void Add(Exception ex)
        {
            if (ex != null)
            {
                if (ex is MultipleException)
                {
                    _exceptions.AddRange(((MultipleException)ex)._exceptions);
                }
                else
                {
                    _exceptions.Add(ex);
                }
            }
        }
        #endregion

        #region Exception overrides
        /// <summary>
        /// Overrides the base message entirely. Messages "x", "" and "y" give "x\ny"; an empty list
        /// gives "".
        /// </summary>
        public override string Message
        {
            get
            {
                ArrayList messages = new ArrayList();
                foreach (Exception ex in _exceptions)
                {
                    if (ex.Message != null && ex.Message != String.Empty)
                    {
                        messages.Add(ex.Message);
                    }
                }
                return String.Join("\n", (string[])messages.ToArray(typeof(string)));
            }
        }

        #endregion

        #region Fields

        private ArrayList _exceptions = new ArrayList();

        #endregion

        #region Constructors

        /// <summary>
        /// Each argument goes through Add, so nulls are dropped and nested aggregates flattened.
        /// </summary>
        public MultipleException(params Exception[] exceptions)
        {
            foreach (Exception ex in exceptions)
            {
                Add(ex);
            }
        }

        #endregion
    }

    public class CommitPhaseErrors : MultipleException
    {
        public CommitPhaseErrors() : base()
        { }
    }

    public class ExecutePhaseErrors : MultipleException
    {
        /// <summary>
        /// InstallStep.ExecuteTransacted builds this from the execute failure plus, if rollback
        /// also failed, the rollback errors, which Add flattens.
        /// </summary>
        public ExecutePhaseErrors(params Exception[] exceptions) : base(exceptions)
        { }
    }
}
