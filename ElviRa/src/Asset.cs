using System;
using System.Collections.Generic;
using System.Collections;
using System.Xml;
using ElviRa.Xml;

namespace ElviRa
{
	/// <summary>
	/// Represents the contents of an Asset in the system, its contents, and relations.
	/// </summary>
	public abstract class Asset : IAsset, IGetAttributeBag
	{
		/// <summary>
		/// Returns the OID of this Asset.
		/// </summary>
		public abstract Oid Oid
		{
			get;
			set;
		}

		/// <summary>
		/// Returns the AssetType of this asset.
		/// </summary>
		public virtual IAssetType AssetType
		{
			get
			{
				return this.Oid.AssetType;
			}
		}

		/// <summary>
		/// Returns true if this Asset represents a new Asset that doesn't exist on the server.
		/// </summary>
		public virtual bool IsNewAsset
		{
			get
			{
				// An asset counts as new exactly when its Oid is the null Oid, as FromXml produces
				// when the Oid attribute is absent.
				return this.Oid.IsNull;
			}
		}

		/// <summary>
		/// Returns the attribute contents list for the specified attribute
		/// definition from the Asset.
		/// </summary>
		/// <param name="attribdef">Which AttributeDefinition to lookup</param>
		/// <returns>The AttributeValueList for the specified attribute.</returns>
		public virtual System.Collections.IList GetAttributeValues(IAttributeDefinition attribdef)
		{
			return this.GetAttribute(attribdef).Values;
		}

		/// <summary>
		/// Returns the attribute contents list for the specified attribute
		/// name from the Asset.
		/// </summary>
		/// <param name="attributeName">Which AttributeName to lookup</param>
		/// <returns>The AttributeValueList for the specified attribute.</returns>
		public virtual System.Collections.IList GetAttributeValues(string attributeName)
		{
			return this.GetAttribute(attributeName).Values;
		}

		/// <summary>
		/// Returns the attribute value, given the specified attribute
		/// definition from the Asset.
		/// </summary>
		/// <param name="attribdef">Which AttributeDefinition to lookup</param>
		/// <returns>The AttributeValue, cast to System.Object.</returns>
		public virtual object GetAttributeValue(IAttributeDefinition attribdef)
		{
			return this.GetAttribute(attribdef).Value;
		}

		/// <summary>
		/// Returns the attribute value, given the specified attribute
		/// name from the Asset.
		/// </summary>
		/// <param name="attributeName">Which AttributeName to lookup</param>
		/// <returns>The AttributeValue, cast to System.Object.</returns>
		public virtual object GetAttributeValue(string attributeName)
		{
			// A null attribute yields null here, while the definition overload above dereferences
			// the result without a check.
			IAttribute att = GetAttribute(attributeName);
			if (att == null) return null;

			return att.Value;
		}

		/// <summary>
		/// Returns the attribute value and casts it to type T given the specified attribute
		/// name from the Asset.
		/// </summary>
		/// <param name="attributeName">Which AttributeName to lookup</param>
		/// <returns>The attribute value as type T.</returns>
		public T GetAttributeValueOrDefault<T>(string attributeName)
		{
			return GetAttributeValueOrDefault(attributeName, default(T));
		}

		/// <summary>
		/// Returns the attribute value and casts it to type T given the specified attribute
		/// name from the Asset.
		/// </summary>
		/// <param name="attributeName">Which AttributeName to lookup</param>
		/// <param name="defaultValue">The default value to use.</param>
		/// <returns>The attribute value as type T.</returns>
		public virtual T GetAttributeValueOrDefault<T>(string attributeName, T defaultValue)
		{
			// Blank or whitespace names short-circuit to the default before any definition lookup
			// is tried.
			if (string.IsNullOrWhiteSpace(attributeName))
				return defaultValue;
			IAttribute att = GetAttribute(attributeName);
			if (att == null) return defaultValue;
			var val = att.Value;
			// DBNull marks a stored empty value, so it maps to the default instead of failing the
			// cast to T.
			if ((val is System.DBNull)) return defaultValue;
			// The cast is a plain unboxing cast: a stored int read as long, or any mismatched
			// type, throws InvalidCastException.
			return (T)val;
		}

