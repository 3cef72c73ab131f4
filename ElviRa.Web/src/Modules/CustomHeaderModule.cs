/*
 * An HTTP module that, just before headers are sent, adds V1-MemberID and V1-AuthType headers to
 * requests that have an authentication ticket. Failures are logged rather than thrown.
 */
using System;
using System.Web;
using ElviRa.ServiceLocator;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Config;
using ElviRa.Web.DomainServices;

namespace ElviRa.Web.Modules
{
	public class CustomHeaderModule : IHttpModule
	{
		private HttpApplication _app;
		private string _instancePrefix;

		public void Init(HttpApplication app)
		{
			_app = app;
			
			var env = Locator.Resolve<IEnvironment>();
			// Computed once per module instance. With instance name "inst", the member header
			// becomes "inst/" followed by the serialized member ID.
			_instancePrefix = env.InstanceName + "/";

			_app.PreSendRequestHeaders += AddHeaders;
		}

		private void AddHeaders(object app, EventArgs e)
		{
			try
			{
				var ticket = Security.TryGetTicket(_app.Context);
				
				if(ticket == null)
					return;

				var instancePrefixMemberId = _instancePrefix + ticket.MemberID.Serialize();
				var authType = Security.TryGetUserAuthType(_app.Context);

				var response = _app.Response;
				response.AppendHeader("V1-MemberID", instancePrefixMemberId);
				response.AppendHeader("V1-AuthType", authType);
			}
			catch(Exception logged)
			{
				Global.Log(logged);
			}
		}

		public void Dispose()
		{
		}
	}
}
