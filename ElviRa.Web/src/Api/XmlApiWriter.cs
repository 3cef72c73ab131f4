/*
 * Writes API results as XML through an XmlTextWriter over a TextWriter or the HTTP response.
 * Assets become Asset elements with href and id, holding one Attribute or Relation element per
 * attribute, and lists and histories wrap assets in Assets or History elements with optional
 * paging attributes. Every value goes through ValueToXmlString for its attribute type and, when
 * replacement is enabled, through ReplaceIllegalChars, which can add a replacedIllegalChars marker
 * to the element being written.
 */
using System;
using System.Collections;
using System.Xml;
using System.IO;
using System.Text;
using System.Web;

namespace ElviRa.Web.Api
{
	/// <summary>
	/// Serialize assets to xml output
	/// </summary>
	public class XmlApiWriter : IApiWriter
	{
		public XmlApiWriter(HttpResponse response, ApiPathGenerator generator, bool replaceIllegalChars = false)
			: this(response.Output, generator, replaceIllegalChars) {}

		public XmlApiWriter(TextWriter output, ApiPathGenerator generator, bool replaceIllegalChars = false)
		{
			_writer = new XmlTextWriter(output);
			_resolver = generator;
			_replaceIllegalChars = replaceIllegalChars;
		}

		public void WriteAssetList(AssetList assets, int total, int pagesize, int pagestart)
		{
			_writer.WriteStartElement("Assets");

			// A value of -1 suppresses each paging attribute; nested child lists pass -1 for all
			// three.
			if (total > -1)
			{
				_writer.WriteAttributeString("total", total.ToString());
			}
			if (pagesize > -1)
			{
				_writer.WriteAttributeString("pageSize", pagesize.ToString());
			}
			if (pagestart > -1)
			{
				_writer.WriteAttributeString("pageStart", pagestart.ToString());
			}
			foreach (Asset asset in assets)
			{
				WriteAsset(asset);
			}
			_writer.WriteEndElement();
		}

		public void WriteAsset(Asset asset)
		{
			_writer.WriteStartElement("Asset");
			
			_writer.WriteAttributeString("href", _resolver.Generate(asset));

			if (!asset.Oid.IsNull)
			{
				_writer.WriteAttributeString("id", asset.Oid.Token);
			}
			foreach (IAttribute attrib in asset.Attributes)
			{
				// Attributes inside an asset are written without their own href or of.
				WriteAttributeReference(attrib);
			}
			if (asset.Children != null)
			{
				// Child assets nest as an Assets element without paging attributes.
				WriteAssetList(asset.Children, -1, -1, -1);
			}
			_writer.WriteEndElement();
		}

		public void WriteAttribute(IAttribute attrib)
		{
			AttributeToXml(attrib, true, true);
		}

		public void WriteOid(Oid oid)
		{
			_writer.WriteStartElement("Asset");
			
			_writer.WriteAttributeString("href", _resolver.Generate(oid));
			if (!oid.IsNull)
			{
				_writer.WriteAttributeString("id", oid.Token);
			}

			_writer.WriteEndElement();
		}

		public void WriteHistoricalAssetList(AssetList assets, int total, int pagesize, int pagestart)
		{
			_writer.WriteStartElement("History");

			if (total > -1)
			{
				_writer.WriteAttributeString("total", total.ToString());
			}
			if (pagesize > -1)
			{
				_writer.WriteAttributeString("pageSize", pagesize.ToString());
			}
			if (pagestart > -1)
			{
				_writer.WriteAttributeString("pageStart", pagestart.ToString());
			}
			foreach (Asset asset in assets)
			{
				WriteAsset(asset);
			}

			_writer.WriteEndElement();
		}

		public void WriteHistoricalAsset(AssetList assets, int total, int pagesize, int pagestart)
		{
			// A single asset's history takes the same shape as a historical list.
			WriteHistoricalAssetList(assets, total, pagesize, pagestart);
		}

