/*
 * An ordered list of attribute definitions with no duplicates that converts to and from a
 * comma-separated token. Adding quietly skips nulls and duplicates, while Insert, the indexer
 * setter and Remove throw when the list would gain a duplicate or lose a missing member. Equality
 * and hashing go through Token, so two selections are equal only if they hold the same definitions
 * in the same order. A shared read-only Empty instance refuses all mutation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ElviRa.Utility.Extensions;

namespace ElviRa {
    public class AttributeSelection : IList<IAttributeDefinition> {

        /// <summary>
        /// Shared by all callers; its mutators throw and Clone returns this same instance.
        /// </summary>
        public static AttributeSelection Empty = new EmptyAttributeSelection();
        readonly private IList<IAttributeDefinition> _attribdefs;

        private class EmptyAttributeSelection : AttributeSelection {
            public override void Add(IAttributeDefinition attribdef) {
                throw new NotSupportedException("Empty Attribute Selection is read-only");
            }
            public override void Clear() {
                throw new NotSupportedException("Empty Attribute Selection is read-only");
            }
            public override void Insert(int index, IAttributeDefinition attribdef) {
                throw new NotSupportedException("Empty Attribute Selection is read-only");
            }
            public override bool Remove(IAttributeDefinition attribdef) {
                throw new NotSupportedException("Empty Attribute Selection is read-only");
            }
            public override void RemoveAt(int index) {
                throw new NotSupportedException("Empty Attribute Selection is read-only");
            }
            public override IAttributeDefinition this[int index] {
                // The underlying list is empty, so any index is out of range here.
                get { return base[index]; }
                set {
                    throw new NotSupportedException("Empty Attribute Selection is read-only");
                }
            }
            public override bool IsReadOnly {
                get { return true; }
            }
            public override AttributeSelection Clone() {
                return this;
            }
        }

        /// <summary>
        /// Uses the given list without copying it; Clone passes in a fresh copy.
        /// </summary>
        private AttributeSelection(IList<IAttributeDefinition> attribdefs) {
            _attribdefs = attribdefs;
        }

        public AttributeSelection()
            : this(new List<IAttributeDefinition>()) {}

        public AttributeSelection(string attributeselectiontoken, INameResolver resolver)
            : this()
        {
            FromToken(attributeselectiontoken, resolver);
        }

        public AttributeSelection(IEnumerable<IAttributeDefinition> attribdefs) : this() {
            Add(attribdefs);
        }

        /// <summary>
        /// Shallow copy: a new list that holds the same definition objects.
        /// </summary>
        public virtual AttributeSelection Clone() {
            var attributeDefinitions = new List<IAttributeDefinition>(_attribdefs);
            return new AttributeSelection(attributeDefinitions);
        }

        public int Count {
            get { return _attribdefs.Count; }
        }

        /// <summary>
        /// Null inputs are skipped and the rest are added in order, keeping the first occurrence.
        /// For example, Merge([A,B], null, [B,C]) gives A,B,C.
        /// </summary>
        public static AttributeSelection Merge(params IEnumerable<IAttributeDefinition>[] sels) {
            return new AttributeSelection(sels.Where(sel => sel != null).SelectMany(sel => sel));
        }

        public virtual void Add(IAttributeDefinition attribdef) {
            // Duplicates are found with a linear Contains, so building a selection of n
            // definitions costs O(n²) comparisons.
            if (attribdef != null && !_attribdefs.Contains(attribdef)) {
                _attribdefs.Add(attribdef);
            }
        }

        /// <summary>
        /// Each element is cast to IAttributeDefinition, so a collection holding anything else
        /// throws InvalidCastException.
        /// </summary>
        public void Add(IEnumerable attribdefs) {
            foreach (IAttributeDefinition attribdef in attribdefs) {
                Add(attribdef);
            }
        }

        public void Add(params IAttributeDefinition[] attribdefs) {
            foreach (IAttributeDefinition attribdef in attribdefs) {
                Add(attribdef);
            }
        }

        public virtual void Clear() {
            _attribdefs.Clear();
        }

        public bool Contains(IAttributeDefinition attribdef) {
            return _attribdefs.Contains(attribdef);
        }

        public int IndexOf(IAttributeDefinition attribdef) {
            // Unlike Contains, a null argument here throws.
            if (attribdef == null)
                throw new System.ArgumentNullException("attribdef");
            return _attribdefs.IndexOf(attribdef);
        }

        public virtual void Insert(int index, IAttributeDefinition attribdef) {
            if (attribdef == null) {
                throw new ArgumentNullException("attribdef");
            }
            if (Contains(attribdef)) {
                throw new MetaException("Cannot add duplicate AttributeDefinition to AttributeSelection", attribdef.Token);
            }

            _attribdefs.Insert(index, attribdef);
        }

        public virtual bool Remove(IAttributeDefinition attribdef) {
            if (attribdef == null) {
                throw new ArgumentNullException("attribdef");
            }

            int index = IndexOf(attribdef);
            // An absent definition throws instead of returning false, so a normal return is always
            // true.
            if (-1 == index) {
                throw new MetaException("Cannot remove nonexistent AttributeDefinition from AttributeSelection", attribdef.Token);
            }

            RemoveAt(index);
            return true;
        }

        public virtual void RemoveAt(int index) {
            _attribdefs.RemoveAt(index);
        }

        public virtual IAttributeDefinition this[int index] {
            get {
                return _attribdefs[index];
            }

            // IndexOf rejects a null value. Assigning a definition to the slot that already holds
            // it does nothing. For [A,B], this[1]=B is a no-op, but this[0]=B finds B at index 1
            // and throws.
            set {
                // quicker to just do the test on each thing individually
                int newIndex = IndexOf(value);
                if (newIndex != index) {
                    if (newIndex != -1) {
                        throw new MetaException("Cannot add duplicate AttributeDefinition to AttributeSelection", value.Token);
                    }
                    _attribdefs[index] = value;
                }
            }
        }

        public virtual bool IsReadOnly {
            get { return false; }
        }

        public bool IsFixedSize {
            get { return false; }
        }

        public void CopyTo(IAttributeDefinition[] array, int index) {
            _attribdefs.CopyTo(array, index);
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
            return _attribdefs.GetEnumerator();
        }

        public void FromToken(string attributeselectiontoken, INameResolver resolver) {
            // Clearing first means a null or empty token leaves the selection empty. Resolved
            // definitions go through Add, so repeated tokens collapse into one entry.
            _attribdefs.Clear();
            if (string.IsNullOrEmpty(attributeselectiontoken)) {
                return;
            }

            var tokens = SplitToken(attributeselectiontoken);
            foreach (string token in tokens) {
                Add((IAttributeDefinition)resolver.ResolveName(token));
            }
        }

        /// <summary>
        /// Splits only on commas outside square brackets by tracking bracket depth. "A,B[C,D],E"
        /// becomes "A", "B[C,D]" and "E". The last segment is always added, and whitespace is not
        /// trimmed.
        /// </summary>
        private static IEnumerable<string> SplitToken(string s) {
            var tokens = new List<string>();
            int parenCount = 0, current = 0;
            for (int i = 0; i < s.Length; ++i) {
                char ch = s[i];
                if (ch == '[') {
                    ++parenCount;
                } else if (ch == ']') {
                    --parenCount;
                } else if (ch == ',' && parenCount == 0) {
                    tokens.Add(s.Substring(current, i - current));
                    current = i + 1;
                }
            }
            tokens.Add(s.Substring(current, s.Length - current));
            return tokens;
        }

        public string Token {
            get {
                // Joins the definition tokens in list order, so order matters for Equals and
                // GetHashCode.
                return StringExtensions.Join(this.Select(attribdef => attribdef.Token), ","); // String.Join is too inflexible
            }
        }

        public IEnumerator<IAttributeDefinition> GetEnumerator() {
            return _attribdefs.GetEnumerator();
        }

        public override string ToString() {
            return Token;
        }

        public override int GetHashCode() {
            return Token.GetHashCode();
        }

        public override bool Equals(object obj) {
            var other = obj as AttributeSelection;
            return other != null && Token == other.Token; // Token is order-sensitive
        }

        public static bool operator ==(AttributeSelection a, AttributeSelection b) {
            // Two nulls are equal, and null is never equal to an instance; the object casts keep
            // this check from calling the operator again.
            if ((object)a == null || (object)b == null) {
                return ((object)a == null) && ((object)b == null);
            }
            return a.Equals(b);
        }

        public static bool operator !=(AttributeSelection a, AttributeSelection b) {
            return !(a == b);
        }
    }
}
