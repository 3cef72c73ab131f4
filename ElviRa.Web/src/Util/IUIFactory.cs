using System;
using System.Collections;
using System.Collections.Generic;
using ElviRa.EntityStorage;
using ElviRa.Meta;
using ElviRa.Web.MetaRender;
using ElviRa.Web.MetaControllers;

namespace ElviRa.Web.Util
{
	/// <summary>
	/// The two-argument overloads let a caller supply the processing step in place of the default.
	/// </summary>
	public interface IUIFactoryProcessor
	{
		IRenderer ProcessEntity(IEntity entity);
		IMetaController GetController(IEntity entity);

		/// <summary>
		/// executed by the testharness to explicitly process entities without the widget infrastructure.
		/// </summary>
		IRenderer ProcessEntity(IEntity entity, ProcessEntityDelegate process);

		/// <summary>
		/// executed by the testharness to explicitly process entities without the widget infrastructure in an inline configuration.
		/// </summary>
		IRenderer ProcessStub(IEntity entity, ProcessEntityDelegate process);
	}

	/// <summary>
	/// This function will be called anew for each process entity call supplied with the appropriate properties.
	/// </summary>
	public delegate void ProcessEntityDelegate(IEntity entity, IRenderer renderer, IMetaController controller);

	/// <summary>
	/// Adds change handling and customization ids to processing and injection.
	/// </summary>
	public interface IUIFactory : IDependencyInjector, IUIFactoryProcessor
	{
		void ProcessChanges(IEntity entity, IDictionary changes);

		/// <summary>
		/// Id under which per-entity customizations are stored.
		/// </summary>
		String EntityCustomizationId(IEntity entity);

		String UserSettingsId { get; }

		String UserSettingsCustomizationId { get; }
	}
}
