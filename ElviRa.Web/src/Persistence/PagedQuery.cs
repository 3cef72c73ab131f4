/*
 * Base classes that adapt the services-and-meta Execute of IPagedQuery and INamedQuery to a
 * subclass's builder-based Execute by wrapping both in a new MappingBuilder.
 */
using System.Collections.Generic;
using ElviRa.Meta;
using ElviRa.Retrieval;

namespace ElviRa.Web.Persistence {
    public abstract class PagedQuery<T> : IPagedQuery<T> {
	
		public abstract PagedResult<T> Execute(IMappingBuilder mappingBuilder);

		public PagedResult<T> Execute(IRetrieveData services, IMetaModel meta) {
            var mappingBuilder = new MappingBuilder(services, meta);
            return Execute(mappingBuilder);
		}
    }

    public abstract class NamedQuery<T> : INamedQuery<T> {

        public abstract IList<T> Execute(IMappingBuilder mappingBuilder);

        /// <summary>
        /// Explicit implementation, so it is callable only through an INamedQuery&lt;T&gt;
        /// reference.
        /// </summary>
        IList<T> INamedQuery<T>.Execute(IRetrieveData services, IMetaModel meta) {
            var mappingBuilder = new MappingBuilder(services, meta);

            return Execute(mappingBuilder);
        }
    }
}
