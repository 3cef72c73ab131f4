/*
 * Serializes data-API assets, attributes and oids as JSON through a JsonWriter bound to the
 * response output, with links built by an ApiPathGenerator. Objects are tagged with a _type of
 * Asset, Assets, History, Attribute or Relation. Public methods open and close their own object.
 * Private helpers write properties into an object a caller has already opened, so StartObject and
 * FinishObject calls must stay balanced on every path.
 */
using System;
using System.Collections;
using System.Web;
using ElviRa.Web.Tools;
using ElviRa.Web.Util;
using Writer = ElviRa.Utility.JsonWriter;

namespace ElviRa.Web.Api {
	public class JsonApiWriter : IApiWriter {
		private Writer _writer;
		private ApiPathGenerator _resolver;

		public JsonApiWriter(HttpResponse response, ApiPathGenerator generator) {
			_writer = new Writer(response.Output);
			_resolver = generator;
		}

		/// <summary>
		/// Runs the normal setup and then passes extensions to the writer's ExtensionsOn flag.
		/// </summary>
		public JsonApiWriter(HttpResponse response, ApiPathGenerator generator, bool extensions)
			: this(response, generator) {
				_writer.ExtensionsOn = extensions;
		}

		public void WriteAssetList(AssetList assets, int total, int pagesize, int pagestart) {
			_writer.StartObject();
			_WriteAssetListContents(assets, pagesize, pagestart, total, "Assets");
			_writer.FinishObject();
		}

		/// <summary>
		/// Writes a named nested list property, used for Children. Passing -1 for all three paging
		/// values leaves the paging fields out.
		/// </summary>
		private void WriteAssetList(AssetList assets, string name) {
			_writer.StartProperty(name);
			_writer.StartObject();
			_WriteAssetListContents(assets, -1, -1, -1, "Assets");
			_writer.FinishObject();
		}

		/// <summary>
		/// A value below zero leaves out its total, pageSize or pageStart property, but 0 is still
		/// written. The array property is named Assets even when type is History.
		/// </summary>
		private void _WriteAssetListContents(AssetList assets, int pagesize, int pagestart, int total, string type) {
			_writer.Write("_type", type);
			if (total > -1) {
				_writer.Write("total", total);
			}
			if (pagesize > -1) {
				_writer.Write("pageSize", pagesize);
			}
			if (pagestart > -1) {
				_writer.Write("pageStart", pagestart);
			}
			_writer.StartProperty("Assets");
			_writer.StartArray();
			foreach (Asset asset in assets) {
				WriteAsset(asset);
			}
			_writer.FinishArray();
		}

		public void WriteAsset(Asset asset) {
			_writer.StartObject();
			_writer.Write("_type", "Asset");
			_writer.Write("href", _resolver.Generate(asset));

			// An unsaved asset has a null oid, so its id is null and its href points at the /New/
			// path built by the generator.
			_writer.Write("id", asset.Oid.IsNull ? null : asset.Oid.Token);

			_writer.StartProperty("Attributes");
			_writer.StartObject();
			// Each attribute becomes a property keyed by its definition name, without href or of
			// links.
			foreach (IAttribute attrib in asset.Attributes) {
				WriteAttributeReference(attrib);
			}
			_writer.FinishObject();

			// Children nest recursively, because each child is written again through WriteAsset.
			if (asset.Children != null) {
				WriteAssetList(asset.Children, "Children");
			}

			_writer.FinishObject();
		}

		public void WriteAttribute(IAttribute attrib) {
			AttributeToJson(attrib, true, true, false);
		}

		public void WriteOid(Oid oid) {
			_writer.StartObject();
			_writer.Write("_type", "Asset");
			_writer.Write("href", _resolver.Generate(oid));

			_writer.Write("id", oid.IsNull ? null : oid.Token);

			_writer.FinishObject();
		}

		public void WriteHistoricalAssetList(AssetList assets, int total, int pagesize, int pagestart) {
			_writer.StartObject();
			_WriteAssetListContents(assets, pagesize, pagestart, total, "History");
			_writer.FinishObject();
		}

		/// <summary>
		/// Produces exactly the same shape as WriteHistoricalAssetList.
		/// </summary>
		public void WriteHistoricalAsset(AssetList assets, int total, int pagesize, int pagestart) {
			WriteHistoricalAssetList(assets, total, pagesize, pagestart);
		}

		/// <summary>
		/// Writes one full attribute object, with href and of links, for each historical asset into
		/// an array named Attributes.
		/// </summary>
		public void WriteHistoricalAttribute(AssetList assets, IAttributeDefinition attribdef, int total, int pagesize, int pagestart) {
			_writer.StartObject();
			_writer.Write("_type", "History");
			if (total > -1) {
				_writer.Write("total", total);
			}
			if (pagesize > -1) {
				_writer.Write("pageSize", pagesize);
			}
			if (pagestart > -1) {
				_writer.Write("pageStart", pagestart);
			}
			_writer.StartProperty("Attributes");
			_writer.StartArray();
			foreach (Asset asset in assets) {
				WriteAttribute(asset.GetAttribute(attribdef));
			}
			_writer.FinishArray();
			_writer.FinishObject();
		}

		private void WriteAttributeReference(IAttribute attrib) {
			AttributeToJson(attrib, false, false, true);
		}

