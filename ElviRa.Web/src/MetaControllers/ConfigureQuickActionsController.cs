using System;
using System.Collections.Generic;
using ElviRa.Agile;
using ElviRa.Agile.Queries;
using ElviRa.Localization;
using ElviRa.Model;
using ElviRa.Models.Configuration;
using ElviRa.Web.MetaRender;

namespace ElviRa.Web.MetaControllers
{
    /// <summary>
    /// Builds the view objects for the quick-actions configuration screens. Call paths run from the
    /// Get...ActionsDummy entry points down through group builders and action lists to
    /// BuildActionDummy. The parameter lists pass through CreateParameter, which pulls the
    /// selectable statuses from the repository. Every call builds new objects from the QuickActions
    /// settings captured at construction, and nothing is cached. Labels are not resolved here; each
    /// dummy resolves its own when Label is read.
    /// </summary>
    public class ConfigureQuickActionsController : IConfigureQuickActionsController
    {
        readonly IRepository _repository;
        readonly ILocalizerResolver _localizer;

        /// <summary>
        /// The QuickActions reference is read once in the constructor; if the model configuration
        /// later exposes a different QuickActions object, this controller keeps using the first
        /// one.
        /// </summary>
        private QuickActions QuickActionsConfig { get; set; }

        public ConfigureQuickActionsController(IModelConfiguration modelConfiguration, IRepository repository, ILocalizerResolver localizer)
        {
            _repository = repository;
            _localizer = localizer;
            QuickActionsConfig = modelConfiguration.QuickActions;
        }

        /// <summary>
        /// Iterator method: FindAll runs only when enumeration starts. The first item is always the
        /// "no change" option with an empty key, followed by one option per status found. For
        /// example, two statuses found give three options.
        /// </summary>
        public IEnumerable<IOption> GetAvailableStatuses<T>(T currentStatus) where T : ListTypeEntity, new()
        {
            IEnumerable<T> statuses = _repository.FindAll<T>(new ActiveListQuery<T>(currentStatus));
            // Its empty key is the same empty string that CreateParameter stores as CurrentValue
            // when the configured value is null.
            yield return new NullOption("", "Existing Value (no change)");
            foreach (T status in statuses)
            {
                // Key is the status's OID token, and the display text is its Name, taken fresh on
                // each read.
                yield return new Option<T>(status, s => s.Name);
            }
        }

        public ConfigureActionsDummy GetConfigureActionsDummy()
        {
            // Assembles the main screen: the config key, the enabled toggle, the Apply and Reset
            // texts, then exactly two groups in a fixed order, signup first and close second.
            var configObject = new ConfigureActionsDummy();
            configObject.Key = QuickActionsConfig.Key;
            configObject.Enabled = GetActionsEnabled();
            configObject.ApplyText = _localizer.Resolve("Button'Apply");
            configObject.ResetText = _localizer.Resolve("Button'Reset");
            ActionGroupDummy quickSignUpGroup = GetQuickSignupActionGroupDummy();
            ActionGroupDummy quickCloseGroup = GetQuickCloseActionGroupDummy();
            configObject.Groups = new List<ActionGroupDummy> { quickSignUpGroup, quickCloseGroup };
            return configObject;
        }

        public ConfigureActionsDummy GetStatusChangeActionsDummy()
        {
            // Only Groups is filled; Key, Enabled and the button texts stay null.
            var configObject = new ConfigureActionsDummy();
            ActionGroupDummy statusChangeTransitionGroup = GetStatusChangeTransitionGroupDummy();
            configObject.Groups = new List<ActionGroupDummy> { statusChangeTransitionGroup };
            return configObject;
        }

        public ConfigureActionsDummy GetWorkItemStatusChangeActionsDummy()
        {
            var configObject = new ConfigureActionsDummy();
            // This uses GetStatusChangeTransitionGroup, whose one action is
            // StatusChangeStoryOrDefectOrTaskOrTest with only an EpicStatus parameter.
            // GetStatusChangeActionsDummy uses StatusChangeTaskOrTest with three parameters
            // instead. Both groups end up with the same ".StatusChangeTransition" key suffix.
            ActionGroupDummy statusChangeTransitionGroup = GetStatusChangeTransitionGroup();
            configObject.Groups = new List<ActionGroupDummy> { statusChangeTransitionGroup };
            return configObject;
        }

