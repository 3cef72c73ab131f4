/*
 * Base for processors that act on one request parameter: Process looks up PropertyName and, only
 * when its value is non-null, runs the privilege check and then InternalProcess, leaving the entry
 * in the dictionary.
 */
using System.Collections;
using ElviRa.ServiceLocator;

namespace ElviRa.Web.Gadgets.Processors
{
	public abstract class BaseParameterProcessor : IParameterProcessor
	{
		// Property name to look for
		protected abstract string PropertyName { get; }

		protected abstract void InternalProcess(IDictionary parms, object obj);

		#region IProcessor Members
		public virtual string RequiredPrivilege
		{
			get { return null; }
		}
		#endregion

		public virtual void Process(IDictionary parms)
		{
			object value = parms[PropertyName];
			if (value != null)
			{
				CheckRequiredPrivilege();
				InternalProcess(parms, value);
			}
		}

		protected void CheckRequiredPrivilege()
		{
			// A null RequiredPrivilege, which is the default, skips the security provider
			// entirely.
			if (RequiredPrivilege != null)
			{
				Locator.Resolve<ISecurityProvider>().CheckPrivilege(RequiredPrivilege);
			}
		}
	}
}
