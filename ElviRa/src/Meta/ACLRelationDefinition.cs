/*
 * Defines a many-to-many relation stored in an ACL table. Adding or removing a related value
 * queues SQL that maintains ScopeMemberACL rows and then calls the Security_GenerateEffectiveACL
 * procedure for the affected scope and member pair. The constructors fix three values: direction,
 * rights mask, and whether the mask equals the OwnAssets right. Renamed, per-asset-type and
 * reciprocal instances copy these values. The reciprocal flag swaps which side is the scope and
 * which is the member in both queued updates, and the mask chooses the join filter that
 * QualifyMiddleJoin uses when the relation is read.
 */
using System;
using ElviRa.Relational;

namespace ElviRa.Meta
{
	internal class ACLRelationDefinition : MultiMultiRelationDefinition
	{
		private readonly bool _isreciprocal;
		private readonly long _mask;
		private readonly bool _ownerRelation;

		public ACLRelationDefinition(string name, AssetType assettype, AssetType otherassettype, string reciprocalname, string validvaluesfilter, string newvalidvaluesfilter, string quickvaluesfilter, string newquickvaluesfilter, string table, string keycolumn, string otherkeycolumn, long mask, bool isbasic, bool isassethistory, bool isassethistory2, bool isActivityStream, bool isActivityStream2)
			: base(name, assettype, otherassettype, reciprocalname, validvaluesfilter, newvalidvaluesfilter, quickvaluesfilter, newquickvaluesfilter, table, keycolumn, otherkeycolumn, isbasic, isassethistory, isassethistory2, isActivityStream, isActivityStream2)
		{
			_isreciprocal = false;
			_mask = mask;
			// Compared once here so QualifyMiddleJoin can filter on the Owner column instead of on
			// bits when this relation carries exactly the OwnAssets right mask.
			_ownerRelation = (Meta.Rights("OwnAssets").Mask == mask);
		}

		public ACLRelationDefinition(ACLRelationDefinition original, string newname)
			: base(original, newname)
		{
			_isreciprocal = original._isreciprocal;
			_mask = original._mask;
			_ownerRelation = original._ownerRelation;
		}

		public ACLRelationDefinition(AssetType assettype, ACLRelationDefinition basedef)
			: base(assettype, basedef)
		{
			_isreciprocal = basedef._isreciprocal;
			_mask = basedef._mask;
			_ownerRelation = basedef._ownerRelation;
		}

		/// <summary>
		/// Builds the reverse side from an existing definition; marking it reciprocal makes the
		/// queued updates treat the added asset as the scope and the updating asset as the member.
		/// </summary>
		public ACLRelationDefinition(string validvaluesfilter, string newvalidvaluesfilter, string quickvaluesfilter, string newquickvaluesfilter, ACLRelationDefinition reciprocal, bool isbasic)
			: base(validvaluesfilter, newvalidvaluesfilter, quickvaluesfilter, newquickvaluesfilter, reciprocal, isbasic)
		{
			_isreciprocal = true;
			_mask = reciprocal._mask;
			_ownerRelation = reciprocal._ownerRelation;
		}

		protected override void InternalQueueAddValue(AssetUpdateBase update, object value)
		{
			Expression assetid;
			var oid = value as Expression;
			// A value is either a ready expression, used as it is, or an Oid; a null Oid queues
			// nothing at all.
			if (oid == null)
			{
				var valueoid = (Oid)value;
				if (valueoid.IsNull)
					return;

				assetid = Resolve(valueoid, update);
			}
			else
			{
				assetid = oid;
			}

			// The asset is recorded in the update's added set for this relation before the ACL SQL
			// is built.
			update.Added(this).Add(assetid);

			// Example: on the forward side, with update.ID 10 and value 20, the scope is 10 and
			// the member is 20; the reciprocal side gives scope 20 and member 10.
			var scopeid = _isreciprocal ? assetid : update.ID;
			var memberid = _isreciprocal ? update.ID : assetid;

			var aclupdate = new UpdateOrInsertStatement("ScopeMemberACL");
			aclupdate.Key("ScopeID", scopeid);
			aclupdate.Key("MemberID", memberid);

			// RoleID is copied from the member's Member_Now.DefaultRoleID. Owner is set true when
			// that role's RightsMask shares any bit with the fixed mask below, and false
			// otherwise.
			var memberjoin = aclupdate.From("Member_Now");
			memberjoin.OnFieldEqual("ID", memberid);
			aclupdate.Update("RoleID", memberjoin["DefaultRoleID"]);

			var roljoin = memberjoin.InnerJoin("Role_Now");
			roljoin.OnFieldEqual("ID", memberjoin["DefaultRoleID"]);

			var owncase = Expression.Case(false);
			owncase.Add(Predicate.AnyBitsSet(roljoin["RightsMask"], 8589869056L), true);
			aclupdate.Update("Owner", owncase);

			var call = new ProcedureStatement("Security_GenerateEffectiveACL");
			call.Parameter(scopeid);
			call.Parameter(memberid);

			// The upsert and the procedure call run only when the resolved asset id is not null at
			// execution time, and in that order, so the effective ACL is regenerated from the row
			// just written.
			var control = new IfStatement(Predicate.IsNotNull(assetid), aclupdate);
			control.Statements.Add(call);

			update.AddMultiMultiUpdate(control);
		}