		/// <summary>
		/// Returns the attribute value and casts it to type T given the specified attribute definition.
		/// </summary>
		/// <param name="attributeDefinition">Which AttributeDefinition to lookup</param>
		/// <returns>The attribute value as type T.</returns>
		public T GetAttributeValueOrDefault<T>(IAttributeDefinition attributeDefinition)
		{
			return GetAttributeValueOrDefault(attributeDefinition, default(T));
		}

		/// <summary>
		/// Returns the attribute value and casts it to type T given the specified attribute definition.
		/// </summary>
		/// <param name="attributeDefinition">Which AttributeDefinition to lookup</param>
		/// <param name="defaultValue">The default value to use.</param>
		/// <returns>The attribute value as type T.</returns>
		public virtual T GetAttributeValueOrDefault<T>(IAttributeDefinition attributeDefinition, T defaultValue)
		{
			// A null definition returns the default instead of reaching GetAttribute.
			if (attributeDefinition == null)
				return defaultValue;
			IAttribute att = GetAttribute(attributeDefinition);
			if (att == null) return defaultValue;
			var val = att.Value;
			if ((val is System.DBNull)) return defaultValue;
			return (T)val;
		}

		/// <summary>
		/// Tries to get the attribute value given the attribute definition.
		/// </summary>
		/// <param name="attributeDefinition">Which AttributeDefinition to lookup</param>
		/// <param name="value">The attribute value as an object output param.</param>
		/// <returns>True if it has a value, false otherwise.</returns>
		public virtual bool TryGetAttributeValue(IAttributeDefinition attributeDefinition, out object value)
		{
			IAttribute attribute = GetAttribute(attributeDefinition);
			value = attribute == null ? null : attribute.Value;
			// Both null and DBNull count as no value, though the out parameter still carries
			// whatever was read.
			return value != null && !(value is System.DBNull);
		}

		/// <summary>
		/// Tries to get the attribute value given the attribute name.
		/// </summary>
		/// <param name="attributeName">Which AttributeName to lookup</param>
		/// <param name="value">The attribute value as an object output param.</param>
		/// <returns>True if it has a value, false otherwise.</returns>
		public virtual bool TryGetAttributeValue(string attributeName, out object value)
		{
			IAttribute attribute;
			// Goes through TryGetAttribute, so an unknown name gives false instead of the
			// exception GetAttribute(string) may raise.
			value = TryGetAttribute(attributeName, out attribute) ? attribute.Value : null;
			return value != null && !(value is System.DBNull);
		}
		/// <summary>
		/// Returns the attribute given the specified attribute
		/// name from the Asset.
		/// </summary>
		/// <param name="attributeName">Which AttributeName to lookup</param>
		/// <returns>The Attribute</returns>
		public virtual IAttribute GetAttribute(string attributeName)
		{
			return GetAttribute(AssetType.GetAttributeDefinition(attributeName));
		}

		/// <summary>
		/// Returns the attribute given the specified attribute
		/// name from the Asset.
		/// </summary>
		/// <param name="attributeName">Which AttributeName to lookup</param>
		/// <param name="attribute">Output parameter to contain attribute.</param>
		/// <returns>True if the attribute was found, false otherwise.</returns>
		public virtual bool TryGetAttribute(string attributeName, out IAttribute attribute)
		{
			IAttributeDefinition curdef;
			// The definition is looked up with the Try form, so an unknown name gives a null
			// attribute and false.
			attribute = AssetType.TryGetAttributeDefinition(attributeName, out curdef)
				? GetAttribute(curdef)
				: null;
			return attribute != null;
		}

