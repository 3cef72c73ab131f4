/*
 * Base for gadget processors that consume one parameter: Process reads PropertyName from
 * GadgetParameters and, when the value is non-null, removes the entry before calling
 * InternalProcess, so later readers no longer see it.
 */
namespace ElviRa.Web.Gadgets.Processors
{
	public abstract class GadgetParameterConsumerProcessor : IGadgetProcessor
	{
		public abstract string PropertyName { get; }

		#region IGadgetProcessor Members

		protected abstract void InternalProcess(GadgetParameters parms, object obj);

		#endregion

		#region IProcessor Members
		public virtual string RequiredPrivilege
		{
			get { return null; }
		}
		#endregion

		public void Process(GadgetParameters parms)
		{
			object value = parms[PropertyName];
			if (value != null)
			{
				parms.Remove(PropertyName);
				InternalProcess(parms, value);
			}
		}
	}
}