		/// <summary>
		/// The flags select the shape. Reference form, used inside an asset, writes the definition
		/// name as the property key and omits links. Standalone form writes href and of but no key,
		/// so it must be written where a bare value is allowed.
		/// </summary>
		private void AttributeToJson(IAttribute attribute, bool outputHref, bool outputOf, bool usename) {
			if (usename) {
				_writer.StartProperty(attribute.Definition.Name);
			}
			_writer.StartObject();
			_writer.Write("_type", (attribute.Definition.AttributeType == AttributeType.Relation) ? "Relation" : "Attribute");
			_writer.Write("name", attribute.Definition.Name);

			if (outputHref) {
				_writer.Write("href", _resolver.Generate(attribute));
			}

			if (outputOf) {
				_writer.Write("of", _resolver.Generate(attribute.Asset));
			}

			if (attribute.Definition.AttributeType == AttributeType.Relation) {
				RelationAttributeToJson(attribute);
			} else {
				NonRelationAttributeToJson(attribute);
			}
			_writer.FinishObject();
		}

		private void NonRelationAttributeToJson(IAttribute attribute) {
			// A multivalue attribute writes its values array and never an act marker; a single
			// value gets act set when it has changed.
			if (attribute.Definition.IsMultivalue) {
				ValuesToJson(attribute, attribute.Values, "value");
			} else {
				if (attribute.HasChanged) {
					_writer.Write("act", "set");
				}
				_writer.Write("value", AttributeValue(attribute, attribute.Value));
			}
		}

		private void RelationAttributeToJson(IAttribute attribute) {
			// A changed multivalue relation writes only the delta: added oids marked add, then
			// removed oids marked remove, instead of the full current set.
			if (attribute.HasChanged && attribute.Definition.IsMultivalue) {
				_writer.StartProperty("value");
				_writer.StartArray();

				WriteRelationValues(attribute.AddedValues, "add");
				WriteRelationValues(attribute.RemovedValues, "remove");

				_writer.FinishArray();
			} else {
				if (attribute.HasChanged) {
					_writer.Write("act", "set");
				}
				// A multivalue relation reaching this point is unchanged, so all of its current
				// values are written with no act marker.
				if (attribute.Definition.IsMultivalue) {
					_writer.StartProperty("value");
					_writer.StartArray();

					WriteRelationValues(attribute.Values, null);

					_writer.FinishArray();
				} else {
					// A null oid is written as a JSON null value rather than as an object.
					WriteRelationValue((Oid)(attribute.Value), "value");
				}
			}
		}

		private void WriteRelationValues(IList list, string action) {
			if (list == null) {
				return;
			}
			foreach (Oid oid in list) {
				// Null oids are dropped from the array rather than written as null entries.
				if (!oid.IsNull) {
					_writer.StartObject();
					_writer.Write("_type", "Asset");
					_writer.Write("href", _resolver.Generate(oid));
					_writer.Write("idref", oid.Token);
					if (action != null) {
						_writer.Write("act", action);
					}
					_writer.FinishObject();
				}
			}
		}

		private void WriteRelationValue(Oid oid, string tag) {
			if (oid.IsNull) {
				_writer.WriteNull(tag);
			} else {
				_writer.StartProperty(tag);
				_writer.StartObject();
				_writer.Write("_type", "Asset");
				_writer.Write("href", _resolver.Generate(oid));
				_writer.Write("idref", oid.Token);
				_writer.FinishObject();
			}
		}

		private void ValuesToJson(IAttribute attrib, IList values, string tag) {
			_writer.StartProperty(tag);
			_writer.StartArray();
			if (values != null) {
				foreach (object o in values) {
					_writer.Write(AttributeValue(attrib, o));
				}
			}
			_writer.FinishArray();
		}

		/// <summary>
		/// Converts a stored value into a JSON-ready value according to the attribute type. DB.Null
		/// becomes null before any cast. Numerics become float, durations and long ints become
		/// long, a blob becomes its resolved URL rather than its content, and any type not listed
		/// throws MetaException.
		/// </summary>
		private object AttributeValue(IAttribute attrib, object value) {
			AttributeType type = attrib.Definition.AttributeType;

			if (value == DB.Null) {
				return null;
			}
			switch (type) {
				case ElviRa.AttributeType.Boolean:
					return (bool)value;
				case ElviRa.AttributeType.Date:
					return (DateTime)value;
				case ElviRa.AttributeType.Numeric:
					return Convert.ToSingle(value);
				case ElviRa.AttributeType.Relation:
					Oid oid = (Oid)value;
					return oid.IsNull ? null : oid.Token;
				case ElviRa.AttributeType.LongText:
					// Embedded image URLs inside long text are rewritten by BlobHandler before
					// output.
					return BlobHandler.ReplaceEmbeddedImageUrls(value.ToString());
				case ElviRa.AttributeType.Password:
				case ElviRa.AttributeType.Opaque:
				case ElviRa.AttributeType.Rank:
				case ElviRa.AttributeType.LocalizerTag:
				case ElviRa.AttributeType.State:
				case ElviRa.AttributeType.Text:
					return value.ToString();
				case ElviRa.AttributeType.AssetType:
					return ((IAssetType)value).Token;
				case ElviRa.AttributeType.Blob:
					return _resolver.Resolve(BlobHandler.GetURLForAsset(attrib));
				case ElviRa.AttributeType.Duration:
				case ElviRa.AttributeType.LongInt:
					return (long)value;
				default:
					throw new MetaException("Unsupported AttributeType ", type.ToString());
			}
		}
	}
}
