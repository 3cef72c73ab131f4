using System;

using ElviRa.Relational;

namespace ElviRa.Meta
{
	/// <summary>
	/// Factor methods in common between SimpleAttributeDefinition and RelationDefinition that involve FieldUpdate.
	/// </summary>
	internal class FieldUpdateHelper
	{
		/// <summary>
		/// The key pairs the update with a prefixed token, so field updates for different tokens on
		/// one update never collide, and other entries kept in the same Map cannot be mistaken for
		/// one.
		/// </summary>
		private static object MakeFieldUpdateKey(AssetUpdateBase update, string Token)
		{
			return new Pair(update, "FieldUpdate_" + Token);
		}

		/// <summary>
		/// Implement the lookup contract by using the Update's Map to lookup the field update, 
		/// creating an instance of the field update if it has not been looked up before.
		/// </summary>
		/// <param name="update">
		/// The AssetUpdate, its Map, used to store the FieldUpdate instances.
		/// </param>
		/// <param name="Token">
		/// The Token of the FieldUpdate
		/// </param>
		/// <returns>
		/// The newly created field update or the FieldUpdate recalled from the AssetUpdate's Map
		/// </returns>
		public static FieldUpdate LookupFieldUpdate(AssetUpdateBase update, string Token)
		{
			object fieldKey = MakeFieldUpdateKey(update, Token);
			FieldUpdate fieldUpdate = (FieldUpdate)update.Map[fieldKey];
			// The first lookup for a token creates the FieldUpdate and stores it, so later calls
			// with the same update and token share one instance.
			if (fieldUpdate == null)
				update.Map[fieldKey] = fieldUpdate = new FieldUpdate(Token);
			return fieldUpdate;
		}

		public static Expression InternalOriginalExpression(AssetUpdateBase update, string Token, Func<AssetUpdateBase,Variable> CreateOriginalExpression)
		{
			FieldUpdate fieldUpdate = LookupFieldUpdate(update, Token);
			// The original expression is built once and cached on the FieldUpdate, so repeated
			// calls reuse the same subquery instead of building a new one.
			if (!fieldUpdate.HasOldValue)
				fieldUpdate.OldValue = CreateOriginalExpression(update);
			return fieldUpdate.OldValue;
		}

		public static Expression InternalFinalExpression(AssetUpdateBase update, string Token, Func<AssetUpdateBase,Variable> CreateOriginalExpression)
		{
			FieldUpdate fieldUpdate = LookupFieldUpdate(update, Token);
			// A queued new value wins over the original; only when none is set does the final
			// value fall back to the cached original.
			if (fieldUpdate.HasNewValue)
				return fieldUpdate.NewValue;
			if (!fieldUpdate.HasOldValue)
				fieldUpdate.OldValue = CreateOriginalExpression(update);
			return fieldUpdate.OldValue;
		}
	}
}