        public ActionGroupDummy GetStatusChangeTransitionGroup()
        {
            var actionGroup = new ActionGroupDummy(_localizer);
            // With a config key K, the group key becomes "K.StatusChangeTransition", which also
            // drives its label lookup "ConfigLabel'K.StatusChangeTransition".
            actionGroup.Key = QuickActionsConfig.Key + ".StatusChangeTransition";
            actionGroup.Actions = GetStatusChangeTransition();
            return actionGroup;
        }

        public IList<ActionParameterDummy> GetStatusChangeStoryOrDefectOrTaskOrTestParameters()
        {
            var parameters = new List<ActionParameterDummy>();
            // Only the epic status is offered as a parameter for this transition.
            StatusChangeStoryOrDefectOrTestOrTestSetConfiguration transitionToChange = QuickActionsConfig.StatusChangeStoryOrDefectOrTaskOrTest;
            parameters.Add(CreateParameter(transitionToChange.EpicStatus));
            return parameters;
        }

        public IList<ActionDummy> GetStatusChangeTransition()
        {
            var actions = new List<ActionDummy>();
            ActionDummy quickSignupStoryAction = BuildActionDummy(QuickActionsConfig.StatusChangeStoryOrDefectOrTaskOrTest, GetStatusChangeStoryOrDefectOrTaskOrTestParameters());
            actions.Add(quickSignupStoryAction);
            return actions;
        }

        public ConfigureActionsDummy GetApplyCancelActionsDummy()
        {
            // Only the two button texts are set; Key, Groups and Enabled stay null.
            var configObject = new ConfigureActionsDummy();
            configObject.ApplyText = _localizer.Resolve("Button'Apply");
            configObject.ResetText = _localizer.Resolve("Button'Reset");
            return configObject;
        }

        private ActionsEnabledDummy GetActionsEnabled()
        {
            // State carries the stored on/off value, and Key is the setting's own key, used for
            // both the field and its label.
            return new ActionsEnabledDummy(_localizer) { State = QuickActionsConfig.Enabled.Value, Key = QuickActionsConfig.Enabled.Key };
        }

        public ActionGroupDummy GetQuickSignupActionGroupDummy()
        {
            var actionGroup = new ActionGroupDummy(_localizer);
            // Suffixing the shared config key keeps the group keys distinct, e.g. "K.QuickSignup"
            // and "K.QuickClose".
            actionGroup.Key = QuickActionsConfig.Key + ".QuickSignup";
            actionGroup.Actions = GetQuickSignupActionDummies();
            return actionGroup;
        }

        public ActionGroupDummy GetQuickCloseActionGroupDummy()
        {
            var actionGroup = new ActionGroupDummy(_localizer);
            actionGroup.Key = QuickActionsConfig.Key + ".QuickClose";
            actionGroup.Actions = GetQuickCloseActionDummies();
            return actionGroup;
        }

        public ActionGroupDummy GetStatusChangeTransitionGroupDummy()
        {
            var actionGroup = new ActionGroupDummy(_localizer);
            actionGroup.Key = QuickActionsConfig.Key + ".StatusChangeTransition";
            actionGroup.Actions = GetStatusChangeTransitionDummies();
            return actionGroup;
        }

        public IList<ActionDummy> GetQuickSignupActionDummies()
        {
            var actions = new List<ActionDummy>();
            // The list order of story, defect, task and test is the order the actions are listed
            // in the group.
            ActionDummy quickSignupStoryAction = BuildActionDummy(QuickActionsConfig.QuickSignupStory, GetQuickSignupStoryParameters());
            actions.Add(quickSignupStoryAction);
            ActionDummy quickSignupDefectAction = BuildActionDummy(QuickActionsConfig.QuickSignupDefect, GetQuickSignupDefectParameters());
            actions.Add(quickSignupDefectAction); ActionDummy quickSignupTaskAction = BuildActionDummy(QuickActionsConfig.QuickSignupTask, GetQuickSignupTaskParameters());
            actions.Add(quickSignupTaskAction);
            ActionDummy quickSignupTestAction = BuildActionDummy(QuickActionsConfig.QuickSignupTest, GetQuickSignupTestParameters());
            actions.Add(quickSignupTestAction);
            return actions;
        }

