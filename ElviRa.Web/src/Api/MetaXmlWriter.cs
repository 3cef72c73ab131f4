/*
 * Writes the same metadata as XML through an XmlTextWriter. Asset types, attribute definitions and
 * operations become elements, their scalar facts become XML attributes, and links to other
 * metadata become child elements carrying href with tokenref or nameref. The href and of flags
 * decide whether an element carries its own link, its owner's link and the version. Interface
 * calls set both flags, while nesting from WriteAssetType or WriteAssetTypeCollection clears them,
 * so only the root element carries a version. Every method writes all its attribute strings before
 * any child element, because XML attributes must come before element content.
 */
using System;
using System.IO;
using System.Xml;
using ElviRa.Utility;

namespace ElviRa.Web.Api {
    /// <summary>
    /// The IMetaWriter methods are explicit implementations that pass true for href and of.
    /// </summary>
    class MetaXmlWriter : IMetaWriter {
        private readonly XmlTextWriter Writer;
        private readonly MetaPathGenerator PathResolver;

        public MetaXmlWriter(TextWriter output, MetaPathGenerator pather) {
            Writer = new XmlTextWriter(output);
            PathResolver = pather;
        }

        private void WriteVersion() {
            Writer.WriteAttributeString("version", Helper.VersionString);
        }

        void IMetaWriter.WriteAssetType(IAssetType assettype) { WriteAssetType(assettype, true); }
        public void WriteAssetType(IAssetType assettype, bool href) {
            // Both lists are fetched before the start tag, so a failure in either happens before
            // anything is written for this type.
            var attribdefs = assettype.GetAllAttributeDefinitions();
            var operations = assettype.GetAllOperations();

            Writer.WriteStartElement("AssetType");
            if(href)
                Writer.WriteAttributeString("href", PathResolver.Generate(assettype));
            // The version follows href and is written only at top level.
            if(href)
                WriteVersion();
            Writer.WriteAttributeString("name", assettype.Token);
            Writer.WriteAttributeString("token", assettype.Token);
            Writer.WriteAttributeString("displayname", assettype.DisplayName);
            // bool.ToString gives "True" or "False", so booleans appear capitalized in this
            // output.
            Writer.WriteAttributeString("abstract", assettype.HasTypes.ToString());
            if(assettype.Base != null)
                WriteAssetTypeReference("Base", assettype.Base);
            if(assettype.DefaultOrderByAttribute != null)
                WriteAttributeReference("DefaultOrderBy", assettype.DefaultOrderByAttribute);
            if(assettype.DefaultDisplayByAttribute != null)
                WriteAttributeReference("DefaultDisplayBy", assettype.DefaultDisplayByAttribute);
            if(assettype.ShortNameAttribute != null)
                WriteAttributeReference("ShortName", assettype.ShortNameAttribute);
            if(assettype.NameAttribute != null)
                WriteAttributeReference("Name", assettype.NameAttribute);
            if(assettype.DescriptionAttribute != null)
                WriteAttributeReference("Description", assettype.DescriptionAttribute);

            // Nested attributes and operations are direct child elements with neither href nor of;
            // unlike the JSON form, they are not grouped under wrapper elements.
            foreach(var aa in attribdefs)
                WriteAttribute(aa, false, false);

            foreach(var op in operations)
                WriteOperation(assettype, op, false, false);

            Writer.WriteEndElement(); //AssetType
        }

