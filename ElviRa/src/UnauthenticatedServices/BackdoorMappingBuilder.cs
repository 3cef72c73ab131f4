/*
 * A MappingBuilder that accepts only a BackdoorServices as its retriever and adds nothing else.
 */
using ElviRa.Meta;
using ElviRa.Retrieval;

namespace ElviRa.UnauthenticatedServices
{
	public class BackdoorMappingBuilder : MappingBuilder
	{
		public BackdoorMappingBuilder(BackdoorServices retriever, IMetaModel meta)
			: base(retriever, meta)
		{
		}
	}
}
