using System;
using ElviRa.Localization;

namespace ElviRa.Web.Util.Localization {
    /// <summary>
    /// A forward-only source of localization templates, read one at a time until it gives null.
    /// </summary>
    public interface ITemplateSet : IDisposable {
        Template GetNextTemplate();
    }
}
