/*
 * A business rule that stops changes from raising the number of seat-using members past the
 * licensed limit. It does nothing when the license allows unlimited users. When a member's
 * username or asset state gets a new value, Process stores a member count in the batch variable
 * oldcount. It then registers a postvalidation that compares oldcount with a fresh count.
 */
using System.Data;
using Ex = ElviRa.Relational.Expression;
using Pred = ElviRa.Relational.Predicate;
using MetaModel = ElviRa.Meta.IMetaModel;
namespace ElviRa.Licensing.Rules
{
	/// <summary>
	/// Limits users based upon the license references.
	/// </summary>
	public class LimitActiveUsers : RuleBase, ElviRa.Meta.IBusinessRule, ElviRa.Meta.IBusinessRule<ElviRa.Meta.IBusinessRuleContext>, ElviRa.Meta.IBusinessRuleBase
	{
		Ex AdminID = 20;

		IAssetType _member;
		IAttributeDefinition _username;
		IAttributeDefinition _logindisabled;
		IAttributeDefinition _assetstate;
		protected override void InternalInitialize(MetaModel meta, string initializer)
		{
			_member = meta.GetAssetType("Member");
			_username = meta.GetAttributeDefinition("Member.Username");
			_logindisabled = meta.GetAttributeDefinition("Member.IsLoginDisabled");
			_assetstate = meta.GetAttributeDefinition("Member.AssetState");
		}

		public void Process(ElviRa.Meta.IBusinessRuleContext ctx)
		{
			if (LicensingSettings.Current.IsUnlimitedActiveUsers)
				return;

			if (ctx.HasNewValue(_username)
				|| ctx.HasNewValue(_assetstate)
				)
			{
				ElviRa.Relational.Variable oldcount = ctx.Batch.Variable(ctx.Generate.Alias("oldcount"), DbType.Int32);

				var select = SelectCount(ctx);
				select.Assign(oldcount, Ex.Count());
				ctx.AddNewValueAssignment(select);

				select = SelectCount(ctx);
				select.Select(Ex.Count());

				// The condition holds only when oldcount was already at or above the limit and the
				// fresh count is higher. With a limit of 10: 10 to 11 meets it, while 9 to 10 and
				// 12 to 12 do not.
				Pred isabove = Pred.And(
					Pred.GreaterOrEqual(oldcount, LicensingSettings.Current.MaxAllowedActiveUsers),
					Pred.LessThan(oldcount, Ex.Subquery(select)));
				ctx.AddPostvalidation(ConditionalThrow(isabove));
			}
		}

		ElviRa.Relational.SimpleSelectStatement SelectCount(ElviRa.Meta.IBusinessRuleContext ctx)
		{
			var select = new ElviRa.Relational.SimpleSelectStatement();
			// Counts Member_Now rows flagged UsesLicense, leaving out the row whose ID equals
			// AdminID. A new statement is built on each call because one copy becomes an
			// assignment and the other becomes a subquery.
			var from = select.From("Member_Now", "MN");
			from.OnFieldEqual("UsesLicense", true);
			from.On(Pred.NotEqual(from["ID"], AdminID));

			return select;
		}
	}
}