		/// <summary>
		/// Returns the full set of attributes available from the Asset.
		/// </summary>
		public abstract System.Collections.Generic.IEnumerable<IAttribute> Attributes
		{
			get;
		}

		/// <summary>
		/// Sets the calculated attribute to the specified value for this Asset.
		/// </summary>
		/// <param name="attributeName">Which AttributeName to lookup</param>
		/// <param name="value">The value to set to.</param>
		public virtual void SetCalculatedAttribute(string attributeName, object value)
		{
			SetCalculatedAttribute(this.AssetType.GetAttributeDefinition(attributeName),
			                       value);
		}

		/// <summary>
		/// Sets the attribute to the specified value for this Asset.
		/// </summary>
		/// <param name="attributeName">Which AttributeName to lookup</param>
		/// <param name="value">The value to set to.</param>
		public virtual void SetAttributeValue(string attributeName, object value)
		{
			SetAttributeValue(AssetType.GetAttributeDefinition(attributeName), value);
		}

		/// <summary>
		/// Returns the AssetList of Assets which are related to this Asset through the specified
		/// relation.  Unlike the typical RelatedAssets method, which specifies the relation from
		/// the related end, this accepts the name of the relation as it is named in the meta for
		/// the base Asset.  
		/// </summary>
		/// <remarks>
		/// In the meta, relation accessors perform cardinality checking against the AssetType 
		/// being accessed.  This isn't the case in the api value object, where the domain object 
		/// accessor will handle this.
		/// </remarks>
		/// <param name="relationName">The relation to fetch through.</param>
		/// <returns>An AssetList of related Assets through the specified relation.</returns>
		public virtual AssetList GetRelatedAssets(string relationName)
		{
			return GetRelatedAssets(AssetType.GetAttributeDefinition(relationName));
		}

		/// <summary>
		/// Tries to return the AssetList of Assets which are related to this Asset through the specified
		/// relation.  Unlike the typical RelatedAssets method, which specifies the relation from
		/// the related end, this accepts the name of the relation as it is named in the meta for
		/// the base Asset.  This version returns out param value and a success flag, rather
		/// than throwing an exception.
		/// </summary>
		/// <remarks>
		/// In the meta, relation accessors perform cardinality checking against the AssetType 
		/// being accessed.  This isn't the case in the api value object, where the domain object 
		/// accessor will handle this.
		/// </remarks>
		/// <param name="relation">The relation to fetch through.</param>
		/// <param name="assets">Output parameter containing AssetList of related Assets through the specified relation</param>
		/// <returns>True if the related assets as found, otherwise false.</returns>
		public virtual bool TryGetRelatedAssets(IAttributeDefinition relation, out AssetList assets)
		{
			// Any exception from the lookup, whatever its kind, is swallowed and reported as false
			// with a null list.
			try
			{
				assets = this.GetRelatedAssets(relation);
			} catch
			{
				assets = null;
			}
			return assets != null;
		}

		/// <summary>
		/// Tries to return the AssetList of Assets which are related to this Asset through the specified
		/// relation.  Unlike the typical RelatedAssets method, which specifies the relation from
		/// the related end, this accepts the name of the relation as it is named in the meta for
		/// the base Asset.  This version returns out param value and a success flag, rather
		/// than throwing an exception.
		/// </summary>
		/// <remarks>
		/// In the meta, relation accessors perform cardinality checking against the AssetType 
		/// being accessed.  This isn't the case in the api value object, where the domain object 
		/// accessor will handle this.
		/// </remarks>
		/// <param name="relationName">The relation to fetch through.</param>
		/// <param name="assets">Output parameter containing AssetList of related Assets through the specified relation</param>
		/// <returns>True if the related assets as found, otherwise false.</returns>
		public virtual bool TryGetRelatedAssets(string relationName, out AssetList assets)
		{
			// Assigned first because the out parameter must be set even when the definition lookup
			// fails and the short-circuit skips the second call.
			assets = null;
			IAttributeDefinition definition;
			return AssetType.TryGetAttributeDefinition(relationName, out definition)
				&& TryGetRelatedAssets(definition, out assets);
		}