		public void WriteHistoricalAttribute(AssetList assets, IAttributeDefinition attribdef, int total, int pagesize, int pagestart)
		{
			_writer.WriteStartElement("History");

			if (total > -1)
			{
				_writer.WriteAttributeString("total", total.ToString());
			}
			if (pagesize > -1)
			{
				_writer.WriteAttributeString("pageSize", pagesize.ToString());
			}
			if (pagestart > -1)
			{
				_writer.WriteAttributeString("pageStart", pagestart.ToString());
			}

			foreach (Asset asset in assets)
			{
				// Writes one attribute element per historical row, each with its own href and of.
				WriteAttribute(asset.GetAttribute(attribdef));
			}

			_writer.WriteEndElement();
		}

		private void WriteAttributeReference(IAttribute attrib)
		{
			AttributeToXml(attrib, false, false);
		}

		private void AttributeToXml(IAttribute attribute, bool outputHref, bool outputOf)
		{
			// Relations and plain attributes differ only in element name and in how their values
			// are written.
			_writer.WriteStartElement(attribute.Definition.AttributeType == AttributeType.Relation ? "Relation" : "Attribute");

			_writer.WriteAttributeString("name", attribute.Definition.Name);

			if (outputHref)
			{
				_writer.WriteAttributeString("href", _resolver.Generate(attribute));
			}

			if (outputOf)
			{
				_writer.WriteAttributeString("of", _resolver.Generate(attribute.Asset));
			}
			if (attribute.Definition.AttributeType == AttributeType.Relation)
			{
				RelationAttributeToXml(attribute);
			}
			else
			{
				NonRelationAttributeToXml(attribute);
			}

			_writer.WriteEndElement();
		}

		private void NonRelationAttributeToXml(IAttribute attribute)
		{
			if (attribute.Definition.IsMultivalue)
			{
				ValuesToXml(attribute, attribute.Values, "Value");
			}
			else
			{
				// The act="set" marker is written before the text content, because XML attributes
				// cannot follow content.
				if (attribute.HasChanged && !attribute.Definition.IsReadOnly)
				{
					_writer.WriteAttributeString("act", "set");
				}

				_writer.WriteString(ReplaceIllegalChars(ValueToXmlString(attribute, attribute.Value), attribute.Definition.AttributeType));
			}
		}

		private void RelationAttributeToXml(IAttribute attribute)
		{
			// A changed multivalue relation writes only its differences, with added oids marked
			// act add and removed ones marked act remove; in every other case all current values
			// are written.
			if (attribute.HasChanged && attribute.Definition.IsMultivalue)
			{
				WriteAttributeValues(attribute.AddedValues, "add");
				WriteAttributeValues(attribute.RemovedValues, "remove");
			}
			else
			{
				if (attribute.HasChanged && !attribute.Definition.IsReadOnly)
				{
					_writer.WriteAttributeString("act", "set");
				}
				WriteAttributeValues(attribute.Values, null);
			}
		}

		private void WriteAttributeValues(IList list, string action)
		{
			if (list == null)
			{
				return;
			}
			foreach (Oid oid in list)
			{
				// Null oids are skipped entirely.
				if (!oid.IsNull)
				{
					_writer.WriteStartElement("Asset");
					_writer.WriteAttributeString("href", _resolver.Generate(oid));
					_writer.WriteAttributeString("idref", oid.Token);
					if (action != null)
					{
						_writer.WriteAttributeString("act", action);
					}
					_writer.WriteEndElement();
				}
			}
		}

		private void ValuesToXml(IAttribute attrib, IList values, string tag)
		{
			if (values != null)
			{
				foreach (object value in values)
				{
					ValueToXml(attrib, value, tag);
				}
			}
		}

		private void ValueToXml(IAttribute attrib, object val, string tag)
		{
			_writer.WriteStartElement(tag);
			_writer.WriteString(ReplaceIllegalChars(ValueToXmlString(attrib, val), attrib.Definition.AttributeType));
			_writer.WriteEndElement();
		}

		private string ReplaceIllegalChars(string value, AttributeType type)
		{
			// Replacement only applies when enabled, and only to non-empty Text and LongText
			// values.
			if (_replaceIllegalChars
				&& !string.IsNullOrEmpty(value)
				&& CanContainIllegalXmlControlCharacters(type))
			{
				bool replacedIllegalChars;
				value = PrepareTextContent(value, out replacedIllegalChars);
				if (replacedIllegalChars)
				{
					// The marker goes onto the element that is still open at this point, which is
					// why callers run this before writing the element's text.
					_writer.WriteAttributeString("replacedIllegalChars", "true");
				}
			}

			return value;
		}

