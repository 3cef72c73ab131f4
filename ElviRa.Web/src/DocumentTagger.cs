/*
 * Prepares a page's head and body elements. The body gets theme, font family and font size data
 * attributes from the user settings, plus a class list. The head gets the registered script files,
 * two inline setup calls, a compatibility meta tag, three stylesheets and the favicon link.
 * Nothing happens when the head is null, and only the body step is skipped when the body is null.
 */
using System.Web.UI.HtmlControls;
using ElviRa.Web.Infrastructure;
using ElviRa.Licensing;
using ElviRa.ServiceLocator;
using ElviRa.Web.Controls;
using System.Collections.Generic;
using ElviRa.Web.Infrastructure;
using ElviRa.Web.DomainServices;

namespace ElviRa.Web
{
	public class DocumentTagger : IDocumentTagger
	{
		private readonly ISkin _skin;
		private readonly IUserSettingsService _userSettingsService;

		public DocumentTagger(ISkin skin, IUserSettingsService userSettingsService)
		{
			_skin = skin;
			_userSettingsService = userSettingsService;
		}

		public void TagDocument(HeadControl head, HtmlControl body)
		{
			if (head == null)
			{
				return;
			}

			if (body != null)
			{
				// GetBrowserTags returns an empty list, so the class attribute holds only the
				// edition tag, which is the edition name in lower case.
				var classes = GetBrowserTags();
				classes.Add(GetEditionTag());
				
				body.Attributes.Add("data-theme",_userSettingsService.Theme);
				body.Attributes.Add("data-font-family",_userSettingsService.FontFamily);
				body.Attributes.Add("data-font-size",_userSettingsService.FontSize);
				
				body.Attributes.Add("class", string.Join(" ", classes.ToArray()));
				// Adds the attribute with an empty value, so its presence alone carries the
				// meaning.
				body.Attributes.Add("data-newHeaderEnabled", "");
			}

			head.RegisterScriptFiles(JavaScriptSources.GetAllScripts());
			// ScriptSite.FormatScript fills each # with the given value: the webpack public path
			// here, and the skin's svg bundle on the next line.
			head.RegisterUnsafeScript(ScriptSite.FormatScript("V1Next.setPublicPath(#)", JavaScriptSources.GetWebpackPublicPath()));
			head.RegisterUnsafeScript(ScriptSite.FormatScript("V1Next.Common.SvgBundle(#)", Global.Skin.ResolveSvgBundle()));

			head.RegisterMeta(null, "X-UA-Compatible", "IE=edge,chrome=1");

			head.AddStyleSheet(_skin.ResolveStyleSheet("jquery-ui.custom"));
			head.AddStyleSheet(_skin.ResolveStyleSheet("phoenix"));
			// The last argument sets the media of the "print" stylesheet to print.
			head.AddStyleSheet(_skin.ResolveStyleSheet("print"), "print");
		    
			head.RegisterLink("SHORTCUT ICON", _skin.ResolveImage("icons/favicon.ico"), null, null, null);
		}

        /// <summary>
        /// Registers a measureCRP function. It measures interactive, DOMContentLoaded and complete
        /// times relative to domLoading, logs them, and pins a paragraph with the figures to the
        /// bottom of the page. The script only defines the function and does not call it.
        /// </summary>
        private void AddPerformanceTimingEvents(HeadControl head)
        {
            head.RegisterUnsafeScript(@"
				function measureCRP() {
					var t = window.performance.timing,
						interactive = t.domInteractive - t.domLoading,
						dcl = t.domContentLoadedEventStart - t.domLoading,
						complete = t.domComplete - t.domLoading;
					var content ='interactive: ' + interactive + 'ms, ' +
						'dcl: ' + dcl + 'ms, complete: ' + complete + 'ms';
					console.log('PerfStats: ', content);
					var stats = document.createElement('p');
					stats.setAttribute('data-trackingid', 'performance-stats');
					stats.style.cssText='position: fixed;bottom: 0px;z-index: 1';
					stats.textContent = content;
					document.body.appendChild(stats);
				}
			");
        }

		public string GetThemeTag()
		{
			return _userSettingsService.Theme;
		}

		public List<string> GetBrowserTags()
		{
			return new List<string>();
		}

		public string GetEditionTag()
		{
			// The edition enum name is converted to lower case with invariant culture rules, so
			// the class name does not depend on the server's locale.
			return LicensingSettings.Edition.ToString().ToLowerInvariant();
		}
	}
}