		/// <summary>
		/// Returns an AssetList containing the children of the current Asset.
		/// </summary>
		public abstract AssetList Children
		{
			get;
		}

		/// <summary>
		/// Accepts the changes that been made to this Asset since it was last retrieved.
		/// </summary>
		public abstract void AcceptChanges();

		/// <summary>
		/// Rejects that changes that have been made to this Asset since it was last retrieved.
		/// </summary>
		public abstract void RejectChanges();

		/// <summary>
		/// Returns true if the Asset is view-only.
		/// </summary>
		public abstract bool IsViewOnly
		{
			get;
		}

		/// <summary>
		/// Returns true if the operation specified can be executed on this Asset.
		/// </summary>
		/// <param name="op">The operation to check.</param>
		/// <returns>True if the operation can be executed on this Asset.</returns>
		public abstract bool IsOperationValid(IOperation op);

		/// <summary>
		/// Clones the current asset.
		/// </summary>
		/// <returns>A new Asset which has all identical attributes and children being set.</returns>
		public abstract Asset Clone();

		/// <summary>
		/// Loads the specified attribute to the Asset.
		/// </summary>
		/// <param name="attribdef">Which AttributeDefinition to lookup</param>
		/// <param name="value">The value to load.</param>
		public abstract void LoadAttribute(IAttributeDefinition attribdef, object value);

		/// <summary>
		/// Adds an attribute to the asset.
		/// </summary>
		/// <param name="attribdef">Which AttributeDefinition to lookup</param>
		/// <param name="value">What value to add.</param>
		public abstract void SumAttribute(IAttributeDefinition attribdef, object value);

		/// <summary>
		/// Sets a calculated attribute.
		/// </summary>
		/// <param name="attribdef">Which AttributeDefinition to lookup</param>
		/// <param name="value">The value to set.</param>
		public abstract void SetCalculatedAttribute(IAttributeDefinition attribdef, object value);

		/// <summary>
		/// Sets the specified attribute value for the Asset.
		/// </summary>
		/// <param name="attribdef">Which AttributeDefinition to lookup</param>
		/// <param name="value">The value to set.</param>
		public abstract void SetAttributeValue(IAttributeDefinition attribdef, object value);

		/// <summary>
		/// Adds an attribute value to the Asset.
		/// </summary>
		/// <param name="attribdef">Which AttributeDefinition to lookup</param>
		/// <param name="value">The value to add to the list of values.</param>
		public abstract void AddAttributeValue(IAttributeDefinition attribdef, object value);

		/// <summary>
		/// Adds all attribute values in the list to the Asset.
		/// </summary>
		/// <param name="attributeName">Which AttributeName to lookup</param>
		/// <param name="values">A list of the values to add.</param>
		public virtual void AddAttributeValues(string attributeName, System.Collections.IList values)
		{
			AddAttributeValues(AssetType.GetAttributeDefinition(attributeName), values);
		}

		/// <summary>
		/// Adds all attribute values in the list to the Asset.
		/// </summary>
		/// <param name="attribdef">Which AttributeDefinition to lookup</param>
		/// <param name="values">A list of the values to add.</param>
		public virtual void AddAttributeValues(IAttributeDefinition attribdef, System.Collections.IList values)
		{
			// Values are added one at a time in list order, so a failure partway leaves the
			// earlier values already added.
			foreach (object value in values)
			{
				AddAttributeValue(attribdef, value);
			}
		}

		/// <summary>
		/// Removes the specified attribute values from the multi-value attribute list.
		/// </summary>
		/// <param name="attributeName">Which AttributeName to lookup</param>
		/// <param name="values">The list of values to remove.</param>
		public virtual void RemoveAttributeValues(string attributeName, System.Collections.IList values)
		{
			RemoveAttributeValues(AssetType.GetAttributeDefinition(attributeName), values);
		}

