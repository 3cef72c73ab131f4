using System;
using System.Linq;
using ElviRa.Web.UIMeta;
using System.Web;

namespace ElviRa.Web.Util
{
    public class PermaLinkHelper
    {
		/// <summary>
		/// Returns the saved PermaLink, which may actually be "Conversations&stream=midValue".
		/// This occurs when the PermaLink is "Conversations", and the stream is specified.
		/// </summary>
		public static string ReliableSavedPermalink
		{
			get
			{
				string retval = null;
				UIMeta.UserSettingsCustomization us = ElviRa.Web.Global.UserEntitySpace.Get<UIMeta.UserSettingsCustomization>(UIFactory.Default.UserSettingsCustomizationId);
				// The user's SelectedPage is used only when their customization exists and the
				// page also exists in the system space; otherwise the system-wide default is used.
				if (ElviRa.Web.Global.UserEntitySpace.Exists(UIFactory.Default.UserSettingsCustomizationId)) retval = us.SelectedPage;
				if (String.IsNullOrEmpty(retval) || !Global.SystemEntitySpace.Exists(retval))
					retval = Global.SystemEntitySpace.Get<UserSettings>(UIFactory.Default.UserSettingsId).SelectedPage;
				// us is fetched before the Exists check, so its RecentStream is read even when the
				// customization did not exist.
				if (retval == "Conversations" && !String.IsNullOrEmpty(us.RecentStream)) retval = retval + "&stream=" + us.RecentStream;
				return retval;
			}
		}

		/// <summary>
		/// Returns the V1Url on which the current user just visited; or if no url; then last; or the Saved.
		/// </summary>
		public static V1Url LastVisitiedPermalinkUrl
		{
			// Tries the current URL's menu first, then the referrer's, and then the saved
			// permalink.
			get { return GetV1Url(GetID(HttpContext.Current.Request.Url) ?? GetID(HttpContext.Current.Request.UrlReferrer) ?? ReliableSavedPermalink); }
		}

        #region Class Methods

        public static string GetURL(string pageId)
        {
            // Returns null for an empty id, while GetV1Url returns a URL without a menu.
            if (string.IsNullOrEmpty(pageId))
            {
                return null;
            }
			V1Url url = GetV1Url(pageId);
            return url.ToString();

        }

		public static V1Url GetV1Url(string pageId)
		{
            V1Url url = new V1Url();

          
            if (!string.IsNullOrEmpty(pageId))
            {
                // The first segment is the menu id and the rest are name=value pairs. For example,
                // "Conversations&stream=5" gives menu=Conversations and stream=5.
                string[] splits = pageId.Split('&');
                url.Parameters["menu"] = splits[0];
                for (int i = 1; i < splits.Length; i++)
                {
                    string[] paramPair = splits[i].Split('=');
                    // A segment without exactly one '=' is dropped, so a value containing '=' is
                    // lost.
                    if (paramPair.Length == 2)//otherwise - unknown parameter, just skip it
                    {
                        url.Parameters[paramPair[0]] = paramPair[1];
                    }
                }
            }

            return url;
		}

        /// <summary>
        /// Extracts menu id from url 
        /// </summary>
        /// <param name="url">url</param>
        /// <returns>id</returns>
        public static string GetID(string url)
        {
            return GetID(new V1Url(url));
        }

        /// <summary>
        /// Gets menu id from url 
        /// </summary>
        /// <param name="url">url</param>
        /// <returns>Menu id</returns>
        public static string GetID(Uri url)
        {
            if (url == null) return null;
            return GetID(new V1Url(url));
        }

        /// <summary>
        /// Gets menu id from url 
        /// </summary>
        /// <param name="url">url</param>
        /// <returns>Menu id</returns>
        public static string GetID(V1Url url)
        {
            return url.Parameters["menu"];

        }
        #endregion
    }
}
