/*
 * Plain data carriers for notifications: a NotificationQuery names the subscription assets and a
 * time span, and a NotificationQueryResult pairs that query with the Notification objects found
 * for it.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace ElviRa {
	public class Notification {
		public readonly string ID;
		public readonly DateTime EventDate;
		public readonly string ContentTag;
		public readonly Oid AssetID;
		public readonly IDictionary Values;

		/// <summary>
		/// Fields are assigned as given with no null checks; Values keeps the caller's dictionary
		/// reference, so later changes to that dictionary show through.
		/// </summary>
		internal Notification(string id, DateTime eventdate, string content, Oid assetid, IDictionary values) {
			this.ID = id;
			this.EventDate = eventdate;
			this.ContentTag = content;
			this.AssetID = assetid;
			this.Values = values;
		}
	}

	public class NotificationCollection : System.Collections.Generic.List<Notification> {}

	public class NotificationQuery {
		public readonly AssetList Subscriptions;
		public readonly TimeSpan TimeSpan;

		/// <summary>
		/// The span defaults to TimeSpan.MaxValue, the largest span.
		/// </summary>
		public NotificationQuery(AssetList subscriptions)
			: this(subscriptions, TimeSpan.MaxValue) { }

		public NotificationQuery(AssetList subscriptions, TimeSpan span) {
			this.Subscriptions = subscriptions;
			this.TimeSpan = span;
		}
	}

	public class NotificationQueryResult {
		public readonly NotificationQuery NotificationQuery;
		public readonly NotificationCollection Notifications;

		internal NotificationQueryResult(NotificationQuery q, NotificationCollection c) {
			this.NotificationQuery = q;
			this.Notifications = c;
		}
	}
}
