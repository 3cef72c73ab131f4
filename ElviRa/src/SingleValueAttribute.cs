/*
 * Holds one value for an asset attribute as a loaded original plus a pending replacement, so a
 * caller can see what changed before saving. Loading sets the original and setting records the
 * pending value. Accepting moves the pending value into the original, and rejecting drops it. A
 * change exists only while a pending value is held, so the added and removed lists are built from
 * the two slots. Operations for multi-value attributes throw a DataException.
 */
using System;
using System.Collections;
using System.Text;

namespace ElviRa
{
    /// <summary>
    /// An asset attribute with a single-value.
    /// </summary>
    class SingleValueAttribute : Attribute
    {
        /// <summary>
        /// The value as loaded, or as last accepted.
        /// </summary>
        private object _value;
        /// <summary>
        /// The pending replacement, which stays null until a value is set.
        /// </summary>
        protected object _newvalue;

        internal SingleValueAttribute(IAttributeDefinition def, Asset asset)
            : base(def, asset)
        {}

        public override object OriginalValue => _value;

        public override object NewValue => _newvalue;

        /// <summary>
        /// Returns null rather than an empty list when nothing is loaded, so callers must check for
        /// null.
        /// </summary>
        public override IList OriginalValues
        {
            get
            {
                if (_value == null)
                {
                    return null;
                }
                return new[] { _value };
            }
        }

        protected override IList NewValues
        {
            get
            {
                if (_newvalue == null)
                {
                    return null;
                }
                return new[] { _newvalue };
            }
        }

        public override IList AddedValues => NewValues;

        /// <summary>
        /// The old value counts as removed only while a replacement is pending; with no change this
        /// returns null even if a value is loaded.
        /// </summary>
        public override IList RemovedValues
        {
            get
            {
                if (HasChanged)
                {
                    return OriginalValues;
                }
                return null;
            }
        }

        /// <summary>
        /// A change is tracked only by a non-null pending value, so a pending null cannot be told
        /// apart from no change at all.
        /// </summary>
        public override bool HasChanged => _newvalue != null;

        internal override void SetValue(object value)
        {
            CheckReadOnly();
            value = Definition.Coerce(value);
            CheckNull(value);
            _newvalue = value;
        }

        /// <summary>
        /// Same as SetValue but skips CheckReadOnly; StandardAsset.SetCalculatedAttribute uses it
        /// to write read-only calculated values.
        /// </summary>
        internal override void ForceValue(object value)
        {
            value = Definition.Coerce(value);
            CheckNull(value);
            _newvalue = value;
        }

        public override void AddValue(object value)
        {
            throw new DataException("Cannot add multiple values to single-value attribute " + Definition.Token);
        }

        public override void RemoveValue(object value)
        {
            throw new DataException("Cannot remove values from single-value attribute " + Definition.Token);
        }

        public override void AssignValue(Oid oid)
        {
            throw new DataException("Cannot assign multiple values to single-value attribute " + Definition.Token);
        }

        /// <summary>
        /// Without a pending value the original is kept, so accepting twice is harmless.
        /// </summary>
        internal override void AcceptChanges()
        {
            if (HasChanged)
            {
                _value = _newvalue;
                _newvalue = null;
            }
        }

        public override void RejectChanges()
        {
            _newvalue = null;
        }

        /// <summary>
        /// A second load throws, which keeps one value per attribute; the loaded value is coerced
        /// but not null-checked.
        /// </summary>
        internal override void LoadValue(object value)
        {
            if (_value != null)
            {
                throw new DataException("Cannot load multiple values into single-value attribute " + Definition.Token);
            }
            value = Definition.Coerce(value);
            _value = value;
        }

        /// <summary>
        /// Each coerced value must unbox as double. For example, loading 2.5 and then summing 1.5
        /// leaves 4.0; on the first call the value is simply stored.
        /// </summary>
        internal override void SumValue(object value)
        {
            if (Definition.AttributeType != AttributeType.Numeric)
            {
                throw new DataException("Cannot sum non-numeric attribute " + Definition.Token);
            }
            value = Definition.Coerce(value);
            if (_value != null)
            {
                _value = (double) _value + (double) value;
            }
            else
            {
                _value = value;
            }
        }

        public override Attribute Clone(Asset newAsset)
        {
            return new SingleValueAttribute(this, newAsset);
        }

        protected SingleValueAttribute(SingleValueAttribute other, Asset newAsset)
            : base(other, newAsset)
        {
            _value = other._value;
            _newvalue = other._newvalue;
        }

        /// <summary>
        /// Shows the token, then " =original" and " &lt;-pending" when present, for example
        /// "Estimate =3 &lt;-5".
        /// </summary>
        public override string ToString()
        {
            StringBuilder str = new StringBuilder(Definition.Token);
            if (_value != null)
            {
                str.Append(" =").Append(_value);
            }
            if (_newvalue != null)
            {
                str.Append(" <-").Append(_newvalue);
            }
            return str.ToString();
        }
    }
}
