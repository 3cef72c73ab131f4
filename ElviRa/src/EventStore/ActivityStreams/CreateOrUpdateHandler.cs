/*
 * Builds one Created or Updated activity from the changes still left on the event, one target per
 * non-moment change, and streams it to the asset, the acting member, relations, rooms and blocked
 * items. Long text is reported without values, and oid values become activity objects when they
 * resolve.
 */
using ElviRa.EventStore.MetaStream;
using ElviRa.Localization;
using ElviRa.Meta;

namespace ElviRa.EventStore.ActivityStreams
{
	internal class CreateOrUpdateHandler : BaseHandler
	{
		private static ILocalizerResolver _localizerResolver;
		/// <summary>
		/// Resolved from the service locator on first use and then cached in a static field.
		/// </summary>
		private static ILocalizerResolver LocalizerResolver => _localizerResolver ?? (_localizerResolver = ServiceLocator.Locator.Resolve<ILocalizerResolver>());

		/// <summary>
		/// Wording uses the enum name of the verb: Set on Estimate with 5 gives "Estimate was Set
		/// to '5'", and Added on Tags with Tag1 gives "Added Tag1 to Tags".
		/// </summary>
		private static string FormatChangeSummary(string name, ChangeVerb change, string newValue)
		{
			switch (change)
			{
				case ChangeVerb.Set:
					return string.Format("{0} was {1} to '{2}'", name, change, newValue);
				case ChangeVerb.Added:
					return string.Format("{1} {2} to {0}", name, change, newValue);
				case ChangeVerb.Removed:
					return string.Format("{1} {2} from {0}", name, change, newValue);
				case ChangeVerb.SetLongValue:
					return string.Format("{0} was {1} to a new value", name, ChangeVerb.Set);
			}
			return string.Format("{0}: {1} {2}", name, change, newValue);
		}

		/// <summary>
		/// A null value or the null oid's token gives null, so callers fall back to display text
		/// through ??.
		/// </summary>
		private static object GetAsObject(string source)
		{
			if (source == null || source == Oid.Null.ToString())
			{
				return null;
			}
			return GetActivityObject(source);
		}

		public static void Handle(MetaEvent source, int moment, StreamBatch batch)
		{
			var ev = CreateBaseActivity(source);
			var changes = ev.Body.target;
			ev.Body.verb = source.Body.HasPrior ? Verb.Updated : Verb.Created;
			ev.Body.summary = string.Format("{0} {1} {2} '{3}'", ev.Body.actor.displayName, ev.Body.verb,
				source.Body.AssetType, ev.Body.@object.displayName);

			foreach (var change in source.Body.Changes)
			{
				if (change.MomentChange)
				{
					continue;
				}
				// The attribute type, taken from the object's own asset type, picks one of the
				// three target shapes.
				var attrdef = MetaModel.GetAssetType(ev.Body.@object.assetType).GetAttributeDefinition(change.Name);
				var fieldType = attrdef.AttributeType;
				if (fieldType == AttributeType.LongText)
				{
					changes.Add(new TerseChange
					{
						Name = change.Name, 
						Verb = ChangeVerb.SetLongValue.ToString(), 
						Summary = FormatChangeSummary(change.Name, ChangeVerb.SetLongValue, change.NewDisplayValue)
					});
				}
				else if (fieldType == AttributeType.Relation && change.Name == "SelectedValues")
				{
					// Uses the new value's oid, or the old one when the new value is null, and
					// names the change by that asset type's localized display name.
					var changeName = Oid.FromToken(change.NewValue ?? change.OldValue, MetaModel).AssetType.DisplayName;
					var name = LocalizerResolver.Resolve(changeName);
					changes.Add(new Change
					{
						Name = name, 
						NewValue = change.NewDisplayValue, 
						OldValue = change.OldDisplayValue, 
						Verb = change.Change.ToString(), 
						Summary = FormatChangeSummary(name, change.Change, change.NewDisplayValue)
					});
				}
				else
				{
					changes.Add(new Change
					{
						Name = change.Name, 
						NewValue = change.IsOid ? GetAsObject(change.NewValue) ?? change.NewDisplayValue : change.NewDisplayValue, 
						OldValue = change.IsOid ? GetAsObject(change.OldValue) ?? change.OldDisplayValue : change.OldDisplayValue, 
						Verb = change.Change.ToString(), 
						Summary = FormatChangeSummary(change.Name, change.Change, change.NewDisplayValue)
					});
				}
			}
			// Nothing is streamed when no target was added; the member stream is skipped when the
			// member is the asset itself.
			if (changes.Count > 0)
			{
				batch.AddToStream(source.Body.Asset, ev);
				if (MomentlessOid(source.Body.Asset) != MomentlessOid(source.Body.Member))
				{
					batch.AddToStream(source.Body.Member, ev);
				}
				StreamForAllRelations(source.Body.Asset, moment, ev, batch);
				StreamForAllRooms(source.Body.Asset, moment, ev, batch);
				StreamForBlockedItems(ev, moment, batch);
			}
		}
	}
}
