/*
 * Injects dependencies into any object passed in; IUIFactory extends it.
 */
using System;

namespace ElviRa.Web.Util
{
	public interface IDependencyInjector
	{
		void InjectDependencies(Object obj);
	}
}
