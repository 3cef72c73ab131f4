/*
 * Contract for a web forms page: title, head, form, script site, selected assets and pending
 * updates, plus error logging, default Enter and Escape controls, postback helpers, bubble list
 * population, grid update rollback and closing the window. Because it extends
 * IAttributeModifierRelatedAsset and IUpdaterSite, a page also applies attribute write rules with
 * related-asset modifiers.
 */
using System.Collections;
using ElviRa.Web.Controls;
using ElviRa.Web.Util;
using HtmlControl = System.Web.UI.HtmlControls.HtmlControl;
using HtmlForm = System.Web.UI.HtmlControls.HtmlForm;

namespace ElviRa.Web;

public interface IBasePage : IAttributeModifierRelatedAsset, IUpdaterSite {

    string PageTitle { get; set; }
    bool IsWindowed {get;}

    bool DataSaved { get;}

    HeadControl Head {
        get;
    }

    HtmlForm Form {
        get;
    }

    IScriptSite ScriptSite {
        get;
    }

    ArrayList SelectedAssets {
        get;
    }

    IDictionary PendingUpdates {
        get;
    }

    void LogError(string error);

    void LogError(Oid o, string error);

    /// <summary>
    /// Registers an IErrorWindow alongside the page's own LogError methods.
    /// </summary>
    void RegisterErrorWindow(IErrorWindow errorWindow);

    bool HasErrors {
        get;
    }

    void RegisterDefaultEnter(System.Web.UI.Control ctl);

    void RegisterDefaultEscape(System.Web.UI.Control ctl);

    string BaseGetPostBackEventReference(System.Web.UI.Control c, string args);

    void BaseRegisterStartupScript(string a, string b);

    void PopulateBubbleList(BubbleList List);

    void RaisePostBackEvent(string id, string arg);

    /// <summary>
    /// Takes grid updates as a map from string keys to string dictionaries, plus a grid token and
    /// an asset token.
    /// </summary>
    void RollbackUpdate(System.Collections.Generic.IDictionary<string, System.Collections.Generic.Dictionary<string, string>> gridUpdates,
        string gridtoken, string assettoken);

    /// <summary>
    /// The flag tells whether the window that opened this one is refreshed.
    /// </summary>
    void CloseWindow(bool refreshopener);
}
