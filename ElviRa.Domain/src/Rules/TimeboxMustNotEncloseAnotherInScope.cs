using System.Data;
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules
{
	public class TimeboxMustNotEncloseAnotherInScope : RuleBase
	{
		private IAttributeDefinition BeginDate;
		private IAttributeDefinition EndDate;
		private IAttributeDefinition Schedule;

		protected override void InternalInitialize(IMetaModel meta, string initializer)
		{
			BeginDate = meta.GetAttributeDefinition("Timebox.BeginDate");
			EndDate = meta.GetAttributeDefinition("Timebox.EndDate");
			Schedule = meta.GetAttributeDefinition("Timebox.Schedule");
		}

		public void Process(IBusinessRuleContext ctx)
		{
			SimpleSelectStatement subquery = new SimpleSelectStatement();
			FromClause existing = subquery.From("Timebox_Now");

			// Excludes the timebox being saved so it does not collide with its own current row.
			existing.On(Predicate.NotEqual(existing["ID"], ctx.ID));
			existing.OnFieldEqual("ScheduleID", ctx.Final(Schedule));
			// Matches timeboxes on the same schedule that lie inside the final dates or wholly
			// enclose them; shared endpoints count, so identical dates also collide.
			existing.On(Predicate.Or(Predicate.And(Predicate.GreaterOrEqual(existing["BeginDate"], ctx.Final(BeginDate)), Predicate.LessOrEqual(existing["EndDate"], ctx.Final(EndDate))),
									 Predicate.And(Predicate.LessOrEqual(existing["BeginDate"], ctx.Final(BeginDate)), Predicate.GreaterOrEqual(existing["EndDate"], ctx.Final(EndDate)))));
			// Here we force it to be an Inner Join.
			JoinClause inner = existing.InnerJoin("BaseAsset_Now");
			inner.OnFieldsEqual("ID", "ID");
			// Here we just add a value filter to the constructed join, we could have built
			// the Join criteria exclusively in the call above, but you might find this format
			// clearer.
			inner.On(Predicate.LessThan(inner["AssetState"], Expression.Literal(AssetState.Deleted, DbType.Byte)));

			ctx.AddPostvalidation(ConditionalThrow(Predicate.Exists(subquery)));
		}
	}
}
