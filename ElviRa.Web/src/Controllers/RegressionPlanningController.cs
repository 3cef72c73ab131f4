/*
 * Drives the regression plan screens: a navigation list, a read-only summary, edit and new forms,
 * save and delete. The plan and suite lists are read through IMappingBuilder within the current
 * scope context, while single plans are loaded, created, saved and deleted through IDatabase. Both
 * form actions run FillVisibility first, so each field carries its visibility, required message
 * and display name from IPresentationService before the owner and project pick lists are added.
 * The two NamedQuery classes supply those pick lists and run through IDatabase.ExecuteQuery.
 */
using ElviRa.Retrieval;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Config;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Framework;
using ElviRa.Web.Models;
using static ElviRa.Web.Models.NavigationModel;
using ElviRa.Web.Persistence;
using ElviRa.Web.Util;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using Plan = ElviRa.Web.Models.NavigationModel.Plan;

namespace ElviRa.Web.Controllers
{
    /// <summary>
    /// Lists the projects that are valid values for the plan's Scope attribute, as a tree built on
    /// Parent with each pick's Indent set to its depth, ordered by name.
    /// </summary>
    public class ValidProjectsForRegressionPlan : NamedQuery<Pick>
    {
        private string _oid;

        /// <summary>
        /// oid is the plan being edited; New passes null because no plan exists yet.
        /// </summary>
        public ValidProjectsForRegressionPlan(string oid)
        {
            _oid = oid;
        }

        public override IList<Pick> Execute(IMappingBuilder mappingBuilder)
        {
            return mappingBuilder
                .ValidValuesFor<Pick>("RegressionPlan.Scope", _oid, oidToken => new Pick { Oid = oidToken.Token })
                .Map<string>("Name", (item, name) => item.Name = name)
                .TreeBy("Parent", false, (item, parent, depth) => item.Indent = depth)
                .OrderBy("Name")
                .Retrieve();
        }
    }

    /// <summary>
    /// Lists members as owner picks, taking each pick's Oid from the ID attribute, ordered by name.
    /// </summary>
    public class ValidOwnersForRegressionPlan : NamedQuery<Pick>
    {
        private string _oid;

        public ValidOwnersForRegressionPlan(string oid)
        {
            _oid = oid;
        }

        public override IList<Pick> Execute(IMappingBuilder mappingBuilder)
        {
            return mappingBuilder
                .For<Pick>("Member")
                .Map<string>("ID", (item, projectOid) => item.Oid = projectOid)
                .Map<string>("Name", (item, name) => item.Name = name)
                .OrderBy("Name")
                .Retrieve();
        }
    }

    public class RegressionPlanningController : IceNineController
    {
        /// <summary>
        /// Used only by Index, to build the plan and suite lists.
        /// </summary>
        private readonly IMappingBuilder _query;
        private readonly IRegressionPlanningControllerUrlHelper _urlHelper;
        private readonly IDatabase _database;
        private readonly ILocalizer _localizer;
        private readonly IPresentationService _presentation;
        private readonly IContextManager _contextManager;

        public RegressionPlanningController(
            IMappingBuilder mappingBuilder,
            IRegressionPlanningControllerUrlHelper urlHelper,
            IDatabase database,
            ILocalizer localizer,
            IPresentationService presentation,
            IContextManager  contextManager)
        {
            _query = mappingBuilder;
            _urlHelper = urlHelper;
            _database = database;
            _localizer = localizer;
            _presentation = presentation;
            _contextManager = contextManager;
        }

        public ViewResult UI()
        {
            return View("UI");
        }

        public ViewResult Index(string selectedPlan)
        {
            // Plans are read within the scope context, and suites are filtered by
            // RegressionPlan.Scope against the same context, so both lists cover the same scopes.
            var plans = _query.For<Plan>().WithinScopes(_contextManager.ScopeContext).OrderBy("Name").Retrieve();
            var suites = _query.For<RegressionSuite>().WithinScopes("RegressionPlan.Scope", _contextManager.ScopeContext).OrderBy("Name").Retrieve();
            // Each plan is paired with the suites whose PlanOidToken equals its Oid; a plan with
            // no suites gets an empty sequence.
            var plansWithSuites = plans.GroupJoin(suites, plan => plan.Oid, suite => suite.PlanOidToken, (plan, planSuites) =>
            {
                plan.RegressionSuites = planSuites;
                return plan;
            });

            // Each plan's link points to the Show action for that plan's oid.
            foreach (var plan in plansWithSuites)
            {
               plan.Url = _urlHelper.Action(ControllerContext, "Show", "RegressionPlanning", new { oid = plan.Oid });
            }

            // SelectedIndex is the position of the plan whose Oid equals the selectedPlan request
            // value.
            var model = new NavigationModel
            {
                Plans = plansWithSuites,
                SelectedIndex = plansWithSuites.IndexOf(plan => plan.Oid == selectedPlan)
            };

            return View("Index", model);
        }

