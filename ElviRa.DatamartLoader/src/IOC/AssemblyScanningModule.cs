/*
 * Registers a Ninject binding from T to each concrete type in the executing assembly that is
 * assignable to T.
 */
using System.Reflection;
using Ninject.Modules;

namespace ElviRa.Morpheus.IOC
{
	public abstract class AssemblyScanningModule<T> : NinjectModule
	{
		public override void Load()
		{
			foreach (var type in Assembly.GetExecutingAssembly().ConcreteTypes<T>())
			{
				Bind<T>().To(type);
			}
		}
	}
}
