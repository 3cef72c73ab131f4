/*
 * Two helpers for ad hoc reporting metadata. MetaDataDumper takes a snapshot of existing objects,
 * relations and per-table columns when it is built and writes them as an ElviRaMetadata XML
 * document of name-to-ID references. MetadataUsageStatistics reads a report XML document, collects
 * the distinct object and column IDs referenced beneath AdhocMetadata elements, and exposes them
 * as comma-separated strings.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using ElviRa.Morpheus.Utility;

namespace ElviRa.Morpheus.Analytics
{
	public class MetaDataDumper
	{
		private readonly AdHoc _adHoc;
		private readonly NameIDMap _existingObjects;
		private readonly NameIDMap _existingRelations;
		private readonly NameIDMap _existingColumns;

		public MetaDataDumper(AdHoc adHoc)
		{
			_adHoc = adHoc;
			_existingObjects = _adHoc.GetExistingObjects();
			_existingRelations = _adHoc.GetExistingRelations();
			_existingColumns = new NameIDMap();
			foreach (var table in _existingObjects.Keys)
			{
				// One GetExistingColumns call per existing object, all made eagerly in the
				// constructor.
				var columns = _adHoc.GetExistingColumns(_existingObjects[table].Value);
				foreach (var column in columns.Keys)
					_existingColumns.Add(table + "." + column, columns[column].Value);
			}
		}

		/// <summary>
		/// Reads only the maps captured at construction, so later metadata changes are not
		/// reflected.
		/// </summary>
		public XDocument Dump()
		{
			var metadataElement = new XElement("ElviRaMetadata",
				MetadataElement(_existingObjects, "ObjectReference"),
				MetadataElement(_existingColumns, "ColumnReference"),
				MetadataElement(_existingRelations, "RelationReference"));
			return new XDocument(metadataElement);
		}

		public XDocument DumpForDashboardReport()
		{
			return new XDocument(Dump());
		}

		private XElement MetadataElement(NameIDMap objectReferences, string elementName)
		{
			// Builds a plural container, e.g. ObjectReferences holding ObjectReference children,
			// each with OldID from the map's entry and Name from its key.
			return new XElement(elementName + "s",
				from name in objectReferences.Keys
				select new XElement[] {
					new XElement(elementName, 
						new XAttribute("OldID",objectReferences[name]), 
						new XAttribute("Name", name))
				});
		}
	}

	public class MetadataUsageStatistics
	{
		private readonly int[] _usedObjects;
		private readonly int[] _usedColumns;

		public MetadataUsageStatistics(XDocument reportDocument)
		{
			// Descendants() yields every nested element at any depth under AdhocMetadata, not only
			// direct children.
			var usages = reportDocument.Descendants("AdhocMetadata").Descendants();
			_usedObjects = SummarizeReferences(usages, "ObjectID");
			_usedColumns = SummarizeColumnReferences(usages);
		}

		private static int[] SummarizeReferences(System.Collections.Generic.IEnumerable<XElement> references, string attributeName)
		{
			var ids = new System.Collections.Generic.List<int>();
			references.Where(descendant => descendant.Attributes(attributeName).Any())
				.Each(element =>
				{
					// Int32.Parse throws on a non-numeric value; the List keeps IDs distinct in
					// first-seen order.
					var currentID = Int32.Parse(element.Attribute(attributeName).Value);
					if (!ids.Contains(currentID))
						ids.Add(currentID);
				});
			return ids.ToArray();
		}

		private static int[] SummarizeColumnReferences(System.Collections.Generic.IEnumerable<XElement> references)
		{
			var ids = new System.Collections.Generic.List<int>();
			// Values from six column-ID attribute names are pooled, so an ID appearing as both
			// ColumnID and ValueColumnID is counted once.
			references.AttributesNamed("ColumnID")
				.Concat(references.AttributesNamed("DataColumnID"))
				.Concat(references.AttributesNamed("LabelColumnID"))
				.Concat(references.AttributesNamed("ColumnDrillDownColumnID"))
				.Concat(references.AttributesNamed("ValueColumnID"))
				.Concat(references.AttributesNamed("CrosstabColumnID"))
				.Each(element =>
				{
					var currentID = Int32.Parse(element.Value);
					if (!ids.Contains(currentID))
						ids.Add(currentID);
				});
			return ids.ToArray();
		}

		public string UsedObjects
		{
			get
			{
				// Empty string when no IDs were found; IDs 3 and 7 give "3,7".
				return string.Join(",", _usedObjects.Select(id => id.ToString()).ToArray());
			}
		}

		public string UsedColumns
		{
			get
			{
				return string.Join(",", _usedColumns.Select(id => id.ToString()).ToArray());
			}
		}
	}
}
