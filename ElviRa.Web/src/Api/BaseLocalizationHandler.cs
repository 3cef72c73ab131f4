/*
 * Base for localization endpoints that need no authentication. GET and HEAD responses are made
 * publicly cacheable for an hour, cached separately per client language and tagged with an ETag
 * built from the localizer's last change time, while other methods are marked uncacheable.
 * Subclasses call ETagMatches to choose between a cached reply and fresh output.
 */
using System;
using System.Web;
using ElviRa.ServiceLocator;
using ElviRa.Web.Util;

namespace ElviRa.Web.Api {
	public abstract class BaseLocalizationHandler : BaseHandler {
		/// <summary>
		/// Filled on first read of ETag and then reused for every later request, since nothing here
		/// resets it.
		/// </summary>
		private static string _eTag;

		protected override bool Authenticate() {
			return true;
		}

		protected override void InternalInitialize() {
			if (Request.HttpMethod == "GET" || Request.HttpMethod == "HEAD") {
				Response.Cache.SetCacheability(HttpCacheability.Public);
				Response.Cache.VaryByHeaders.UserLanguage = true;
				Response.Cache.SetMaxAge(TimeSpan.FromMinutes(60));
				Response.Cache.SetETag(ETag);
			} else {
				Response.Cache.SetCacheability(HttpCacheability.NoCache);
			}
		}

		protected bool ETagMatches() {
			string requestEtag = RequestEtag;
			return requestEtag != null && requestEtag == ETag;
		}

		private static string ETag {
			get {
				// The tag is the quoted text of DateTime.ToBinary for the last change time, so it
				// changes only if that time changes before the first read.
				return _eTag ?? (_eTag = "\"" + Locator.Resolve<ILocalizer>().LastChangeTimeUtc.ToBinary().ToString() + "\"");
			}
		}
	}
}
