/*
 * An HTTP module that, at the end of each request, logs the logged-in member's ID and browser user
 * agent through ActivityLogger. It attaches nothing when AppSettings.RunSilent is set.
 */
using System;
using System.Web;
using ElviRa.ServiceLocator;
using ElviRa.Web.Config;
using ElviRa.Web.DomainServices;

namespace ElviRa.Web.Modules
{
	public class ActivityLoggingModule : IHttpModule
	{
		private ElviRa.Web.DomainServices.ActivityLogger _activityLogger;
		public void Init(HttpApplication context)
		{
			if(AppSettings.RunSilent)
				return;

			_activityLogger = Locator.Resolve<ActivityLogger>();
			context.EndRequest += (a, b) => ProcessActivity();
		}

		private void ProcessActivity()
		{
			// Anonymous requests are skipped. Any failure, including from the int cast, is logged
			// and swallowed so it cannot break the response.
			try
			{
				var user = Security.LoggedInUser;
				if (user == null)
				{
					return;
				}

				var memberId = (int)user.Key;
				var browserData = HttpContext.Current.Request.UserAgent;

				_activityLogger.Log(memberId, browserData);
			}
			catch (Exception ex)
			{
				Global.Log(ex);
			}
		}

		public void Dispose()
		{
		}
	}
}
