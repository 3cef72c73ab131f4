/*
 * Builds the attribute mapping for the plan edit form and uses it to load a plan or start a new
 * one. GetMapping copies each retrieved attribute into the matching field's Value, with Scope
 * going to both the project field and a ScopeAmbit. FindById runs that mapping on one plan and
 * includes deleted plans. New runs the same mapping to create a model. Save and Delete are not
 * supported.
 */
using ElviRa.Retrieval;
using ElviRa.ServiceLocator;
using ElviRa.Visibility;
using ElviRa.Web.Models;
using ElviRa.Web.Persistence;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.Models
{
    using PlanEditMappingBuilder = IMappingIntermediate<PlanEditingModel>;

    public partial class PlanEditingModelMapper : IMapper<PlanEditingModel>
    {
        private readonly IMappingBuilder _mappingBuilder;

        public PlanEditingModelMapper(IMappingBuilder mappingBuilder)
        {
            _mappingBuilder = mappingBuilder;
        }

        /// <summary>
        /// Scope is mapped twice: once as a string for the Project field, and once as an Oid to
        /// build the ScopeAmbit. Owner is likewise mapped both as an ID and through Owner.Name.
        /// </summary>
        public IMapping<PlanEditingModel> GetMapping()
        {
            return _mappingBuilder.For<PlanEditingModel>()
                .Map<string>("Name", (plan, name) => { plan.Name.Value = name; })
                .Map<string>("Number", (plan, number) => { plan.Number.Value = number; })
                .Map<string>("Description", (plan, description) => { plan.Description.Value = description; })
                .Map<string>("Owner", (plan, ownerID) => { plan.Owner.Value = ownerID; })
                .Map<string>("Owner.Name", (plan, owner) => { plan.OwnerName.Value = owner; })
                .Map<string>("Scope", (plan, scopeID) => { plan.Project.Value = scopeID; })
                .Map<string>("Scope.Name", (plan, scope) => { plan.ProjectName.Value = scope; })
                .Map<string>("Reference", (plan, reference) => { plan.Reference.Value = reference; })
                .Map<bool>("IsDeleted", (plan, isDeleted) => {plan.IsDeleted = isDeleted;})
                .Map<Oid>("Scope", (plan, scopeOid) => plan.Ambit = new ScopeAmbit(scopeOid));
        }

        public PlanEditingModel FindById(string oid)
        {
            // Each runs for the retrieved plan and stamps the requested Oid onto the Name and
            // Number fields. ConsiderDeleted lets a deleted plan load, with IsDeleted set from its
            // attribute.
            var regressionPlan = GetMapping()
                .Each(plan =>
                    {
                        plan.Name.SelfOid = oid;
                        plan.Number.SelfOid = oid;
                    })
                .ConsiderDeleted()
                .Retrieve(oid);
            // The model's Oid is copied from the requested token after retrieval, so it matches
            // the string the caller passed.
            regressionPlan.Oid = oid;
            return regressionPlan;
        }

        public PlanEditingModel New(string contextOid)
        {
            // Creates the model through the same mapping, under the given context Oid.
            return GetMapping().New(contextOid);
        }

        /// <summary>
        /// The edit form is saved from the posted form values (IDatabase.Save) and plans are deleted
        /// through RegressionPlan, so this view model is never saved or deleted itself.
        /// </summary>
        public void Save(PlanEditingModel entity)
        {
            throw new System.NotSupportedException();
        }

        public void Delete(string oid)
        {
            throw new System.NotSupportedException();
        }
    }
}
