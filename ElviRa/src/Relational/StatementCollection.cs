/*
 * A compound statement that is also an IList of statements, so a whole list can sit wherever one
 * statement can, such as inside an IfStatement. Every list member forwards to a private List, and
 * the node is always tagged Compound.
 */
using System.Collections;
using System.Collections.Generic;

namespace ElviRa.Relational
{
    public class StatementCollection : Statement, IList<Statement>
    {
        private readonly IList<Statement> _statements = new List<Statement>();

        public StatementCollection() : base(StatementType.Compound) {}

        public IEnumerator<Statement> GetEnumerator()
        {
            return _statements.GetEnumerator();
        }

        public void Add(Statement item)
        {
            _statements.Add(item);
        }

        public void Clear()
        {
            _statements.Clear();
        }

        public bool Contains(Statement item)
        {
            return _statements.Contains(item);
        }

        public void CopyTo(Statement[] array, int arrayIndex)
        {
            _statements.CopyTo(array, arrayIndex);
        }

        public bool Remove(Statement item)
        {
            return _statements.Remove(item);
        }

        public int Count { get { return _statements.Count; } }

        /// <summary>
        /// Forwards the private List's flag, so the collection stays writable.
        /// </summary>
        public bool IsReadOnly { get { return _statements.IsReadOnly; } }

        public int IndexOf(Statement item)
        {
            return _statements.IndexOf(item);
        }

        public void Insert(int index, Statement item)
        {
            _statements.Insert(index, item);
        }

        public void RemoveAt(int index)
        {
            _statements.RemoveAt(index);
        }

        /// <summary>
        /// Indexing follows List rules: an index outside 0 to Count-1 throws.
        /// </summary>
        public Statement this[int index]
        {
            get { return _statements[index]; }
            set { _statements[index] = value; }
        }

        /// <summary>
        /// The non-generic enumerator reuses the typed one.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
