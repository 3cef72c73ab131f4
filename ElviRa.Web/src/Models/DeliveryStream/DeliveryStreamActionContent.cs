/*
 * Gathers the URLs, localized texts and flags a delivery stream view needs. The constructor
 * resolves every private-set value once, from the URL resolver and the localizer. The public-set
 * properties (resource URL, asset type, element id, action message and the deleted-or-closed flag)
 * are left for the caller to fill. The select and no-history messages also have public setters, so
 * a caller can override what the constructor resolved.
 */
using System.Web.Mvc;

namespace ElviRa.Web.Models.DeliveryStream
{
	public class DeliveryStreamActionContent
	{
		public DeliveryStreamActionContent(IUrlResolver urlResolver, ElviRa.Web.Util.ILocalizer localizer)
		{
			// These three MVC routes all target the DeliveryStream controller, while the V1 REST
			// base comes from its own resolver call.
			InvocationDetailsUrl = urlResolver.MvcAction("InvocationDetails", "DeliveryStream");
			V1RestUrl = urlResolver.V1Rest();
			ExternalActionUrl = urlResolver.MvcAction("ExternalActionInvoke", "DeliveryStream");
			ExternalActionInvocationsUrl = urlResolver.MvcAction("ExternalActionInvocations", "DeliveryStream");
			
			// Each text is resolved once and stored as a plain string, so a later change in the
			// localizer has no effect on this instance.
			HistoryMenuTitle = localizer.Resolve("View'History");
			DeliveryStreamTitle = localizer.Resolve("DeliveryStream");
			DeliveryStreamNotConfiguredMessage = localizer.Resolve("DeliveryStream'Not'Configured'Message");
			DeliveryStreamSelectAnActionMessage = localizer.Resolve("DeliveryStream'Select'Action'Message");
			DeliveryStreamSelectAnInvocationMessage = localizer.Resolve("DeliveryStream'Select'Invocation'Message");
			DeliveryStreamSelectAnSubMessage = localizer.Resolve("DeliveryStream'Select'Sub'Message");
			DeliveryStreamNoHistoryAvailableMessage = localizer.Resolve("DeliveryStream'No'History'Available'Message");
			// Joins both status CSS classes with a single space, so classes "ok" and "fail" would
			// give "ok fail", one string covering either outcome.
			RemoteStatusCssClasses = string.Format("{0} {1}", new SuccessStatus().CssClass, new FailureStatus().CssClass);
			NoMoreResultsMessage = localizer.Resolve("DeliveryStream'NoMoreResults'Message");
			DeliveryStreamHistory = localizer.Resolve("DeliveryStream'History");
			DeliveryStreamAssetDeletedOrClosed = localizer.Resolve("DeliveryStream'Deleter'Or'Closed");
		}

		public string NoMoreResultsMessage { get; private set; }

		public string DeliveryStreamSelectAnInvocationMessage { get; set; }

		public string DeliveryStreamSelectAnActionMessage { get; set; }

		public string DeliveryStreamSelectAnSubMessage { get; set; }

		public string DeliveryStreamNoHistoryAvailableMessage { get; set; }

        /// <summary>
        /// ResourceUrl, AssetType and ElementId stay null until the caller sets them.
        /// </summary>
        public string ResourceUrl { get; set; }

        public string AssetType { get; set; }

        public string ElementId { get; set; }

        public string V1RestUrl { get; private set; }

        public string ExternalActionUrl { get; private set; }

        public string ExternalActionInvocationsUrl { get; private set; }

		/// <summary>
		/// Remains null unless the caller assigns a message.
		/// </summary>
		public Web.Models.Details.DeliveryStreamActionMessage ActionMessage { get; set; }

		public string HistoryMenuTitle { get; private set; }

		public string DeliveryStreamTitle { get; private set; }

		public string DeliveryStreamNotConfiguredMessage { get; private set; }

		public string InvocationDetailsUrl { get; private set; }

		public string RemoteStatusCssClasses { get; private set; }

		public string DeliveryStreamHistory { get; private set; }

		public string DeliveryStreamAssetDeletedOrClosed { get; private set; }

		/// <summary>
		/// The constructor never sets this, so it stays false until the caller marks the asset.
		/// </summary>
		public bool IsDeliveryStreamAssetDeletedOrClosed { get; set; }

	}
}
