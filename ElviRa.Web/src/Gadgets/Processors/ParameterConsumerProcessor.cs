/*
 * Variant of the base processor that removes the parameter from the dictionary before the
 * privilege check and InternalProcess, so the value is consumed once.
 */
using System.Collections;

namespace ElviRa.Web.Gadgets.Processors
{
	public abstract class ParameterConsumerProcessor : BaseParameterProcessor
	{
        public override void Process(IDictionary parms)
		{
			object value = parms[PropertyName];
			if (value != null)
			{
				parms.Remove(PropertyName);
				CheckRequiredPrivilege();
				InternalProcess(parms, value);
			}
		}
	}
}