        public IList<ActionDummy> GetQuickCloseActionDummies()
        {
            var actions = new List<ActionDummy>();
            // Same order as the signup list (story, defect, task, test), but each action uses its
            // quick-close configuration and close parameters.
            ActionDummy quickSignupStoryAction = BuildActionDummy(QuickActionsConfig.QuickCloseStory, GetQuickCloseStoryParameters());
            actions.Add(quickSignupStoryAction);
            ActionDummy quickSignupDefectAction = BuildActionDummy(QuickActionsConfig.QuickCloseDefect, GetQuickCloseDefectParameters());
            actions.Add(quickSignupDefectAction);
            ActionDummy quickSignupTaskAction = BuildActionDummy(QuickActionsConfig.QuickCloseTask, GetQuickCloseTaskParameters());
            actions.Add(quickSignupTaskAction);
            ActionDummy quickSignupTestAction = BuildActionDummy(QuickActionsConfig.QuickCloseTest, GetQuickCloseTestParameters());
            actions.Add(quickSignupTestAction);
            return actions;
        }

        public IList<ActionDummy> GetStatusChangeTransitionDummies()
        {
            var actions = new List<ActionDummy>();
            // The group holds this single action, whose three parameters come from
            // GetStatusChangeTaskOrTestParameters.
            ActionDummy configureActiveDefectAction = BuildActionDummy(QuickActionsConfig.StatusChangeTaskOrTest, GetStatusChangeTaskOrTestParameters());
            actions.Add(configureActiveDefectAction);
            return actions;
        }

        private ActionDummy BuildActionDummy(ConfigNode configuration, IList<ActionParameterDummy> parameters)
        {
            // The action's label is not set here; it is resolved from this key whenever Label is
            // read.
            var actionDummy = new ActionDummy(_localizer);
            actionDummy.Key = configuration.Key;
            actionDummy.Parameters = parameters;
            return actionDummy;
        }

        public IList<ActionParameterDummy> GetQuickSignupStoryParameters()
        {
            var parameters = new List<ActionParameterDummy>();
            QuickSignupStoryConfiguration storyDetails = QuickActionsConfig.QuickSignupStory;
            parameters.Add(CreateParameter(storyDetails.StoryStatus));
            return parameters;
        }

        public IList<ActionParameterDummy> GetQuickSignupDefectParameters()
        {
            var parameters = new List<ActionParameterDummy>();
            QuickSignupDefectConfiguration defectDetails = QuickActionsConfig.QuickSignupDefect;
            parameters.Add(CreateParameter(defectDetails.DefectStatus));
            return parameters;
        }
        public IList<ActionParameterDummy> GetQuickSignupTaskParameters()
        {
            var parameters = new List<ActionParameterDummy>();
            QuickSignupTaskConfiguration taskDetails = QuickActionsConfig.QuickSignupTask;
            parameters.Add(CreateParameter(taskDetails.TaskStatus));
            return parameters;
        }
        public IList<ActionParameterDummy> GetQuickSignupTestParameters()
        {
            var parameters = new List<ActionParameterDummy>();
            QuickSignupTestConfiguration testDetails = QuickActionsConfig.QuickSignupTest;
            parameters.Add(CreateParameter(testDetails.TestStatus));
            return parameters;
        }
        public IList<ActionParameterDummy> GetQuickCloseStoryParameters()
        {
            var parameters = new List<ActionParameterDummy>();
            // Closing a story exposes three choices, in the order story status, task status, test
            // status.
            QuickCloseStoryConfiguration storyDetails = QuickActionsConfig.QuickCloseStory;
            parameters.Add(CreateParameter(storyDetails.StoryStatus));
            parameters.Add(CreateParameter(storyDetails.TaskStatus));
            parameters.Add(CreateParameter(storyDetails.TestStatus));
            return parameters;
        }

        public IList<ActionParameterDummy> GetQuickCloseDefectParameters()
        {
            var parameters = new List<ActionParameterDummy>();
            // Closing a defect exposes four choices; the resolution comes second, between the
            // defect status and the task and test statuses.
            QuickCloseDefectConfiguration defectDetails = QuickActionsConfig.QuickCloseDefect;
            parameters.Add(CreateParameter(defectDetails.DefectStatus));
            parameters.Add(CreateParameter(defectDetails.DefectResolution));
            parameters.Add(CreateParameter(defectDetails.TaskStatus));
            parameters.Add(CreateParameter(defectDetails.TestStatus));
            return parameters;
        }
        public IList<ActionParameterDummy> GetQuickCloseTaskParameters()
        {
            var parameters = new List<ActionParameterDummy>();
            QuickCloseTaskConfiguration TaskDetails = QuickActionsConfig.QuickCloseTask;
            parameters.Add(CreateParameter(TaskDetails.TaskStatus));
            return parameters;
        }
        public IList<ActionParameterDummy> GetQuickCloseTestParameters()
        {
            var parameters = new List<ActionParameterDummy>();
            QuickCloseTestConfiguration TestDetails = QuickActionsConfig.QuickCloseTest;
            parameters.Add(CreateParameter(TestDetails.TestStatus));
            return parameters;
        }

