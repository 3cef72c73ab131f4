/*
 * Builds a tree of configuration nodes whose keys are dot-joined paths, and reads leaf values on
 * demand. ModelConfiguration creates the QuickActions root once. Each property below it creates a
 * new node that shares the root's ConfigStore and extends its key. For example, QuickActions leads
 * to QuickActions.QuickClose.Defect, which leads to QuickActions.QuickClose.Defect.TaskStatus.
 * Leaves read their value each time Value is accessed: booleans through the reader with a default,
 * and entities by reading a token string and resolving it in the repository. An entity leaf gives
 * null when that token is null or empty.
 */
using ElviRa.Agile;
using ElviRa.Contract;
using ElviRa.Model;
using ElviRa.ServiceLocator;
using ElviRa.SystemConfig;

namespace ElviRa.Models.Configuration {

    /// <summary>
    /// Holds a node's full key and the store shared by the whole tree.
    /// </summary>
    public class ConfigNode {
        protected readonly string _key;
        protected readonly ConfigStore _configStore;

        /// <summary>
        /// Only roots use this constructor, which creates the single store the tree shares.
        /// </summary>
        public ConfigNode(string key, IConfigReader reader, IRepository repository) : this(key, new ConfigStore(reader, repository)) {
        }

        /// <summary>
        /// A child reuses its parent's store and adds its own key to the parent's key.
        /// </summary>
        protected ConfigNode(ConfigNode parentNode, string key) : this(parentNode.SubKeyPrefix + key, parentNode._configStore) {
        }

        private ConfigNode(string key, ConfigStore configStore) {
            _key = key;
            _configStore = configStore;
        }

        public string Key { get { return _key; } }

        /// <summary>
        /// A null or empty key adds no dot. An empty root with child "Enabled" gives "Enabled",
        /// while "QuickActions" gives "QuickActions.Enabled".
        /// </summary>
        private string SubKeyPrefix { get { return string.IsNullOrEmpty(_key) ? _key : _key + "."; } }

        protected class ConfigStore {
            private readonly IConfigReader _reader;
            private readonly IRepository _repository;

            public ConfigStore(IConfigReader reader, IRepository repository) {
                _reader = reader;
                _repository = repository;
            }

            public bool GetBool(string key, bool @default) {
                return _reader.GetBool(key, @default);
            }

            public T Get<T>(string key) where T : Entity, new() {
                // Passing null as the reader default means a missing key reaches Find as null, and
                // Find then returns null.
                var tokenValue = _reader.GetString(key, null);
                return _repository.Find<T>(tokenValue);
            }
        }
    }

    /// <summary>
    /// A boolean leaf whose value is read through the store on every access, with its own default
    /// as the fallback.
    /// </summary>
    public class BoolConfig : ConfigNode, IConfigLeaf<bool> {
        private readonly bool _default;

        public BoolConfig(ConfigNode parentNode, string key, bool @default) : base(parentNode, key) {
            _default = @default;
        }

        public bool Value {
            get { return _configStore.GetBool(Key, _default); }
        }
    }

    /// <summary>
    /// An entity leaf that reads its key and builds a new entity on every Value access; nothing is
    /// cached.
    /// </summary>
    internal class EntityConfig<T> : ConfigNode, IConfigLeaf<T> where T : Entity, new() {

        public EntityConfig(ConfigNode parentNode, string key) : base(parentNode, key) { }

        public T Value {
            get { return _configStore.Get<T>(Key); }
        }
    }

    public class QuickActions : ConfigNode {
        public QuickActions(string key, IConfigReader configReader, IRepository repository) : base(key, configReader, repository) {
        }

        /// <summary>
        /// The default passed for Enabled is true.
        /// </summary>
        public IConfigLeaf<bool> Enabled { get { return new BoolConfig(this, "Enabled", true); } }

        /// <summary>
        /// Each property returns a new node on every access. The sub-keys contain dots themselves,
        /// giving for example QuickActions.QuickClose.Story.
        /// </summary>
        public QuickCloseStoryConfiguration QuickCloseStory { get { return new QuickCloseStoryConfiguration(this, "QuickClose.Story"); } }
        public QuickCloseDefectConfiguration QuickCloseDefect { get { return new QuickCloseDefectConfiguration(this, "QuickClose.Defect"); } }
        public QuickCloseTaskConfiguration QuickCloseTask { get { return new QuickCloseTaskConfiguration(this, "QuickClose.Task"); } }
        public QuickCloseTestConfiguration QuickCloseTest { get { return new QuickCloseTestConfiguration(this, "QuickClose.Test"); } }

        public QuickSignupStoryConfiguration QuickSignupStory { get { return new QuickSignupStoryConfiguration(this, "QuickSignup.Story"); } }
        public QuickSignupDefectConfiguration QuickSignupDefect { get { return new QuickSignupDefectConfiguration(this, "QuickSignup.Defect"); } }
        public QuickSignupTaskConfiguration QuickSignupTask { get { return new QuickSignupTaskConfiguration(this, "QuickSignup.Task"); } }
        public QuickSignupTestConfiguration QuickSignupTest { get { return new QuickSignupTestConfiguration(this, "QuickSignup.Test"); } }

        /// <summary>
        /// Full key is QuickActions.StatusChangeTransition.TaskOrTest; its three leaves all hold
        /// StoryStatus values.
        /// </summary>
        public StatusChangeTaskOrTestConfiguration StatusChangeTaskOrTest { get { return new StatusChangeTaskOrTestConfiguration(this, "StatusChangeTransition.TaskOrTest"); } }
        /// <summary>
        /// Full key is QuickActions.StatusChangeTransition.StoryOrDefectOrTestOrTestSet; that node
        /// exposes only EpicStatus.
        /// </summary>
        public StatusChangeStoryOrDefectOrTestOrTestSetConfiguration StatusChangeStoryOrDefectOrTaskOrTest { get { return new StatusChangeStoryOrDefectOrTestOrTestSetConfiguration(this, "StatusChangeTransition.StoryOrDefectOrTestOrTestSet"); } }
    }

