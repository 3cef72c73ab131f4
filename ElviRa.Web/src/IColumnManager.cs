/*
 * Finds and maintains columns: by token, by list name, from a column string, all at once, by asset
 * type or types, or by attribute definition. It also creates and deletes custom columns, sets
 * their editability, and adds or removes attributes on them. GetColumnIfHasValue also takes an
 * asset, so its result can depend on that asset.
 */
using System.Collections.Generic;

namespace ElviRa.Web;

public interface IColumnManager
{
	IColumnManagerColumn GetColumn(string token);
    IColumnManagerColumn GetColumnIfHasValue(string token, Asset asset);
	IList<IColumnManagerColumn> CreateColumnList(string columns);
	IEnumerable<IColumnManagerColumn> GetColumnList(string name);
    IEnumerable<IColumnManagerColumn> GetAllColumns();
	/// <summary>
	/// Creates a column from a name, an attribute name and an asset type token, each passed as a
	/// string.
	/// </summary>
	void CreateNonCannedAttributeColumn(string customername, string attribname, string assettypetoken);
	void CreateCustomColumn(string customername);
	void DeleteCustomColumn(IColumnManagerColumn column);
	void UpdateCustomColumnEditability(string columnName, bool isReadOnly);
	void AddCustomAttribute(IColumnManagerColumn column, IAttributeDefinition def);
	void RemoveNonCannedAttribute(IColumnManagerColumn column, IAttributeDefinition def);
    IList<IColumnManagerColumn> GetAnyColumn(IAssetType assettype);
    IList<IColumnManagerColumn> GetAnyColumn(IEnumerable<IAssetType> assettypes);
    IColumnManagerColumn GetAttributeColumn(IAttributeDefinition attdef);
    IColumnManagerColumn GetTrackingSwitchColumn(IAttributeDefinition attdef);
}
