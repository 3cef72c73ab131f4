/*
 * Maps each model type to the data mapper that loads and saves it. The constructor builds one
 * fixed dictionary keyed by model type and creates every mapper up front, passing each the shared
 * services, meta model, mapping builder, oid builder or retriever it needs. Lookups use the
 * generic type argument and return the stored entry cast to IMapper<T>. GetMapper throws for a
 * type with no entry, while TryGetMapper reports that the entry is missing.
 */
using System;
using System.Collections.Generic;
using ElviRa.Meta;
using ElviRa.Model;
using ElviRa.Retrieval;
using ElviRa.Web.Models;
using ElviRa.Web.Models.Conversations;

namespace ElviRa.Web.Persistence
{
    public class DataMapperRegistry : IDataMapperRegistry
    {
        readonly IServices _services;
        readonly IMetaModel _metaModel;
        /// <summary>
        /// Values are typed as object because each entry is an IMapper of a different T. Callers
        /// get the typed interface back through an as cast.
        /// </summary>
        readonly Dictionary<Type, object> _mappers;
        readonly IMappingBuilder _mappingBuilder;
        readonly IOidBuilder _oidBuilder;
        readonly IRetrieveData _retriever;

        /// <summary>
        /// Constructor is responsible for registering ALL mappers to figure out which IMapper&lt;T&gt; to use for a given T
        /// </summary>
        public DataMapperRegistry(IServices services, IMetaModel metaModel, IMappingBuilder mappingBuilder, IOidBuilder oidBuilder, IRetrieveData retriever)
        {
            _services = services;
            _retriever = retriever;
            _mappingBuilder = mappingBuilder;
            _oidBuilder = oidBuilder;
            _metaModel = metaModel;
            _mappers = new Dictionary<Type, object>
                           {
                               { typeof(Member), new MemberMapper(_services, _metaModel, _retriever)},
                               { typeof(IdeasUserCache), new IdeasUserCacheMapper(_services, metaModel) },
                               { typeof(PlanSummaryModel), new PlanSummaryModelMapper(mappingBuilder) },
                               { typeof(PlanEditingModel), new PlanEditingModelMapper(mappingBuilder) },
                               { typeof(RegressionSuite), new RegressionSuiteMapper(services, metaModel, mappingBuilder, oidBuilder, retriever) },
                               { typeof(RegressionPlan), new RegressionPlanMapper(services, metaModel, oidBuilder, retriever) },
                               { typeof(TestSet), new TestSetMapper(_services, _metaModel, _oidBuilder, _retriever) },
                               { typeof(Story), new StoryMapper(_services, _metaModel, _oidBuilder, _retriever) },
                               { typeof(Issue), new IssueMapper(_services, _metaModel, _oidBuilder, _retriever) },
                               {typeof(CandidateExpression), new CandidateExpressionMapper(_services, _metaModel, _oidBuilder, _retriever)},
                               {typeof(CandidateReplyExpression), new CandidateReplyExpressionMapper(_services, _metaModel, _oidBuilder, _retriever)},
                               { typeof(Conversation), new ConversationMapper(mappingBuilder) },
                               {typeof(ExpressionSpace), new ExpressionSpaceMapper(_services, _metaModel, _oidBuilder, _retriever)}
                           };
        }

        public IMapper<T> GetMapper<T>()
        {
            // Indexing throws KeyNotFoundException when T has no entry. If the stored object is
            // not an IMapper<T>, the as cast yields null instead of throwing.
            return _mappers[typeof(T)] as IMapper<T>;
        }

        public bool TryGetMapper<T>(out IMapper<T> mapper)
        {
            object obj;
            if (_mappers.TryGetValue(typeof(T), out obj))
            {
                // The method returns true whenever T has an entry, and mapper holds the as-cast of
                // that entry.
                mapper = obj as IMapper<T>;
                return true;
            }

            // An out parameter must be assigned on every path, so an unregistered type yields null
            // together with false.
            mapper = null;
            return false;
        }
    }
}
