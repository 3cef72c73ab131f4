using ElviRa.Web.ControlManager;
using ElviRa.Web.DomValidators;

namespace ElviRa.Web.Gadgets.MultiValueLookups {
	/// <summary>
	/// Control builder for a multi-value relation picked through an asset lookup.
	/// </summary>
	internal interface IMultiValueLookup : IControlBuilder, IRawTextBuilder, IValidateRequiredLookup {
	}
}
