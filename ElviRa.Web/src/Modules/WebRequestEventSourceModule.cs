/*
 * An HTTP module that writes a begin event when each request starts and an end event when it
 * finishes, resolving the WebRequestEventSource from the locator each time.
 */
using System;
using System.Web;
using ElviRa.ServiceLocator;
using ElviRa.Web.EventTracing;

namespace ElviRa.Web.Modules
{
	public class WebRequestEventSourceModule : IHttpModule
	{
		public void Init(HttpApplication app)
		{
			app.BeginRequest += BeginRequest;
			app.EndRequest += EndRequest;
		}

		private void BeginRequest(Object source, EventArgs e)
		{
			Locator.Resolve<WebRequestEventSource>().BeginWebRequest(); 
		}

		private void EndRequest(Object source, EventArgs e)
		{
			Locator.Resolve<WebRequestEventSource>().EndWebRequest();
		}

		public void Dispose()
		{
		}
	}
}