		/// <summary>
		/// Removes the specified attribute values from the multi-value attribute list.
		/// </summary>
		/// <param name="attribdef">Which AttributeDefinition to lookup</param>
		/// <param name="values">The list of values to remove.</param>
		public virtual void RemoveAttributeValues(IAttributeDefinition attribdef, System.Collections.IList values)
		{
			foreach (object value in values)
			{
				RemoveAttributeValue(attribdef, value);
			}
		}

		/// <summary>
		/// Adds the specified value to the multi-value attribute list.
		/// </summary>
		/// <param name="attributeName">Which AttributeName to lookup</param>
		/// <param name="value">The value to add to the list.</param>
		public virtual void AddAttributeValue(string attributeName, object value)
		{
			AddAttributeValue(AssetType.GetAttributeDefinition(attributeName), value);
		}

		/// <summary>
		/// Removes the specified value from the multi-value attribute list.
		/// </summary>
		/// <param name="attributeName">Which AttributeName to lookup</param>
		/// <param name="value">The value to remove from the list.</param>
		public virtual void RemoveAttributeValue(string attributeName, object value)
		{
			RemoveAttributeValue(AssetType.GetAttributeDefinition(attributeName), value);
		}

		/// <summary>
		/// Removes the specified value from the multi-value attribute list.
		/// </summary>
		/// <param name="attribdef">Which AttributeDefinition to lookup</param>
		/// <param name="value">The value to remove from the list.</param>
		public abstract void RemoveAttributeValue(IAttributeDefinition attribdef, object value);

		/// <summary>
		/// Assigns the specified OID to the Asset.
		/// </summary>
		/// <param name="attribdef">Which AttributeDefinition to lookup</param>
		/// <param name="oid">The OID to load.</param>
		public abstract void AssignAttributeValue(IAttributeDefinition attribdef, Oid oid);

		/// <summary>
		/// Loads the specified children into this Asset.
		/// </summary>
		/// <param name="children">The children to load.</param>
		public abstract void LoadChildren(AssetList children);

		/// <summary>
		/// Loads the related assets for a particular relation to this Asset.
		/// </summary>
		/// <param name="relation">The relation to load the assets in.</param>
		/// <param name="relatedAssets">The related assets.</param>
		public abstract void LoadRelatedAssets(IAttributeDefinition relation, AssetList relatedAssets);

		/// <summary>
		/// Returns an enumerable collection of AttributeDefinitions that represent the relations for this Asset.
		/// </summary>
		public abstract IEnumerable<IAttributeDefinition> Relations
		{
			get;
		}

		/// <summary>
		/// Returns a list of assets which are related to this Asset, given the relation indicated,
		/// by the domain.  This method is typically used for everything but 1-n relations.
		/// </summary>
		/// <param name="relation">The relation to get the list of related assets from</param>
		/// <returns>A list of Assets related to this one through the specified relation</returns>
		public abstract AssetList GetRelatedAssets(IAttributeDefinition relation);

		/// <summary>
		/// Returns the individual attribute data, given the specified attribute definition name.
		/// </summary>
		/// <param name="attribdef">The attribute definition to pull from the Asset.</param>
		/// <returns>Attribute object for the Asset.</returns>
		public abstract IAttribute GetAttribute(IAttributeDefinition attribdef);

		/// <summary>
		/// Serializes the Asset to the specified XmlWriter.
		/// </summary>
		/// <param name="writer">The writer to dump the content to.</param>
		public void ToXml(XmlWriter writer)
		{
			// AssetType and Oid are written as XML attributes, so this must run right after the
			// enclosing start element and before any child element.
			writer.WriteAttributeString("AssetType", this.AssetType.Token);
			writer.WriteAttributeString("Oid", this.Oid.Token);
			foreach (IAttribute curattrib in this.Attributes)
			{
				writer.WriteStartElement("Attribute");
				curattrib.ToXml(writer);
				writer.WriteEndElement();
			}
			
			// Output the child assets
			if (this.Children != null)
			{
				writer.WriteStartElement("AssetList");
				this.Children.ToXml(writer);
				writer.WriteEndElement();
			}
			
			// Output the hierarchical assets
			foreach (IAttributeDefinition curdef in this.Relations)
			{
				writer.WriteStartElement("RelatedAssets");
				writer.WriteStartAttribute("Relation");
				writer.WriteValue(curdef.Token);
				writer.WriteEndAttribute();
				this.GetRelatedAssets(curdef).ToXml(writer);
				writer.WriteEndElement();
			}
		}
		
