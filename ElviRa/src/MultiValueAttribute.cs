/*
 * Keeps a many-valued attribute as loaded values plus pending additions, pending removals and
 * assigned oids. Add and Remove keep these lists apart, so undoing a pending change cancels it
 * rather than recording the opposite one. ReplaceValues turns a whole requested list into Add and
 * Remove calls against the current effective list. AcceptChanges folds pending changes and
 * assigned oids into the loaded values, then clears them through RejectChanges.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace ElviRa
{
    /// <summary>
    /// An asset attribute with many values. The loaded values are kept apart from the pending
    /// additions and removals; Value and Values give the whole list.
    /// </summary>
    class MultiValueAttribute : Attribute
    {
        /// <summary>
        /// Rule kept by Add and Remove: _added never holds a loaded value, and _removed holds only
        /// loaded values, each once.
        /// </summary>
        private readonly ArrayList _values = new ArrayList();
        private readonly ArrayList _added = new ArrayList();
        private readonly ArrayList _removed = new ArrayList();
        private readonly List<Oid> _assigned = new List<Oid>();

        internal MultiValueAttribute(IAttributeDefinition def, Asset asset)
            : base(def, asset)
        {}

        public override object OriginalValue => OriginalValues;

        public override object NewValue => NewValues;

        public override IList OriginalValues => new ArrayList(_values);

        /// <summary>
        /// The loaded values less the removed ones, plus the added ones.
        /// </summary>
        protected override IList NewValues
        {
            get
            {
                // Survivors keep load order and additions follow; with loaded [A,B], removed [B]
                // and added [C] the result is [A,C].
                var values = new ArrayList(_values.Count + _added.Count);
                foreach (object value in _values)
                {
                    if (!_removed.Contains(value))
                    {
                        values.Add(value);
                    }
                }
                values.AddRange(_added);
                return values;
            }
        }

        public override IList AddedValues => new ArrayList(_added);

        public override IList RemovedValues => new ArrayList(_removed);

        /// <summary>
        /// Assigned oids count as a change even though NewValues leaves them out.
        /// </summary>
        public override bool HasChanged => _added.Count > 0 || _removed.Count > 0 || _assigned.Count > 0;

        public override IEnumerable<Oid> AssignedValues => _assigned;

        public override bool HasAssigned => _assigned.Count > 0;

        /// <summary>
        /// Sets the whole list: a list value (or a single value) becomes the new set of values.
        /// </summary>
        internal override void SetValue(object value)
        {
            CheckReadOnly();
            ReplaceValues(value);
        }

        internal override void ForceValue(object value)
        {
            ReplaceValues(value);
        }

        private void ReplaceValues(object value)
        {
            var target = new ArrayList();
            IEnumerable values = value as IEnumerable;
            // A string is itself IEnumerable (of chars), so it is wrapped like any non-list or
            // null value and handled as one value.
            if (value is string || values == null)
            {
                values = new[] { value };
            }
            // Every requested value is coerced before any pending list is touched, so an exception
            // from Coerce leaves the attribute unchanged.
            foreach (object v in values)
            {
                object coerced = Definition.Coerce(v);
                CheckNull(coerced);
                if (!target.Contains(coerced))
                {
                    target.Add(coerced);
                }
            }
            // NewValues builds a fresh list, so Remove can run inside this loop; with current
            // [A,B] and target [B,C], A goes to _removed, B is left alone and C goes to _added.
            foreach (object current in NewValues)
            {
                if (!target.Contains(current))
                {
                    Remove(current);
                }
            }
            foreach (object v in target)
            {
                Add(v);
            }
        }

        public override void AddValue(object value)
        {
            CheckReadOnly();
            value = Definition.Coerce(value);
            CheckNull(value);
            Add(value);
        }

        public override void RemoveValue(object value)
        {
            CheckReadOnly();
            Remove(Definition.Coerce(value));
        }

        private void Add(object value)
        {
            // Re-adding a value that is pending removal only cancels the removal; a value already
            // loaded or added is ignored.
            if (_removed.Contains(value))
            {
                _removed.Remove(value);
            }
            else if (!_values.Contains(value) && !_added.Contains(value))
            {
                _added.Add(value);
            }
        }

        private void Remove(object value)
        {
            // Removing a pending addition only drops it; a loaded value is queued for removal
            // once, and an unknown value is ignored.
            if (_added.Contains(value))
            {
                _added.Remove(value);
            }
            else if (_values.Contains(value) && !_removed.Contains(value))
            {
                _removed.Add(value);
            }
        }

        /// <summary>
        /// Assigned values are written from the other side of the relation when saved.
        /// </summary>
        public override void AssignValue(Oid oid)
        {
            // Oids are appended without a duplicate check and stay out of NewValues until
            // AcceptChanges.
            _assigned.Add(oid);
        }

        internal override void AcceptChanges()
        {
            if (HasChanged)
            {
                // NewValues must be taken before _values is cleared, because it is computed from
                // _values.
                IList values = NewValues;
                _values.Clear();
                _values.AddRange(values);
                // Assigned oids join the loaded values only if not already there, keeping the
                // loaded list free of repeats.
                foreach (Oid oid in _assigned)
                {
                    if (!_values.Contains(oid))
                    {
                        _values.Add(oid);
                    }
                }
                RejectChanges();
            }
        }

        /// <summary>
        /// Only pending state is dropped; the loaded values stay as they are.
        /// </summary>
        public override void RejectChanges()
        {
            _added.Clear();
            _removed.Clear();
            _assigned.Clear();
        }

        /// <summary>
        /// Each loaded row adds one value; nulls (rows without a value) and repeats are skipped.
        /// </summary>
        internal override void LoadValue(object value)
        {
            value = Definition.Coerce(value);
            // Skips the DB.Null marker, null oids and values already loaded.
            if (value == DB.Null || (value is Oid && ((Oid)value).IsNull) || _values.Contains(value))
            {
                return;
            }
            _values.Add(value);
        }

        internal override void SumValue(object value)
        {
            throw new DataException("Cannot sum multi-value attribute " + Definition.Token);
        }

        public override Attribute Clone(Asset newAsset)
        {
            return new MultiValueAttribute(this, newAsset);
        }

        /// <summary>
        /// The copy gets its own four lists, so adding or removing on one attribute does not change
        /// the other's lists.
        /// </summary>
        protected MultiValueAttribute(MultiValueAttribute other, Asset newAsset)
            : base(other, newAsset)
        {
            _values.AddRange(other._values);
            _added.AddRange(other._added);
            _removed.AddRange(other._removed);
            _assigned.AddRange(other._assigned);
        }

        public override string ToString()
        {
            StringBuilder str = new StringBuilder(Definition.Token);
            // Gives e.g. "Token =[A,B] +[C] -[B]"; the added and removed parts appear only when
            // not empty.
            str.Append(" =[").Append(string.Join(",", _values.ToArray())).Append(']');
            if (_added.Count > 0)
            {
                str.Append(" +[").Append(string.Join(",", _added.ToArray())).Append(']');
            }
            if (_removed.Count > 0)
            {
                str.Append(" -[").Append(string.Join(",", _removed.ToArray())).Append(']');
            }
            return str.ToString();
        }
    }
}
