/*
 * Passes an MPX project export on to a later request. Execute stores this object in the ASP.NET
 * cache under a random key and redirects to DownloadFile.aspx with that key as the Key parameter.
 * Render writes the bytes as an attachment.
 */
using System.Web;
using System.Web.Caching;
using System;

namespace ElviRa.Web.Util {
	public class DownloadMPXInfo {
		private readonly byte[] _content;

		public DownloadMPXInfo(byte[] content) {
			_content = content;
		}

		public void Render(HttpResponse response) {
			response.ContentType = "application/vnd.ms-project";
			response.AddHeader("Content-Disposition", "attachment; filename=\"export.mpx\"");
			response.OutputStream.Write(_content, 0, _content.Length);
		}

		public void Execute() {
			var key = Guid.NewGuid().ToString("N");
			AddMeToCache(key);
			RedirectToAspx(key);
		}

		private void AddMeToCache(string cachekey) {
			// The item expires 30 seconds after its last access. NotRemovable stops memory
			// pressure from evicting it before then.
			HttpContext.Current.Cache.Add(cachekey, this, null, Cache.NoAbsoluteExpiration,
			                              TimeSpan.FromSeconds(30), CacheItemPriority.NotRemovable, null);
		}

		private static void RedirectToAspx(string cachekey) {
			var next = new V1Url("~/DownloadFile.aspx");
			next.SetParameter("Key", cachekey);
			HttpContext.Current.Response.Redirect(next.ToString(), true);
		}
	}
}
