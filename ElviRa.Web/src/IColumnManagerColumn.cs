/*
 * Describes one column: the attributes it selects, headings and icons, justification, editability,
 * checkbox, sort and filter flags. Two indexers look up a ColumnTerm by one asset type or by a
 * selection of types. IsValid and Exception report the column's validity and the exception tied to
 * it.
 */
using System;
using System.Collections.Generic;
using ElviRa.Web.Util;

namespace ElviRa.Web;

public interface IColumnManagerColumn
{
	AttributeSelection Attributes { get; }
	string ColumnHeading { get; }
	ColumnSelection Selection { get; }
	string Name { get; }
	string Description { get; }
	AssetTypeSelection AssetTypes { get; }
	bool IsValid { get; }
	Exception Exception { get; }
	ColumnManager.JustifyOption Justify { get; }
	bool IsAlwaysEditable { get; }
	bool IsNeverEditable { get; }
    string Heading {get;}
    string ShortHeading {get;}
    string HeaderIcon { get;} // image
    string SvgHeaderIcon { get;} // svg icon
    bool HasCheckbox { get;}
    string CheckboxGroupValue { get; }
    bool IsSortable { get;}
    bool IsCustom { get;}
    bool IsFilterable { get; }
    bool IsFilterableForType(IAssetType type);
    ColumnTerm this[IAssetType assettype] { get; }
    ColumnTerm this[AssetTypeSelection assettypes] { get; }
    /// <summary>
    /// Tells whether this column uses the given SharedKey.
    /// </summary>
    bool SharesKey(SharedKey key);
    IEnumerable<ColumnTerm> GetAllTermsForAssetType(IAssetType assetType);
}
