/*
 * Copies the PendingFilter parameter, a dictionary of string names to string values, into
 * request-scoped PendingFilter entities, each keyed by the filter meta's resolver key for its
 * name.
 */
using System.Collections;
using ElviRa.Web.DomainServices;
using ElviRa.Web.UIMeta;
using GlobalStuff = ElviRa.Web.Global;

namespace ElviRa.Web.Gadgets.Processors
{
	[FilterMetaContextAttribute]
	public class PendingFilterProcessor : BaseParameterProcessor
	{
		protected override string PropertyName { get { return "PendingFilter"; } }

		protected override void InternalProcess(IDictionary parms, object obj)
		{
			var dictionary = (IDictionary)obj;
			foreach (DictionaryEntry kv in dictionary)
			{
				string key = GlobalStuff.FilterMeta.ResolverKeyGenerator.ToKey((string)kv.Key);
				GlobalStuff.RequestEntitySpace.New<PendingFilter>(key).Value = (string)kv.Value;
			}
		}
	}
}
