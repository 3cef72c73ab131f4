/*
 * Runs a fixed list of processor types, in array order, over one shared parameter dictionary and
 * collects the exceptions instead of stopping. For each type, its FilterMetaContext attributes
 * first add context to the dictionary. The type is then resolved through the service locator and
 * called through whichever processor interface matches. The caller receives every exception
 * gathered along the way.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ElviRa.ServiceLocator;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Gadgets.Processors;

namespace ElviRa.Web.Gadgets {
	class ParameterProcessorPipeline {
		/// <summary>
		/// Array order is run order, and every processor sees the same dictionary.
		/// </summary>
		private static readonly Type[] _actions = {
			typeof(ContextManagerProcessor),
			typeof(RoomContextProcessor),
			typeof(GadgetInstanceProcessor),
			typeof(ExecuteOperationProcessor),
			typeof(ExecuteMultiOperationProcessor),
			typeof(RankProcessor),
			typeof(MultiRankProcessor),
			typeof(AssignInsightsProcessor),
			typeof(AssignProcessor),
			typeof(SaveAssetsProcessor),
			typeof(PendingFilterProcessor),
			typeof(MyFilterProcessor),
			typeof(ClearEntityFilterProcessor),
			typeof(FilterProcessor),
			typeof(ChangesProcessor),
			typeof(ChangeEntitiesProcessor),
			typeof(SendMessageProcessor),
			typeof(AssignRelationProcessor),
			typeof(MultipleAssignMultiRelationProcessor),
			typeof(GridCustomizeProcessor),
			typeof(GridCustomizeResetProcessor),
			typeof(GridToggleEditProcessor),
			typeof(ChangeRoleProcessor),
			typeof(ChangeRanksProcessor),
			typeof(EditContextProcessor),
			typeof(ConfigureSystemProcessor),
			typeof(LandingPageProcessor),
			typeof(RequestEntitySpaceProcessor),
			typeof(SaveSubscriptionProcessor),
			typeof(AssetSubscriptionProcessor),
			typeof(ConfigureSmtpProcessor),
			typeof(ConfigureInnovationsProcessor),
			typeof(TestSmtpProcessor),
			typeof(TestInnovationsProcessor),
			typeof(SaveCapacitiesProcessor),
			typeof(ConfigureQuickActionsProcessor),
			typeof(ConfigureInnovationsSiteDesignProcessor),
			typeof(ConfigureInnovationsConfirmationEmailProcessor),
			typeof(ConfigureInnovationsForgotPasswordEmailProcessor),
			typeof(ConfigureInnovationsSmtpConfigProcessor),
			typeof(ConfigureInnovationsSecurityProcessor),
			typeof(WorkitemPlannerCopyTasksTestsProcessor),
			typeof(CapacityPlanTeamMemberOverrideProcessor),
			typeof(SaveTestSetProcessor),
			typeof(SaveEnvironmentProcessor),
			typeof(SystemOptionsProcessor),
			typeof(ColumnCustomizeProcessor),
		};

		public static IEnumerable<Exception> Process(IDictionary parms) {
			var exceptions = new List<Exception>();
			foreach(var action in _actions) {
				Processors.IProcessor processor = null;
				// Context is added before resolution, so it stays in the dictionary even if
				// resolving the processor fails; the true argument also includes inherited
				// attributes.
				action.GetCustomAttributes<FilterMetaContextAttribute>(true).ForEach(attr => attr.AddContext(parms));
				try {
					processor = Locator.Resolve<Processors.IProcessor>(action);
				} catch(StructureMap.StructureMapException e) {
					// StructureMap wraps the underlying error, so the inner exception is recorded
					// instead of the wrapper.
					exceptions.Add(e.InnerException);
				} catch(Exception e) {
					exceptions.Add(e);
				}
				if(processor != null) {
					try {
						// The gadget interface is used only when the dictionary is
						// GadgetParameters; otherwise a parameter processor gets the raw
						// dictionary, and a processor with neither interface is skipped.
						if(processor is IGadgetProcessor && parms is GadgetParameters) {
							((IGadgetProcessor) processor).Process((GadgetParameters) parms);
						} else if(processor is IParameterProcessor) {
							((IParameterProcessor) processor).Process(parms);
						}
					} catch(Exception e) {
						// A failing processor is recorded, and the remaining types still run.
						exceptions.Add(e);
					}
				}
			}
			return exceptions;
		}
	}
}