		/// <summary>
		/// Returns the asset as an XmlNode.
		/// </summary>
		/// <returns>The asset, in XML form.</returns>
		public XmlNode ToXml()
		{
			XmlDocument doc = new XmlDocument();
			// The writer builds nodes straight into doc; the Asset element becomes its document
			// element.
			XmlWriter writer = new ElviRa.Xml.XmlNodeWriter(doc, false);
			writer.WriteStartElement("Asset");
			this.ToXml(writer);
			writer.WriteEndElement();
			return doc.DocumentElement;
		}
		
		/// <summary>
		/// Loads the Asset from the specified Xml string.
		/// </summary>
		/// <param name="xml">The Xml string containing the content to load.</param>
		/// <param name="svc">Service definition for name resolution.</param>
		/// <returns>The Asset.</returns>
		static public Asset FromXml(string xml, INameResolver svc)
		{
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(xml);
			return Asset.FromXml(doc.DocumentElement, svc);
		}
		
		/// <summary>
		/// Loads the Asset from the specified Xml string, via a node.
		/// </summary>
		/// <param name="node">The XmlNode containing the content to load.</param>
		/// <param name="svc">Service definition for name resolution.</param>
		/// <returns>The Asset.</returns>
		static public Asset FromXml(XmlNode node, INameResolver svc)
		{
			// AssetType is required; a missing Oid is allowed and gives the null Oid, that is a
			// new asset.
			XmlNode assettypeatt = node.Attributes.GetNamedItem("AssetType");
			if (assettypeatt == null)
			{
				throw new XmlException("Asset node missing AssetType attribute.");
			}
			XmlNode oidatt = node.Attributes.GetNamedItem("Oid");
		    Oid oid = oidatt == null ? ElviRa.Oid.Null : ElviRa.Oid.FromToken(oidatt.Value, svc);
		    string assettypestr = assettypeatt.Value;

            IAssetType assettype = (IAssetType)svc.ResolveName(assettypestr);
            // Loaded assets are always StandardAsset, whichever concrete Asset type wrote the XML.
            Asset returnvalue = new StandardAsset(assettype, oid);
            XmlNodeList alloriginalattributes = node.SelectNodes("Attribute");
            foreach (XmlNode curorigatt in alloriginalattributes)
            {
                // Each attribute element loads itself into returnvalue; the return value is not
                // used here.
                Attribute.FromXml(curorigatt, returnvalue, svc);
            }
            // Only the first AssetList child node is read as children.
            XmlNode childrennode = node.SelectSingleNode("AssetList");
            if (childrennode != null)
            {
                AssetList children = AssetList.FromXml(childrennode, svc);
                returnvalue.LoadChildren(children);
            }
            foreach (XmlNode relnode in node.SelectNodes("RelatedAssets"))
            {
                XmlNode relatt = relnode.Attributes.GetNamedItem("Relation");
                IAttributeDefinition relation = (IAttributeDefinition)svc.ResolveName(relatt.Value);
                returnvalue.LoadRelatedAssets(relation, AssetList.FromXml(relnode, svc));
            }
            return returnvalue;
		}

		/// <summary>
		/// Returns a string representative of the Asset.
		/// </summary>
		/// <returns>A string version of the Asset.</returns>
		public override string ToString()
		{
			return "Asset " + this.Oid;
		}

	}
}
