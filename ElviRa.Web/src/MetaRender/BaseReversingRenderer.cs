/*
 * Adds a typed controller to BaseRenderer. The explicit interface setter casts the assigned
 * controller to ControllerType, stores it, and then calls the OnControllerAssigned hook.
 */
using ElviRa.Web.MetaControllers;

namespace ElviRa.Web.MetaRender
{
	public abstract class BaseReversingRenderer<ControllerType> : BaseRenderer, IReverseProcessingRenderer 
		where ControllerType : IMetaController {
		
		protected BaseReversingRenderer(string id) : base(id) {}

		protected ControllerType Controller { get; private set; }

		IMetaController IReverseProcessingRenderer.Controller {set {Controller = (ControllerType) value; OnControllerAssigned(); }}
		
		protected virtual void OnControllerAssigned() {}
	}
}