    public class QuickCloseStoryConfiguration : ConfigNode {
        public IConfigLeaf<StoryStatus> StoryStatus { get { return new EntityConfig<StoryStatus>(this, "StoryStatus"); } }
        public IConfigLeaf<TaskStatus> TaskStatus { get { return new EntityConfig<TaskStatus>(this, "TaskStatus"); } }
        public IConfigLeaf<TestStatus> TestStatus { get { return new EntityConfig<TestStatus>(this, "TestStatus"); } }

        public QuickCloseStoryConfiguration(ConfigNode parentNode, string key) : base(parentNode, key) {
        }
    }

    /// <summary>
    /// Defect.QuickClose reads these four leaves when the team has no process.
    /// </summary>
    public class QuickCloseDefectConfiguration : ConfigNode {
        public QuickCloseDefectConfiguration(ConfigNode parentNode, string key) : base(parentNode, key) {
        }

        /// <summary>
        /// Defect statuses use the StoryStatus type, matching PrimaryWorkitem.ChangeStatusTo.
        /// </summary>
        public IConfigLeaf<StoryStatus> DefectStatus { get { return new EntityConfig<StoryStatus>(this, "DefectStatus"); } }
        public IConfigLeaf<DefectResolution> DefectResolution { get { return new EntityConfig<DefectResolution>(this, "DefectResolution"); } }
        public IConfigLeaf<TaskStatus> TaskStatus { get { return new EntityConfig<TaskStatus>(this, "TaskStatus"); } }
        public IConfigLeaf<TestStatus> TestStatus { get { return new EntityConfig<TestStatus>(this, "TestStatus"); } }
    }

    public class QuickCloseTaskConfiguration : ConfigNode {
        public QuickCloseTaskConfiguration(ConfigNode parentNode, string key) : base(parentNode, key) {
        }

        public IConfigLeaf<TaskStatus> TaskStatus { get { return new EntityConfig<TaskStatus>(this, "TaskStatus"); } }
    }

    public class QuickCloseTestConfiguration : ConfigNode {
        public QuickCloseTestConfiguration(ConfigNode parentNode, string key) : base(parentNode, key) {
        }

        public IConfigLeaf<TestStatus> TestStatus { get { return new EntityConfig<TestStatus>(this, "TestStatus"); } }
    }

    public class QuickSignupStoryConfiguration : ConfigNode {
        public QuickSignupStoryConfiguration(ConfigNode parentNode, string key) : base(parentNode, key) {
        }

        public IConfigLeaf<StoryStatus> StoryStatus { get { return new EntityConfig<StoryStatus>(this, "StoryStatus"); } }
    }

    public class QuickSignupDefectConfiguration : ConfigNode {
        public QuickSignupDefectConfiguration(ConfigNode parentNode, string key) : base(parentNode, key) {
        }

        public IConfigLeaf<StoryStatus> DefectStatus { get { return new EntityConfig<StoryStatus>(this, "DefectStatus"); } }
    }

    public class QuickSignupTaskConfiguration : ConfigNode {
        public QuickSignupTaskConfiguration(ConfigNode parentNode, string key) : base(parentNode, key) {
        }

        public IConfigLeaf<TaskStatus> TaskStatus { get { return new EntityConfig<TaskStatus>(this, "TaskStatus"); } }
    }

    public class QuickSignupTestConfiguration : ConfigNode {
        public QuickSignupTestConfiguration(ConfigNode parentNode, string key) : base(parentNode, key) {
        }

        public IConfigLeaf<TestStatus> TestStatus { get { return new EntityConfig<TestStatus>(this, "TestStatus"); } }
    }

    public class StatusChangeTaskOrTestConfiguration : ConfigNode {
        public StatusChangeTaskOrTestConfiguration(ConfigNode parentNode, string key) : base(parentNode, key) {
        }

        public IConfigLeaf<StoryStatus> StoryStatus { get { return new EntityConfig<StoryStatus>(this, "StoryStatus"); } }
        public IConfigLeaf<StoryStatus> DefectStatus { get { return new EntityConfig<StoryStatus>(this, "DefectStatus"); } }
        public IConfigLeaf<StoryStatus> TestSetStatus { get { return new EntityConfig<StoryStatus>(this, "TestSetStatus"); } }
    }

    public class StatusChangeStoryOrDefectOrTestOrTestSetConfiguration : ConfigNode {
        public IConfigLeaf<EpicStatus> EpicStatus { get { return new EntityConfig<EpicStatus>(this, "EpicStatus"); } }

        public StatusChangeStoryOrDefectOrTestOrTestSetConfiguration(ConfigNode parentNode, string key) : base(parentNode, key) {
        }
    }

    /// <summary>
    /// Root of the model configuration tree.
    /// </summary>
    public class ModelConfiguration : IModelConfiguration {
        private QuickActions _quickActions;
        private readonly IRepository _repository;
        private readonly IConfigReader _configReader;

        public ModelConfiguration(IRepository repository, IConfigReader configReader) {
            _repository = repository;
            _configReader = configReader;
        }

        public QuickActions QuickActions {
            // The root node is built on first access and then reused; leaf values below it are
            // still read fresh each time.
            get { return _quickActions ?? (_quickActions = new QuickActions("QuickActions", _configReader, _repository)); }
        }
    }


}