        public ViewResult Show(string oid)
        {
            // The model is loaded by id and filled, and Oid is then assigned from the request
            // value.
            var model = _database.FindById<PlanSummaryModel>(oid);

            FillVisibility(model);

            model.Oid = oid;
            model.EditUrl = _urlHelper.Action(ControllerContext, "Edit", "RegressionPlanning", new { oid = oid });
            ViewData["plan"] = model;
            return View("show");
        }

        /// <summary>
        /// Visits every Field-typed property of the model. For AttributeName "Owner" the
        /// presentation lookup uses "RegressionPlan.Owner", and the required message key is
        /// "Validation'Required'AttributeDefinition'Owner'RegressionPlan". Visibility also depends
        /// on the model's Ambit, and the message is set only for required fields.
        /// </summary>
        void FillVisibility<M>(M model) where M : WithAmbit
        {
            model.Getters<M, Field>().ForEach(property =>
            {
                var field = property.Value;
                var name = "RegressionPlan." + field.AttributeName;
                field.IsVisible = _presentation.IsVisible(name, model.Ambit);

                if (_presentation.IsRequired(name))
                {
                    field.RequiredMessage = _localizer.Resolve("Validation'Required'AttributeDefinition'" + field.AttributeName + "'RegressionPlan");
                }
                field.DisplayNameTag = _presentation.DisplayNameOf(name);
            });
        }

        public ViewResult Edit(string oid)
        {
            var model = _database.FindById<PlanEditingModel>(oid);

            FillVisibility(model);

            var owners = _database.ExecuteQuery<Pick>(new ValidOwnersForRegressionPlan(oid));
            // An owner that is not required gets a leading empty pick so the form can hold no
            // owner; a required owner gets no empty choice.
            if (!model.Owner.IsRequired)
            {
                owners.Insert(0, new Pick { Name = "", Oid = "" });
            }
            model.Owner.Picks = owners;

            var projects = _database.ExecuteQuery<Pick>(new ValidProjectsForRegressionPlan(oid));
            model.Project.Picks = projects;
            model.UpdateURL = _urlHelper.Action(ControllerContext, "Update", "RegressionPlanning", new { oid = oid });
            model.CancelUrl = _urlHelper.Action(ControllerContext, "Show", "RegressionPlanning", new { oid = oid });

            return View("Edit", model);
        }

        public ViewResult New()
        {
            // Creates an unsaved model in the primary scope context, so there is no oid yet.
            var model = _database.New<PlanEditingModel>(_contextManager.PrimaryScopeContext.Token);

            FillVisibility(model);

            var owners = _database.ExecuteQuery<Pick>(new ValidOwnersForRegressionPlan(null));
            if (!model.Owner.IsRequired)
            {
                owners.Insert(0, new Pick { Name = "", Oid = "" });
            }
            model.Owner.Picks = owners;
            var projects = _database.ExecuteQuery<Pick>(new ValidProjectsForRegressionPlan(null));
            model.Project.Picks = projects;
            // The Update URL carries Oid.Null in place of an oid, and Cancel goes to Blank because
            // there is no saved plan to show.
            model.UpdateURL = _urlHelper.Action(ControllerContext, "Update", "RegressionPlanning", new { oid = Oid.Null });
            model.CancelUrl = _urlHelper.Action(ControllerContext, "Blank", "RegressionPlanning");

            return View("New", model);
        }


        /// <summary>
        /// For a null oid, the type name "RegressionPlan" is passed to Save instead of an id; the
        /// oid that Save returns goes back to the client as PlanOid.
        /// </summary>
        public ActionResult Update(string oid)
        {
            //Check for null oid, which means new.
            oid = _database.Save(oid ?? "RegressionPlan", Request.Form);
            return Json(new UpdateSuccessModel { PlanOid = oid });
        }

        public ActionResult Blank()
        {
            return View("Blank");
        }

        /// <summary>
        /// Deletes the plan by id and returns an empty response body.
        /// </summary>
        public EmptyResult Delete(string id)
        {
            _database.Delete<RegressionPlan>(id);
            return new EmptyResult();
        }
    }
}
