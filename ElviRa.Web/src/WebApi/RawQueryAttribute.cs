/*
 * Lets an action receive the request's raw, unparsed query string in a string parameter marked
 * [RawQuery].
 */
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http;
using System.Web.Http.Controllers;
using System.Web.Http.Metadata;

namespace ElviRa.Web.WebApi
{
	[AttributeUsage(AttributeTargets.Parameter, Inherited = true, AllowMultiple = false)]
	public sealed class RawQueryAttribute : ParameterBindingAttribute
	{
		/// <summary>
		/// Checked when the binding is created, so a non-string parameter fails there rather than
		/// on each request.
		/// </summary>
		public override HttpParameterBinding GetBinding(HttpParameterDescriptor parameter)
		{
			if (parameter.ParameterType != typeof(string))
			{
				throw new InvalidOperationException("[RawQuery] can only be applied to string parameters.");
			}

			return new RawQueryParameterBinding(parameter);
		}

		private sealed class RawQueryParameterBinding : HttpParameterBinding
		{
			public RawQueryParameterBinding(HttpParameterDescriptor descriptor) : base(descriptor) { }

			public override Task ExecuteBindingAsync(
				ModelMetadataProvider metadataProvider,
				HttpActionContext actionContext,
				CancellationToken cancellationToken)
			{
				// Uri.Query keeps the leading '?', e.g. "?a=1&b=2", and is an empty string when
				// the URI has no query.
				SetValue(actionContext, actionContext.Request.RequestUri.Query);
				return Task.CompletedTask;
			}
		}
	}
}
