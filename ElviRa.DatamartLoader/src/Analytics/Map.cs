using System.Collections;
using System.Collections.Generic;

namespace ElviRa.Morpheus.Analytics
{
    /// <summary>
    /// Provides a mapping between a name (should be unique by type) and an integer.
    /// </summary>
    public class Map<T> : IEnumerable<KeyValuePair<T, int>>
    {
        private readonly IDictionary<T, int> _existingObjects;

        public Map(IEqualityComparer<T> comparer)
        {
            _existingObjects = new Dictionary<T, int>(comparer);
        }

        // makes this class easier to use when IEqualityComparer is not critical.
        public Map()
        {
            _existingObjects = new Dictionary<T, int>();
        }

        public int Count { get { return _existingObjects.Count; } }

        public void Add(T name, int id)
        {
            try
            {
                _existingObjects.Add(name, id);
            }
            catch (System.ArgumentException e)
            {
                // A repeated name fails here and the earlier id is kept; the dictionary's
                // ArgumentException is kept as the inner exception.
                throw new System.Exception(name + " is a duplicate", e);
            }
        }

        /// <summary>
        /// Removing a name that is absent is a no-op.
        /// </summary>
        public void Remove(T name)
        {
            _existingObjects.Remove(name);
        }

        public int? this[T name]
        {
            get 
            {
                // An unknown name gives null instead of throwing, so callers can tell "not yet
                // mapped" apart from id 0.
                int value;
                if(_existingObjects.TryGetValue(name, out value)) 
                {
                    return value;
                }
                return null;
            }
        }

        public ICollection<T> Keys
        {
            get
            {
                // This is the live key collection, so later adds and removes show through it.
                return _existingObjects.Keys;
            }
        }

        #region IEnumerable<KeyValuePair<T, int>> Members

        public IEnumerator<KeyValuePair<T, int>> GetEnumerator()
        {
            return _existingObjects.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion
    }

    /// <summary>
    /// Provides a mapping between a name and a integer that represents the name.
    /// Currently warehouse Map, where 2 name cannot have the same string, ignoring case.
    /// </summary>
    public class NameIDMap : Map<string> 
    {
        /// <summary>
        /// Names match ignoring case, so "Priority" and "PRIORITY" share one id and adding both is
        /// rejected as a duplicate.
        /// </summary>
        public NameIDMap() : base(System.StringComparer.InvariantCultureIgnoreCase) 
        { 
        }
    }
}
