using System;
using System.Collections;
using System.Linq;
using System.Text;
using ElviRa.Relational;
using ElviRa.Utility;

namespace ElviRa.Meta
{
	/// <summary>
	/// A string attribute that is stored hashed.
	/// </summary>
	internal class HashedAttributeDefinition : SimpleAttributeDefinition
	{
		/// <summary>
		/// Construct a new HashedAttributeDefinition.
		/// </summary>
		/// <param name="name">Attribute name</param>
		/// <param name="assettype">AssetType the stored hash assigns to.</param>
		/// <param name="attributetype">Strings.</param>
		/// <param name="isrequired">Is this a required attribute?</param>
		/// <param name="isreadonly">Can this attribute be changed?</param>
		/// <param name="validvaluesfilter">A where filter to validate accepted values of this attribute.</param>
		/// <param name="quickvaluesfilter">A where filter to give a quick list of values used as defaults.</param>
		/// <param name="attributecolumn">The database column that stores this attribute.</param>
		/// <param name="isbasic">Is this a basic or advanced attribute?</param>
		public HashedAttributeDefinition(string name, AssetType assettype, AttributeType attributetype, bool isrequired, bool isreadonly, string validvaluesfilter, string newvalidvaluesfilter, string quickvaluesfilter, string newquickvaluesfilter, string attributecolumn, bool isbasic)
			: base(name, assettype, attributetype, isrequired, isreadonly, validvaluesfilter, newvalidvaluesfilter, quickvaluesfilter, newquickvaluesfilter, attributecolumn, isbasic)
		{}

		[AncestorOverride]
		public override void SetSelect(SelectBuilder builder, AttributeDefinition originator)
		{
			// The stored hash is never returned; the attribute always selects as null.
			builder.AddSelectedAttribute(new NullSelectedAttribute(originator));
		}

		/// <summary>
		/// Transform the given string into a SHA 256 byte array.
		/// </summary>
		/// <param name="value">The string to transform and store.</param>
		/// <returns>The byte array representing its remote hash</returns>
		protected object TransformValue(object value)
		{
			// A null yields a null hash, so a null stays null on insert and update.
			if (value == DB.Null)
			{
				return null;
			}
			else if (value is string)
			{
				return TransformValue((string) value);
			}
			else if (value is Expression)
			{
				//assume this expression is already hashed.
				return value;
			}
			else
			{
				// Any other value must be a sequence of strings, each hashed in turn; anything
				// else fails the cast.
				return ((System.Collections.IEnumerable) value).Cast<string>().Select(TransformValue);
			}
		}

		/// <summary>
		/// Transform the given string into a SHA 256 byte array.
		/// </summary>
		/// <param name="value">The string to transform and store.</param>
		/// <returns>The byte array representing its remote hash</returns>
		protected byte[] TransformValue(string value)
		{
			// Bytes are UTF-16, so a stored value matches only when hashed from the same encoding.
			byte[] data = Encoding.Unicode.GetBytes(value);
			return CryptoHash.SHA256.ComputeHash(data);
		}

		/// <summary>
		/// Queue an insert to generate the remote hash value of the given string to insert.
		/// </summary>
		/// <param name="insert"></param>
		/// <param name="value"></param>
		[AncestorOverride]
		protected override void InternalQueueInsert(AssetInsert insert, object value)
		{
			// Inserts, updates and predicates all hash first, so comparisons run against stored
			// hashes, never plain text.
			base.InternalQueueInsert(insert, TransformValue(value));
		}

		/// <summary>
		/// Queue an update to generate the remote hash value of the given string to insert.
		/// </summary>
		/// <param name="update"></param>
		/// <param name="value"></param>
		[AncestorOverride]
		protected override void InternalQueueUpdate(AssetUpdate update, object value)
		{
			base.InternalQueueUpdate(update, TransformValue(value));
		}

		/// <summary>
		/// Hash the given value in order to build a predicate.
		/// </summary>
		/// <param name="op"></param>
		/// <param name="value"></param>
		/// <param name="statement"></param>
		/// <param name="table"></param>
		/// <returns></returns>
		[AncestorOverride]
		public override Predicate BuildPredicate(OpType op, bool polarity, object value, SelectStatement statement, AssetJoin join)
		{

			// A predicate compares hashes, so only exact equality of the whole string can match.
			return base.BuildPredicate(op, polarity, TransformValue(value), statement, join);
		}

		[AncestorOverride]
		public override Predicate BuildPredicate(OpType op, bool polarity, object value, SelectStatement select, FromClauseWrapper table, IDictionary map, AliasGenerator generate, Expression instigator, Expression momentslice, Expression assetIdentity)
		{
			return base.BuildPredicate(op, polarity, TransformValue(value), select, table, map, generate, instigator, momentslice, assetIdentity);
		}
	}
}
