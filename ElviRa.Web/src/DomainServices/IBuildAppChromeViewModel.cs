/*
 * Contract with one parameterless method that builds the app chrome view model.
 */
using ElviRa.Web.Models.UI;

namespace ElviRa.Web.DomainServices {
	public interface IBuildAppChromeViewModel {
		AppChromeViewModel Build();
	}
}
