/*
 * Abstract base for one attribute of an asset. It holds the attribute's definition, its owning
 * asset and an optional list of valid values, and leaves value storage and change tracking to
 * subclasses. The current value is the new value once the attribute has changed and the original
 * value otherwise. The XML round trip writes the original values first and then the pending
 * changes. Reading follows the same order: originals are loaded first and changes are applied on
 * top of them, so the changes are recorded against the loaded state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using ElviRa.Xml;

namespace ElviRa {
    public abstract class Attribute : IAttribute {
        /// <summary>
        /// Never null once constructed: the main constructor rejects null, and the copy constructor
        /// takes the definition from an instance that already has one.
        /// </summary>
        private IAttributeDefinition _def;
        private AssetList _validvalues;
        private Asset _asset;
        public abstract object OriginalValue { get; }
        public abstract object NewValue { get; }
        public abstract IList OriginalValues { get; }
        protected abstract IList NewValues { get; }
        public abstract IList AddedValues { get; }
        public abstract IList RemovedValues { get; }
        public abstract bool HasChanged { get; }
        internal abstract void SetValue(object value);
        internal abstract void ForceValue(object value);
        public abstract void AddValue(object value);
        public abstract void RemoveValue(object value);
        internal abstract void AcceptChanges();
        public abstract void RejectChanges();
        internal abstract void LoadValue(object value);
        internal abstract void SumValue(object value);
        public abstract Attribute Clone(Asset newAsset);
        public abstract void AssignValue(Oid oid);

        protected Attribute(IAttributeDefinition def, Asset asset) {
            if (def == null) {
                throw new ArgumentNullException("def", "AttributeDefinition cannot be null");
            }

            _def = def;
            _asset = asset;
        }

        public Asset Asset {
            get { return _asset; }
        }

        public IAttributeDefinition Definition {
            get { return _def; }
        }

        /// <summary>
        /// The same switch as Values: the new state is reported only after a change has been
        /// registered, and the loaded state is reported before that.
        /// </summary>
        public object Value {
            get {
                return HasChanged ? NewValue : OriginalValue;
            }
        }

        public IList Values {
            get {
                return HasChanged ? NewValues : OriginalValues;
            }
        }

        public AssetList ValidValues {
            get { return _validvalues; }
        }

        /// <summary>
        /// The base reports no assigned Oids; subclasses that track assignments override this
        /// together with HasAssigned.
        /// </summary>
        public virtual IEnumerable<Oid> AssignedValues {
            get {
                return EmptyEnumerable<Oid>.Default;
            }
        }


        internal void SetValidValues(AssetList validvalues) {
            _validvalues = validvalues;
        }

        protected void CheckReadOnly() {
            if (_def.IsReadOnly) {
                throw new DataException("Violation'Readonly'" + Definition.Token);
            }
        }

        protected void CheckNull(object value) {
            // A value counts as missing when it is DB.Null or an Oid whose IsNull is true. This
            // applies to required attributes and to multivalue relations even when they are not
            // required. A non-required single-value text attribute therefore accepts DB.Null.
            if ((_def.IsRequired || (_def.IsMultivalue && _def.AttributeType == AttributeType.Relation)) && (value == DB.Null || ((value is Oid) && ((Oid) value).IsNull))) {
                throw new RequiredAttributeMissingException(_def.DisplayName, _def.AssetType.DisplayName);
            }
        }

        public virtual bool HasAssigned => false;

        /// <summary>
        /// Wraps the content in a new "Attribute" element of a fresh XmlDocument and returns that
        /// root, so the node belongs to its own document.
        /// </summary>
        public XmlNode ToXml() {
            var doc = new XmlDocument();
            XmlWriter writer = new XmlNodeWriter(doc, false);
            writer.WriteStartElement("Attribute");
            ToXml(writer);
            writer.WriteEndElement();
            return doc.DocumentElement;
        }

        /// <summary>
        /// Writes onto an element the caller has already opened, because WriteAttributeString needs
        /// an open start tag. Original values are always written. A single-value attribute adds its
        /// new values, and a multivalue attribute adds only its added and removed deltas.
        /// </summary>
        public void ToXml(XmlWriter writer) {
            writer.WriteAttributeString("Definition", _def.Token);
            ValuesToXml(writer, "OriginalValue", OriginalValues);
            if (! Definition.IsMultivalue) {
                ValuesToXml(writer, "NewValue", NewValues);
            } else {
                ValuesToXml(writer, "AddedValue", AddedValues);
                ValuesToXml(writer, "RemovedValue", RemovedValues);
            }
        }

        public static IAttribute FromXml(string xml, Asset asset, INameResolver svc) {
            var doc = new XmlDocument();
            doc.LoadXml(xml);
            return FromXml(doc.DocumentElement, asset, svc);
        }

        public static IAttribute FromXml(XmlNode node, Asset asset, INameResolver svc) {
            // Without the Definition attribute there is nothing to resolve the definition from, so
            // parsing stops here.
            XmlNode attributeName = node.Attributes.GetNamedItem("Definition");
            if (attributeName == null) {
                throw new XmlException("Attribute node is missing Definition attribute.");
            }
            var token = attributeName.Value;
            // The resolver's result must be an attribute definition; any other object fails this
            // cast.
            var def = (IAttributeDefinition) svc.ResolveName(token);
            // Without an asset, a detached attribute of the matching kind is built and filled
            // directly. With an asset, every change below goes through the asset's own methods
            // instead.
            var attribToFill = asset == null ? (def.IsMultivalue ? new MultiValueAttribute(def, null) : new SingleValueAttribute(def, null)) : asset.GetAttribute(def) as Attribute;

            XmlNodeList originalvalues = node.SelectNodes("OriginalValue");
            XmlNodeList newvalues = node.SelectNodes("NewValue");
            XmlNodeList addedvalues = node.SelectNodes("AddedValue");
            XmlNodeList removedvalues = node.SelectNodes("RemovedValue");
            // Originals are read with name resolution off, so relation text reaches LoadValue
            // unchanged.
            foreach (XmlNode originalvalue in originalvalues) {
                object value = ValueFromXml(originalvalue, def, false);
                if (asset == null) {
                    attribToFill.LoadValue(value);
                } else {
                    asset.LoadAttribute(def, value);
                }
            }

            // A single-value attribute applies each NewValue element in document order on top of
            // the loaded original.
            if (!def.IsMultivalue) {
                foreach (XmlNode newvalue in newvalues) {
                    object value = ValueFromXml(newvalue, def, true);
                    if (asset == null) {
                        attribToFill.SetValue(value);
                    } else {
                        asset.SetAttributeValue(def, value);
                    }
                }
            } else {
                // Added values are applied before removed ones, following the order ToXml writes
                // them in.
                foreach (XmlNode addedvalue in addedvalues) {
                    object value = ValueFromXml(addedvalue, def, true);
                    if (asset == null)
                    {
                        attribToFill.AddValue(value);
                    }
                    else
                    {
                        asset.AddAttributeValue(def, value);
                    }
                }
                foreach (XmlNode removedvalue in removedvalues) {
                    object value = ValueFromXml(removedvalue, def, true);
                    if (asset == null) {
                        attribToFill.RemoveValue(value);
                    } else {
                        asset.RemoveAttributeValue(def, value);
                    }
                }
            }
            // With an asset, the attribute is fetched again so the caller gets the one the asset
            // now holds.
            return asset == null ? attribToFill : asset.GetAttribute(def);
        }

        /// <summary>
        /// A relation value with resolution on is first coerced from its text as an Oid. If that
        /// throws an OidException, the text is treated as a name and becomes a Moniker of the
        /// related asset type. All other values are returned as the raw element text.
        /// </summary>
        private static object ValueFromXml(XmlNode node, IAttributeDefinition attribdef, bool resolvename) {
            object value;
            if (attribdef.AttributeType == AttributeType.Relation && resolvename) {
                try {
                    value = attribdef.Coerce(node.InnerText);
                } catch (OidException) {
                    value = Moniker.FromName(attribdef.RelatedAssetType, node.InnerText);
                }
            } else {
                value = node.InnerText;
            }
            return value;
        }

        /// <summary>
        /// A null list writes nothing, and DB.Null is written as an empty element with no text.
        /// </summary>
        private void ValuesToXml(XmlWriter writer, string name, IList values) {
            if (values != null) {
                foreach (object value in values) {
                    writer.WriteStartElement(name);
                    if (value != DB.Null) {
                        writer.WriteString(ValueToXmlString(_def.AttributeType, value));
                    }
                    writer.WriteEndElement();
                }
            }
        }

        /// <summary>
        /// The casts unbox, so the value must be boxed as exactly the type named: a Boolean needs a
        /// bool and State needs a byte. Dates keep seven fractional-second digits. Numeric values
        /// are reduced to single precision before formatting. Password values are always written as
        /// an empty string.
        /// </summary>
        public static string ValueToXmlString(AttributeType type, object value) {
            switch (type) {
                case AttributeType.Boolean:
                    return XmlConvert.ToString((bool) value);
                case AttributeType.Date:
                    return XmlConvert.ToString((DateTime) value, "yyyy-MM-ddTHH:mm:ss.fffffff");
                case AttributeType.Numeric:
                    return XmlConvert.ToString(Convert.ToSingle(value));
                case AttributeType.Relation:
                    return ((Oid) value).Token;
                case AttributeType.Duration:
                case AttributeType.Text:
                case AttributeType.LongText:
                case AttributeType.Rank:
                case AttributeType.Opaque:
                case AttributeType.LocalizerTag:
                    return value.ToString();
                case AttributeType.AssetType:
                    return ((IAssetType) value).Token;
                case AttributeType.State:
                    return XmlConvert.ToString((Byte)value);
                case AttributeType.Password:
                    return string.Empty;
                case AttributeType.LongInt:
                    return XmlConvert.ToString((long)value);
                default:
                    throw new MetaException("Unsupported AttributeType ", type.ToString());
            }
        }

        /// <summary>
        /// Shares the definition, clones the valid-value list when one exists and attaches the copy
        /// to the new asset. The base copies no values.
        /// </summary>
        protected Attribute(Attribute other, Asset newAsset) {
            _def = other._def;

            if (other._validvalues != null) {
                _validvalues = other._validvalues.Clone();
            }

            _asset = newAsset;
        }
    }
}
