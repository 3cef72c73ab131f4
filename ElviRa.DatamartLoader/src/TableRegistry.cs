/*
 * Builds, once in the constructor, a fixed set of dimension, fact and view specifications together
 * with the bridge loaders, then hands out loaders made from them or from registered loader types
 * through the injected ILoaderFactory. Dimensions are constructed before the fact specifications,
 * which receive this registry so they can find dimensions through GetDimension. When table names
 * were given on the command line, the loader methods other than UpdateCalculatedMeasures narrow
 * their output to them, and an empty list means everything. Apart from Bridges, whose loaders
 * already exist, the loader methods are iterators, so the factory creates new loaders each time a
 * result is enumerated rather than when the method is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElviRa.Morpheus.Configuration;
using ElviRa.Morpheus.Loaders;
using static ElviRa.Morpheus.Loaders.Config;
using static ElviRa.Morpheus.Loaders.Dim;
using static ElviRa.Morpheus.Loaders.Fact;
using ElviRa.Morpheus.Specifications;
using ElviRa.Morpheus.Utility;

namespace ElviRa.Morpheus
{
    public class TableRegistry : ITableRegistry, IDimensionRegistry
    {
        private readonly ILoaderFactory _factory;
        private readonly Options _options;
        /// <summary>
        /// Injected bridges minus MultiSelectBridgeLoader and CustomTagBridgeLoader instances,
        /// followed by those built from custom configuration; a deferred chain over already-built
        /// lists, so every enumeration yields the same loader objects.
        /// </summary>
        private readonly IEnumerable<BridgeLoader> _bridgeLoaders;
        private readonly ICustomConfiguration _customConfiguration;

        /// <summary>
        /// Loader types with no specification; they are turned into loaders by CreateLoaderByType
        /// and filtered by friendly type name rather than by TableName.
        /// </summary>
        private readonly Type[] _configTableTypes = 
        {
            typeof (NumberPattern),
        };

        private readonly Type[] _dimensionImportTypes = 
        {
            typeof (Date),
            typeof (AssetState),
            typeof (AssetType),
            typeof (BooleanAttribute),
        };

        /// <summary>
        /// Kept apart from _factImportTypes so that CalculatedNonSpecificationFacts and
        /// NonSpecificationFacts can be run as separate groups.
        /// </summary>
        private readonly Type[] _calculatedFactImportTypes = 
        {
            typeof (EffectiveAssetState),
            typeof (Effort),
            
        }; 

        private readonly Type[] _factImportTypes =
        {
            typeof (Workitem),
            typeof (TestRun),
            typeof (Capacity),
            typeof (BuildRun),
            typeof (PrimaryWorkitemDaysIn),
            typeof (EpicDaysIn),
        };

        /// <summary>
        /// Every dimension, in the order Dimensions() yields them and in which GetDimension
        /// searches for a first match.
        /// </summary>
        private readonly List<DimensionSpecification> _dimensionSpecifications;
        private readonly List<DimensionSpecification> _viewSpecifications;
        private readonly FactSpecification[] _factSpecifications;
        /// <summary>
        /// Fact specifications whose calculated measures get UpdateLoaders; they are the same
        /// instances as in _factSpecifications.
        /// </summary>
        private readonly FactSpecification[] _updateFactList;

        public TableRegistry(ILoaderFactory factory, ICustomConfiguration customConfiguration, Options options, IEnumerable<BridgeLoader> bridgeLoaders)
        {
            _factory = factory;
            _options = options;
            // ToList snapshots the injected loaders; the Where stays deferred but only ever
            // filters that snapshot.
            var bridgeLoaderSansProto = bridgeLoaders.ToList().Where(loader => !(loader is MultiSelectBridgeLoader) && !(loader is CustomTagBridgeLoader));
            _bridgeLoaders = bridgeLoaderSansProto;
            _customConfiguration = customConfiguration;
            var listDimensionSpecificationRegistry = new ListDimensionSpecificationRegistry();
            var listDimensionSpecifications = listDimensionSpecificationRegistry.RetrieveDimensionSpecifications();

            // Team is created first because WorkitemStatus takes it, and these three instances are
            // shared later, e.g. Epic takes epicStatus and team and PrimaryWorkitem takes team and
            // workitemStatus.
            var team = new Team();
            var workitemStatus = new WorkitemStatus(team);
            var epicStatus = new EpicStatus();
            // A deferred Concat over an iterator: each enumeration of this sequence, or of
            // allSpecifications built from it, runs CreateCustomListDimensionSpecifications again
            // and yields new ListDimensionSpecification objects, while team, workitemStatus and
            // epicStatus stay the same instances.
            var importantDimensionSpecifications = new List<DimensionSpecification>
            {
                team,
                workitemStatus,
                epicStatus,
            }.Concat(CreateCustomListDimensionSpecifications());

            // ToList makes the factory create each custom bridge loader once here; without it
            // every enumeration of Bridges() would produce new bridge loaders.
            var customMultiSelectLookupBridgeLoaders = CreateCustomMultiSelectBridgeLoaders().ToList();
            var customTagLookupBridgeLoaders = CreateCustomTagBridgeLoaders().ToList();

            _bridgeLoaders = _bridgeLoaders.Concat(customMultiSelectLookupBridgeLoaders).Concat(customTagLookupBridgeLoaders);

            // Passed to many constructors below; it holds the list dimensions and the important
            // ones, but not the label specifications or the dimensions built below.
            var allSpecifications = listDimensionSpecifications.Concat(importantDimensionSpecifications);

            // Each dimension is built after every dimension it takes, so a single instance is
            // shared; for example the one member object goes to Project, Iteration, Epic and
            // PrimaryWorkitem among others.
            var scheme = new Scheme();
            var release = new Release();
            var member = new Member(_customConfiguration, allSpecifications);
            var okrSession = new OkrSession(member);
            var okr = new Okr(_customConfiguration, allSpecifications, okrSession, member);
            var schedule = new Schedule(member);
            var testSuite = new TestSuite();
            var project = new Project(_customConfiguration, allSpecifications, member, schedule, testSuite, scheme);
            var theme = new Theme(_customConfiguration, allSpecifications, project, member);
            var strategicTheme = new StrategicTheme(_customConfiguration, allSpecifications, project, member);
            var iteration = new Iteration(_customConfiguration, allSpecifications, member, schedule);
            var epic = new Loaders.Dim.Epic(_customConfiguration, allSpecifications, project, member, epicStatus, team, release);
            var regressionPlan = new RegressionPlan(project, member);
            var regressionSuite = new RegressionSuite(_customConfiguration, allSpecifications , regressionPlan, member);
            var regressionTest = new RegressionTest(_customConfiguration, allSpecifications, member, project, team);
            var environment = new Loaders.Dim.Environment(_customConfiguration, allSpecifications, member, project);
            var primaryWorkitem = new Loaders.Dim.PrimaryWorkitem(_customConfiguration, allSpecifications, member, team, theme, project, iteration, epic, regressionSuite, environment, workitemStatus, release);
            var secondaryWorkitem = new SecondaryWorkitem(_customConfiguration, allSpecifications, member, project, iteration, team, primaryWorkitem, regressionTest);
            var goal = new Goal(_customConfiguration, allSpecifications, member, project, team);
            var request = new Loaders.Dim.Request(_customConfiguration, allSpecifications, member, project, epic);
            var issue = new Loaders.Dim.Issue(_customConfiguration, allSpecifications, member, project, team);
            var buildProject = new BuildProject();
            var epicTest = new Loaders.Dim.EpicTest(_customConfiguration, allSpecifications, epic, project);

            // The list first takes allSpecifications and the label specifications, enumerated once
            // here, and the collection initializer then appends member through okr in the order
            // written.
            _dimensionSpecifications = new List<DimensionSpecification>(
                allSpecifications.Concat(new LabelDimensionSpecificationRegistry().RetrieveDimensionSpecifications()))
            {
                member,
                schedule,
                testSuite,
                scheme,
                project,
                environment,
                regressionPlan,
                regressionSuite,
                regressionTest,
                theme,
                strategicTheme,
                iteration,
                release,
                epic,
                primaryWorkitem,
                secondaryWorkitem,
                goal,
                request,
                issue,
                buildProject,
                epicTest,
                okrSession,
                okr,
            };

            // Created only after _dimensionSpecifications is set, so a fact specification that
            // calls GetDimension on this during its own construction finds the dimensions.
            var primaryWorkitemFact = new Loaders.Fact.PrimaryWorkitem(_customConfiguration, this);
            var epicFact = new Loaders.Fact.Epic(_customConfiguration, this);
            var taskFact = new Loaders.Fact.Task(_customConfiguration, this);
            var testFact = new Loaders.Fact.Test(_customConfiguration, this);
            var requestFact = new Loaders.Fact.Request(_customConfiguration, this);
            var issueFact = new Loaders.Fact.Issue(_customConfiguration, this);
            var projectSummaryFact = new Loaders.Fact.ProjectSummary(_customConfiguration, this);
            var epicTestFact = new Loaders.Fact.EpicTest(_customConfiguration, this);
            _factSpecifications = new FactSpecification[]
            {
                primaryWorkitemFact,
                epicFact,
                taskFact,
                testFact,
                requestFact,
                issueFact,
                projectSummaryFact,
                epicTestFact,
            };

            // UpdateCalculatedMeasures yields loaders for these five in this order, whatever table
            // filter was given.
            _updateFactList = new FactSpecification[] 
            { 
                primaryWorkitemFact, 
                taskFact, 
                testFact, 
                epicFact,
                projectSummaryFact
            };
            
            // The same instances held in _dimensionSpecifications, returned unfiltered by
            // ViewSpecifications.
            _viewSpecifications = new List<DimensionSpecification>
            {
                epic,
                theme,
                project,
            };
        }

        public IEnumerable<TableLoader> ConfigTables()
        {
            return NonSpecificationImports(_configTableTypes);
        }

        public IEnumerable<TableLoader> NonSpecificationDimensions()
        {
            return NonSpecificationImports(_dimensionImportTypes);
        }

        /// <summary>
        /// Filtered by friendly type name through Selected; the loaders themselves are not
        /// recreated.
        /// </summary>
        public IEnumerable<BridgeLoader> Bridges()
        {
            return Selected(_bridgeLoaders);
        }

        /// <summary>
        /// An empty ImportsToDo returns the input unchanged; otherwise only values whose runtime
        /// type's friendly name appears in it are kept.
        /// </summary>
        private IEnumerable<T> Selected<T>(IEnumerable<T> values)
        {
            return !_options.ImportsToDo.Any()
                       ? values
                       : values.Where<T>(value => value.GetType().GetFriendlyName().IsIn(_options.ImportsToDo));
        }

        /// <summary>
        /// Not narrowed by ImportsToDo; a new UpdateLoader is created for each specification on
        /// every enumeration.
        /// </summary>
        public IEnumerable<UpdateLoader> UpdateCalculatedMeasures()
        {
            foreach (var factSpec in _updateFactList)
                yield return _factory.CreateUpdateLoaderFrom(factSpec);
        }

        public IEnumerable<TableLoader> CalculatedNonSpecificationFacts()
        {
            return NonSpecificationImports(_calculatedFactImportTypes);
        }

        public IEnumerable<TableLoader> NonSpecificationFacts()
        {
            return NonSpecificationImports(_factImportTypes);
        }

        /// <summary>
        /// The filter and the factory calls run only when the result is enumerated, and each
        /// enumeration creates new loaders.
        /// </summary>
        private IEnumerable<TableLoader> NonSpecificationImports(IEnumerable<Type> importsToDo)
        {
            if (_options.ImportsToDo.Any())
            {
                importsToDo = importsToDo.Where<Type>(t => _options.ImportsToDo.Contains(t.GetFriendlyName()));
            }

            foreach (var importType in importsToDo)
            {
                yield return _factory.CreateLoaderByType(importType);
            }
        }

        /// <summary>
        /// Filters on the specification's TableName rather than the type name, so a filter entry
        /// has to match the TableName, which for dimensions GetDimension finds is "Dim." plus the
        /// name.
        /// </summary>
        public IEnumerable<DimensionLoader> Dimensions()
        {
            IEnumerable<DimensionSpecification> dimensionSpecifications = _dimensionSpecifications;
            if (_options.ImportsToDo.Any())
            {
                dimensionSpecifications = dimensionSpecifications.Where(
                    t => _options.ImportsToDo.Contains(t.TableName));
            }

            foreach (var dimensionSpecification in dimensionSpecifications)
                yield return _factory.CreateDimensionLoaderFrom(dimensionSpecification);
        }

        /// <summary>
        /// Filters on TableName in the same way as Dimensions.
        /// </summary>
        public IEnumerable<TableLoader> Facts()
        {
            IEnumerable<FactSpecification> factSpecifications = _factSpecifications;

            if (_options.ImportsToDo.Any())
            {
                factSpecifications = factSpecifications.Where(
                    fact => _options.ImportsToDo.Contains(fact.TableName));
            }

            foreach (var factSpecification in factSpecifications)
                yield return _factory.CreateFactLoaderFrom(factSpecification);
        }

        public IEnumerable<TreeLoader> Trees()
        {
            // Enumerates Dimensions(), so it applies the same table filter and creates new
            // dimension loaders just to read their Trees.
            return Dimensions().SelectMany(dimension => dimension.Trees);
        }

        private IEnumerable<DimensionSpecification> CreateCustomListDimensionSpecifications()
        {
            // An iterator, so a new ListDimensionSpecification is made for each custom list
            // dimension every time the result is enumerated.
            foreach (var customListDimension in _customConfiguration.CustomListDimensions)
                yield return new ListDimensionSpecification(customListDimension);
        }

        private IEnumerable<BridgeLoader> CreateCustomMultiSelectBridgeLoaders()
        {
            // One bridge loader per custom multi-select list slice.
            foreach (var customListSlice in _customConfiguration.CustomMultiSelectListSlices)
                yield return _factory.CreateMultiSelectBridgeFrom(customListSlice);
        }

        private IEnumerable<BridgeLoader> CreateCustomTagBridgeLoaders()
        {
            // One bridge loader per custom tag value.
            foreach (var customTagValue in _customConfiguration.CustomTagValues)
                yield return _factory.CreateCustomTagBridgeFrom(customTagValue);
        }

        public T GetDimension<T>() where T : DimensionSpecification
        {
            // Returns the first specification of type T or a type derived from it, in list order;
            // with no match First throws InvalidOperationException, which is not converted here as
            // it is in the string overload.
            return (T)_dimensionSpecifications.First(dimspec => dimspec is T);
        }

        public DimensionSpecification GetDimension(string dimensionName)
        {
            // For example "Member" becomes "Dim.Member", compared with TableName by exact,
            // case-sensitive string equality.
            string tableName = "Dim." + dimensionName;
            
            try
            {
                return  _dimensionSpecifications.First(dimspec => dimspec.TableName == tableName);
            }
            catch (InvalidOperationException e)
            {
                // First throws InvalidOperationException when nothing matches; it is rethrown as
                // KeyNotFoundException naming the table, with the original as the inner exception.
                throw new KeyNotFoundException("No dimension found with TableName " + tableName, e);
            }
        }

        public IEnumerable<DimensionSpecification> ViewSpecifications()
        {
            return _viewSpecifications;
        }
    }
}
