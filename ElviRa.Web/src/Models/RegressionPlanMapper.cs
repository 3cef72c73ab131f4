/*
 * Data mapper for RegressionPlan that only deletes. Read, Create, Update and New all throw
 * NotSupportedException. Delete runs the meta model's RegressionPlan.Delete operation on the
 * plan's Oid through the injected services.
 */
using System.Web;
using ElviRa.Meta;
using ElviRa.Model;
using ElviRa.Retrieval;
using ElviRa.Web.Models;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.Models
{
    public partial class RegressionPlanMapper : DataMapper<RegressionPlan>
    {
        public RegressionPlanMapper(IServices services, IMetaModel meta, IOidBuilder oidBuilder, IRetrieveData retriever) : base(services, meta, oidBuilder, retriever)
        {
        }

        /// <summary>
        /// Plans are only deleted through this mapper; they are read through PlanSummaryModel and
        /// PlanEditingModel and saved from the edit form.
        /// </summary>
        protected override RegressionPlan Read(string oidToken)
        {
            throw new System.NotSupportedException();
        }

        protected override Asset Create(RegressionPlan entity)
        {
            throw new System.NotSupportedException();
        }

        protected override Asset Update(RegressionPlan entity)
        {
            throw new System.NotSupportedException();
        }

        public override RegressionPlan New(string oid)
        {
            throw new System.NotSupportedException();
        }

        public override void Delete(string oid)
        {
            // Converts the token to an Oid via the meta model, then executes the operation on it
            // with a null argument and the "delete" string. Failures from the lookup or the
            // operation propagate to the caller.
            _services.Execute(
                _meta.GetOperation("RegressionPlan.Delete"),
                Oid.FromToken(oid, _meta),
                null,
                "delete");
        }
    }
}
