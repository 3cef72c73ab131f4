/*
 * Layout choices for asset detail: rich-text order, columns, description expansion, left column
 * width, and pinned fields held in one string.
 */
namespace ElviRa.Web.Controllers;

public interface IAssetDetailLayoutSettings
{
    bool IsRichTextFirst { get; set; }
    bool IsColumns { get; set; }
    bool IsDescriptionExpanded { get; set; }
    int LeftColumnWidth { get; set; }
    string PinnedFields { get; set; }
}