        void IMetaWriter.WriteAttribute(IAttributeDefinition attribdef) { WriteAttribute(attribdef, true, true); }
        public void WriteAttribute(IAttributeDefinition attribdef, bool href, bool of) {
            // Any exception while writing this definition is rethrown as ServerMetaException
            // naming the attribute's Token, with the first exception kept as the inner one.
            try {
                Writer.WriteStartElement("AttributeDefinition");
                if(href)
                    Writer.WriteAttributeString("href", PathResolver.Generate(attribdef));
                // of is a separate flag from href, so the owner link can be chosen on its own.
                if(of)
                    Writer.WriteAttributeString("of", PathResolver.Generate(attribdef.AssetType));
                if(href)
                    WriteVersion();
                Writer.WriteAttributeString("name", attribdef.Name);
                Writer.WriteAttributeString("token", attribdef.Token);
                Writer.WriteAttributeString("displayname", attribdef.DisplayName);
                // The attribute type is written by its enum name; the other flags use
                // bool.ToString, giving "True" or "False".
                Writer.WriteAttributeString("attributetype", attribdef.AttributeType.ToString());
                Writer.WriteAttributeString("isreadonly", attribdef.IsReadOnly.ToString());
                Writer.WriteAttributeString("isrequired", attribdef.IsRequired.ToString());
                Writer.WriteAttributeString("ismultivalue", attribdef.IsMultivalue.ToString());
                Writer.WriteAttributeString("iscanned", attribdef.IsCanned.ToString());
                Writer.WriteAttributeString("iscustom", attribdef.IsCustom.ToString());

                if(attribdef.Base != null)
                    WriteAttributeReference("Base", attribdef.Base);
                if(attribdef.RelatedAttribute != null)
                    WriteAttributeReference("RelatedAttribute", attribdef.RelatedAttribute);
                // The reciprocal, display-by and related-asset links are written only for Relation
                // attributes.
                if(attribdef.AttributeType == AttributeType.Relation &&
                        attribdef.ReciprocalRelation != null)
                    WriteAttributeReference("ReciprocalRelation", attribdef.ReciprocalRelation);
                if(attribdef.OrderByAttribute != null)
                    WriteAttributeReference("OrderByAttribute", attribdef.OrderByAttribute);
                if(attribdef.AttributeType == AttributeType.Relation &&
                        attribdef.DisplayByAttribute != null)
                    WriteAttributeReference("DisplayByAttribute", attribdef.DisplayByAttribute);
                if(attribdef.AttributeType == AttributeType.Relation &&
                        attribdef.RelatedAssetType != null)
                    WriteAssetTypeReference("RelatedAsset", attribdef.RelatedAssetType);

                Writer.WriteEndElement(); // AttributeDefinition
            } catch(Exception ex) {
                throw new ServerMetaException("Attribute: " + attribdef.Token, ex);
            }
        }

        void IMetaWriter.WriteOperation(IAssetType assettype, IOperation op) { WriteOperation(assettype, op, true, true); }
        /// <summary>
        /// Interface calls write both the operation link and the owning type link; nested calls
        /// write neither.
        /// </summary>
        public void WriteOperation(IAssetType assettype, IOperation op, bool href, bool of) {
            Writer.WriteStartElement("Operation");
            if(href)
                Writer.WriteAttributeString("href", PathResolver.Generate(assettype, op));
            if(of)
                Writer.WriteAttributeString("of", PathResolver.Generate(assettype));
            if(href)
                WriteVersion();
            Writer.WriteAttributeString("name", op.Name);
            if(op.ValidatorAttribute != null)
                WriteAttributeReference("Validator", op.ValidatorAttribute);
            Writer.WriteEndElement(); //Operation
        }

        /// <summary>
        /// The root Meta element carries the collection link and the version, and each type beneath
        /// it is written without its own link.
        /// </summary>
        public void WriteAssetTypeCollection(System.Collections.ICollection types) {
            Writer.WriteStartElement("Meta");
            Writer.WriteAttributeString("href", PathResolver.Generate());
            WriteVersion();
            foreach(IAssetType assettype in types)
                WriteAssetType(assettype, false);
            Writer.WriteEndElement(); // Meta
        }

        /// <summary>
        /// Writes an empty child element whose nameref holds the type's Token and whose href holds
        /// its path.
        /// </summary>
        private void WriteAssetTypeReference(string tag, IAssetType assettype) {
            Writer.WriteStartElement(tag);
            Writer.WriteAttributeString("nameref", assettype.Token);
            Writer.WriteAttributeString("href", PathResolver.Generate(assettype));
            Writer.WriteEndElement();
        }

        /// <summary>
        /// Writes an empty child element whose href and tokenref point at another attribute
        /// definition.
        /// </summary>
        private void WriteAttributeReference(string tag, IAttributeDefinition attribdef) {
            Writer.WriteStartElement(tag);
            Writer.WriteAttributeString("href", PathResolver.Generate(attribdef));
            Writer.WriteAttributeString("tokenref", attribdef.Token);
            Writer.WriteEndElement();
        }
    }
}
