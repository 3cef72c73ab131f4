/*
 * Writes metadata about asset types, attribute definitions and operations as JSON through a
 * JsonWriter, and builds links with a MetaPathGenerator. Each public writer takes an href flag.
 * When it is true, the item is the top-level document and gets HREF, OF and Version properties.
 * When it is false, the item is nested, so the writer first opens a property named after it inside
 * the caller's open object. WriteAssetTypeCollection writes every type with href false, and
 * WriteAssetType writes its attributes and operations the same way, so only the outermost object
 * carries version data. References to other types or attributes are written as small link objects,
 * not as full definitions.
 */
using System;
using System.IO;
using ElviRa.Utility;

namespace ElviRa.Web.Api {
    /// <summary>
    /// The IMetaWriter methods are explicit interface implementations that always pass href true;
    /// the public overloads let the nesting code pass false.
    /// </summary>
    class MetaJSONWriter : IMetaWriter {
        private readonly JsonWriter Writer;
        private readonly MetaPathGenerator PathResolver;

        public MetaJSONWriter(TextWriter output, MetaPathGenerator pather) {
            Writer = new JsonWriter(output);
            PathResolver = pather;
        }

        /// <summary>
        /// Runs the two-argument constructor first, then sets ExtensionsOn on the new JsonWriter
        /// before anything is written.
        /// </summary>
        public MetaJSONWriter(TextWriter output, MetaPathGenerator pather, bool extensions)
            : this(output, pather) {
            Writer.ExtensionsOn = extensions;
        }

        private void WriteVersion() {
            Writer.Write("Version", Helper.VersionString);
        }

        void IMetaWriter.WriteAssetType(IAssetType assettype) { WriteAssetType(assettype, true); }
        public void WriteAssetType(IAssetType assettype, bool href) {
            // A nested type is keyed by its Token, because the caller already has an enclosing
            // object open; at top level the object stands alone with no property name.
            if(!href)
                Writer.StartProperty(assettype.Token);
            Writer.StartObject();
            Writer.Write("_type", "AssetType");
            if(href) {
                Writer.Write("HREF", PathResolver.Generate(assettype));
                WriteVersion();
            }
            // Name and Token both carry the type's Token, and Abstract below is taken from
            // HasTypes.
            Writer.Write("Name", assettype.Token);
            Writer.Write("Token", assettype.Token);
            Writer.Write("DisplayName", assettype.DisplayName);
            Writer.Write("Abstract", assettype.HasTypes);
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

            // Attributes and Operations are left out entirely when their lists are empty, rather
            // than written as empty objects.
            var attribdefs = assettype.GetAllAttributeDefinitions();
            if(attribdefs.Count > 0) {
                Writer.StartProperty("Attributes");
                Writer.StartObject();
                // Inside Attributes, each definition is keyed by its own Token, because href false
                // makes WriteAttribute open that property.
                foreach(var aa in attribdefs)
                    WriteAttribute(aa, false);
                Writer.FinishObject(); //Attributes
            }

            var ops = assettype.GetAllOperations();
            if(ops.Count > 0) {
                Writer.StartProperty("Operations");
                Writer.StartObject();
                // Each operation is keyed as type token, a dot, then operation name; for example,
                // type Story and operation Delete give Story.Delete.
                foreach(var op in ops)
                    WriteOperation(assettype, op, false);
                Writer.FinishObject(); //Operations
            }

            Writer.FinishObject(); // AssetType
        }

        void IMetaWriter.WriteAttribute(IAttributeDefinition attribdef) { WriteAttribute(attribdef, true); }
        public void WriteAttribute(IAttributeDefinition attribdef, bool href) {
            if(!href)
                Writer.StartProperty(attribdef.Token);
            Writer.StartObject();
            Writer.Write("_type", "AttributeDefinition");
            if(href) {
                // Only a top-level attribute names its owning asset type, under OF, next to its
                // own HREF.
                Writer.Write("HREF", PathResolver.Generate(attribdef));
                Writer.Write("OF", PathResolver.Generate(attribdef.AssetType));
                WriteVersion();
            }
            Writer.Write("Name", attribdef.Name);
            Writer.Write("Token", attribdef.Token);
            Writer.Write("DisplayName", attribdef.DisplayName);
            // The enum is written by its name, which is also the value compared with Relation
            // below.
            Writer.Write("AttributeType", attribdef.AttributeType.ToString());
            Writer.Write("IsReadOnly", attribdef.IsReadOnly);
            Writer.Write("IsRequired", attribdef.IsRequired);
            Writer.Write("IsMultivalue", attribdef.IsMultivalue);
            Writer.Write("IsCanned", attribdef.IsCanned);
            Writer.Write("IsCustom", attribdef.IsCustom);

            if(attribdef.Base != null)
                WriteAttributeReference("Base", attribdef.Base);
            if(attribdef.RelatedAttribute != null)
                WriteAttributeReference("RelatedAttribute", attribdef.RelatedAttribute);
            // ReciprocalRelation, DisplayByAttribute and RelatedAsset are written only for
            // Relation attributes, even if those properties are set on other kinds.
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

            Writer.FinishObject(); // AttributeDefinition
        }

        void IMetaWriter.WriteOperation(IAssetType assettype, IOperation op) { WriteOperation(assettype, op, true); }
        public void WriteOperation(IAssetType assettype, IOperation op, bool href) {
            if(!href)
                Writer.StartProperty(assettype.Token + "." + op.Name);
            Writer.StartObject();
            Writer.Write("_type", "Operation");
            if(href) {
                Writer.Write("HREF", PathResolver.Generate(assettype, op));
                Writer.Write("OF", PathResolver.Generate(assettype));
                WriteVersion();
            }
            Writer.Write("Name", op.Name);
            if(op.ValidatorAttribute != null)
                WriteAttributeReference("Validator", op.ValidatorAttribute);
            Writer.FinishObject(); // Operation
        }

        /// <summary>
        /// Writes one root object holding the collection link from Generate() with no arguments,
        /// the Version, and an AssetTypes object keyed by type token. Elements of the non-generic
        /// collection are cast to IAssetType by the foreach, so any other element type throws
        /// InvalidCastException.
        /// </summary>
        public void WriteAssetTypeCollection(System.Collections.ICollection types) {
            Writer.StartObject();
            Writer.Write("HREF", PathResolver.Generate());
            WriteVersion();
            Writer.StartProperty("AssetTypes");
            Writer.StartObject();
            foreach(IAssetType assettype in types)
                WriteAssetType(assettype, false);
            Writer.FinishObject(); // AssetTypes
            Writer.FinishObject(); // MetaApi
        }

        /// <summary>
        /// Writes a link to an attribute as href plus tokenref holding its Token. It starts with a
        /// property, so an object must already be open.
        /// </summary>
        private void WriteAttributeReference(string tag, IAttributeDefinition attribdef) {
            Writer.StartProperty(tag);
            Writer.StartObject();
            Writer.Write("href", PathResolver.Generate(attribdef));
            Writer.Write("tokenref", attribdef.Token);
            Writer.FinishObject();
        }

        /// <summary>
        /// Writes a link to an asset type as nameref holding its Token, plus href. The property
        /// order differs from attribute links.
        /// </summary>
        private void WriteAssetTypeReference(string tag, IAssetType assettype) {
            Writer.StartProperty(tag);
            Writer.StartObject();
            Writer.Write("nameref", assettype.Token);
            Writer.Write("href", PathResolver.Generate(assettype));
            Writer.FinishObject();
        }
    }
}