		/// <summary>
		/// Removal deletes the scope/member row, may re-insert a row with zero role and owner, and
		/// finally regenerates the effective ACL for the pair.
		/// </summary>
		protected override void InternalQueueRemoveValue(AssetUpdateBase update, object value)
		{
			// remove all values NOT supported for multi-multi... for now
			if (value == null)
				throw new ArgumentNullException("value", "Remove All values from multi-multi not supported... sorry");

			var valueoid = (Oid)value;
			if (valueoid.IsNull)
				return;

			var assetid = Resolve(valueoid, update);
			update.Removed(this).Add(assetid);

			var scopeid = _isreciprocal ? assetid : update.ID;
			var memberid = _isreciprocal ? update.ID : assetid;

			var aclupdate = new DeleteStatement("ScopeMemberACL");
			aclupdate.WhereFieldEqual("ScopeID", scopeid);
			aclupdate.WhereFieldEqual("MemberID", memberid);

			// The insert selects from Scope_Now joined to this relation's table on the scope's
			// ParentID. It adds a row only when the parent has a non-zero RoleID for the same
			// member; otherwise the delete stands alone.
			var aclinsert = new InsertStatement("ScopeMemberACL");
			aclinsert.Insert("ScopeID", scopeid);
			aclinsert.Insert("MemberID", memberid);
			aclinsert.Insert("RoleID", Expression.Zero());
			aclinsert.Insert("Owner", Expression.Zero());

			var scopejoin = aclinsert.From("Scope_Now");
			scopejoin.OnFieldEqual("ID", scopeid);
			var parentjoin = scopejoin.InnerJoin(Table);
			parentjoin.OnFieldsEqual("ScopeID", "ParentID");
			parentjoin.OnFieldEqual("MemberID", memberid);
			parentjoin.On(Predicate.NotEqual(parentjoin["RoleID"], Expression.Zero()));

			var call = new ProcedureStatement("Security_GenerateEffectiveACL");
			call.Parameter(scopeid);
			call.Parameter(memberid);

			var control = new IfStatement(Predicate.IsNotNull(assetid), aclupdate);
			control.Statements.Add(aclinsert);
			control.Statements.Add(call);

			update.AddMultiMultiUpdate(control);
		}

		protected override bool IsHistoricalTable
		{
			get { return false; }
		}

		/// <summary>
		/// A mask of -1 accepts any non-zero RightsMask, and the owner relation requires Owner = 1.
		/// Any other mask requires at least one shared bit: mask 4 matches RightsMask 6 but not 2.
		/// </summary>
		protected override void QualifyMiddleJoin(FromClause middlejoin, Expression momentslice)
		{
			var mask = middlejoin["RightsMask"];
			Predicate joincondition;
			if (_mask == -1)
				joincondition = Predicate.NotEqual(mask, Expression.Zero());
			else if (_ownerRelation)
				joincondition = Predicate.Equal(middlejoin["Owner"], Expression.One());
			else
				joincondition = Predicate.AnyBitsSet(mask, _mask);

			middlejoin.On(joincondition);
		}

		public override SearchBuilder FindRelated(SearchBuilder searchBuilder)
		{
			// Searches go through the relation's table from KeyColumn to OtherKeyColumn and apply
			// this attribute's filter. When the relation is downcast, they are also restricted to
			// the related type's current read table.
			var userBuilder = searchBuilder.SearchRelatedThrough(Table, KeyColumn, OtherKeyColumn);
			userBuilder.ApplyAttributeFilter(this);

			if (IsDowncast)
			{
				userBuilder.ByAsset(RelatedAssetType.ReadTableNow);
			}

			return userBuilder.RelatedSearchBuilder;
		}
	}
}