		/// <summary>
		/// Prepares the value for writing as xs:string
		/// by replacing the characters illegal for xml 1.0 xs:string
		/// with the Unicode replacement character.
		/// </summary>
		private static string PrepareTextContent(string value, out bool replacedIllegalChars)
		{
			replacedIllegalChars = false;
			// The builder is only created at the first illegal character, so a clean string is
			// returned as the same instance.
			StringBuilder result = null;
			for (int i = 0; i < value.Length; i++)
			{
				char c = value[i];
				if (IsIllegalXmlControlCharacter(c))
				{
					if (result == null)
					{
						result = new StringBuilder(value.Length);
						// Copies the clean prefix once. For "ab", U+0001, "c", i is 2, so "ab" is
						// copied, U+FFFD is appended, then "c" follows, giving "ab", U+FFFD, "c".
						if (i > 0)
						{
							result.Append(value, 0, i);
						}
					}
					result.Append('\uFFFD');
					replacedIllegalChars = true;
				}
				else if (result != null)
				{
					result.Append(c);
				}
			}

			return result != null
				? result.ToString()
				: value;
		}

		private static bool IsIllegalXmlControlCharacter(char value)
		{
			// Characters below U+0020 are treated as illegal except tab, line feed and carriage
			// return; higher characters are never changed here.
			return value < 0x20
				&& value != '\t'
				&& value != '\n'
				&& value != '\r';
		}

		private static bool CanContainIllegalXmlControlCharacters(AttributeType type)
		{
			switch (type)
			{
				case AttributeType.Text:
				case AttributeType.LongText:
					return true;
			}

			return false;
		}

		private string ValueToXmlString(IAttribute attrib, object value)
		{
			AttributeType at = attrib.Definition.AttributeType;

			// A database null becomes empty text whatever the attribute type.
			if (value == DB.Null)
			{
				return string.Empty;
			}

			switch (at)
			{
				case AttributeType.Boolean:
					return XmlConvert.ToString((bool) value);
				case AttributeType.Date:
					DateTime dateVal = (DateTime)value;
					// A value at exactly midnight prints as a date only; any other time keeps
					// hours down to milliseconds.
					if (dateVal.TimeOfDay == TimeSpan.Zero)
						return XmlConvert.ToString(dateVal, "yyyy-MM-dd");
					else
						return XmlConvert.ToString(dateVal, "yyyy-MM-ddTHH:mm:ss.fff");
				case AttributeType.Numeric:
					// Numbers are converted to float first, so they print with single precision.
					return XmlConvert.ToString(Convert.ToSingle(value));
				case AttributeType.Relation:
					if (((Oid) value).IsNull)
					{
						return string.Empty;
					}
					return ((Oid) value).Token;
				case AttributeType.LongText:
					return Tools.BlobHandler.ReplaceEmbeddedImageUrls(value.ToString());
				case AttributeType.Duration:
				case AttributeType.LocalizerTag:
				case AttributeType.Text:
				case AttributeType.State:
					return value.ToString();
				case AttributeType.AssetType:
					return ((IAssetType) value).Token;
				case AttributeType.Rank:
					return XmlConvert.ToString((byte) value);
				case AttributeType.Opaque:
					return string.Empty;
				case AttributeType.Blob:
					// Blobs are written as a resolved URL to the content rather than as the data
					// itself.
					return _resolver.Resolve(Tools.BlobHandler.GetURLForAsset(attrib));
				case AttributeType.LongInt:
					return XmlConvert.ToString((long)value);
				default:
					// Any attribute type not listed above is rejected.
					throw new MetaException("Unsupported AttributeType ", at.ToString());
			}
		}

		private XmlTextWriter _writer;
		/// <summary>
		/// Builds the href values and resolves blob URLs.
		/// </summary>
		private ApiPathGenerator _resolver;
		private readonly bool _replaceIllegalChars;
	}
}