        public IList<ActionParameterDummy> GetStatusChangeTaskOrTestParameters()
        {
            var parameters = new List<ActionParameterDummy>();
            StatusChangeTaskOrTestConfiguration transitionToChange = QuickActionsConfig.StatusChangeTaskOrTest;
            // Three choices, in the order story, defect and test-set status.
            parameters.Add(CreateParameter(transitionToChange.StoryStatus));
            parameters.Add(CreateParameter(transitionToChange.DefectStatus));
            parameters.Add(CreateParameter(transitionToChange.TestSetStatus));
            return parameters;
        }

        /// <summary>
        /// Builds one parameter from one configuration leaf: its key, its current value as an OID
        /// token (or "" when unset), and the full option list. For example, an unset leaf gives
        /// CurrentValue "" and options starting with the "no change" entry.
        /// </summary>
        private ActionParameterDummy CreateParameter<T>(IConfigLeaf<T> config) where T : ListTypeEntity, new()
        {
            var actionParameter = new ActionParameterDummy(_localizer);
            actionParameter.Key = config.Key;
            string value = (config.Value != null) ? config.Value.ToOidToken() : "";
            actionParameter.CurrentValue = value;
            // Copying into a new List enumerates the iterator at once, so the repository is
            // queried here, once per parameter, and not when a view later reads Values.
            actionParameter.Values = new List<IOption>(GetAvailableStatuses(config.Value));
            return actionParameter;
        }
    }

    /// <summary>
    /// Base for the dummies that show a label. The label is looked up on every read under
    /// "ConfigLabel'" plus Key, so a Key of "K.QuickClose" resolves "ConfigLabel'K.QuickClose".
    /// </summary>
    public class LabeledDummy
    {
        public string Key;
        private readonly ILocalizerResolver _localizer;

        public LabeledDummy(ILocalizerResolver localizer)
        {
            _localizer = localizer;
        }

        public string Label
        {
            get { return _localizer.Resolve("ConfigLabel'" + Key); }
        }
    }

    public class ActionParameterDummy : LabeledDummy
    {
        public string CurrentValue;
        /// <summary>
        /// Starts as an empty list, so a parameter built without options still has a non-null
        /// Values.
        /// </summary>
        public IList<IOption> Values = new List<IOption>();

        public ActionParameterDummy(ILocalizerResolver localizer) : base(localizer) { }
    }

    public class ActionDummy : LabeledDummy
    {
        public IList<ActionParameterDummy> Parameters;

        public ActionDummy(ILocalizerResolver localizer) : base(localizer) { }
    }

    public class ActionGroupDummy : LabeledDummy
    {
        public IList<ActionDummy> Actions;

        public ActionGroupDummy(ILocalizerResolver localizer) : base(localizer) { }
    }

    /// <summary>
    /// Not a LabeledDummy, so it has no Label; its fields stay null unless the builder sets them.
    /// </summary>
    public class ConfigureActionsDummy
    {
        public string Key;
        public IList<ActionGroupDummy> Groups;
        public ActionsEnabledDummy Enabled;
        public string ApplyText, ResetText;
    }

    public class ActionsEnabledDummy : LabeledDummy
    {
        public bool State;

        public ActionsEnabledDummy(ILocalizerResolver localizer) : base(localizer) { }
    }

    /// <summary>
    /// Wraps an entity as a selectable option. Both Key and Value are computed from the entity on
    /// each read, not stored.
    /// </summary>
    public class Option<T> : IOption where T : Entity
    {
        readonly T entity;
        readonly Func<T, string> displayValue;

        public Option(T entity, Func<T, string> displayValue)
        {
            this.entity = entity;
            this.displayValue = displayValue;
        }

        public string Key
        {
            get { return entity.ToOidToken(); }
        }

        public string Value
        {
            get { return displayValue.Invoke(entity); }
        }
    }

    /// <summary>
    /// An option with a fixed key and text and no entity behind it, used for the "no change"
    /// choice.
    /// </summary>
    public class NullOption : IOption
    {
        public NullOption(string key, string value)
        {
            Key = key;
            Value = value;
        }

        public string Key { get; private set; }
        public string Value { get; private set; }
    }
}
