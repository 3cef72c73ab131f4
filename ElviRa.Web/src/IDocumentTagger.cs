/*
 * Tags the head and body of a document, and exposes browser, edition and theme tags.
 */
using System.Collections.Generic;
using ElviRa.Web.Controls;
using HtmlControl = System.Web.UI.HtmlControls.HtmlControl;

namespace ElviRa.Web;

public interface IDocumentTagger
{
    void TagDocument(HeadControl head, HtmlControl body);
    List<string> GetBrowserTags();
    string GetEditionTag();
    string GetThemeTag();
}
