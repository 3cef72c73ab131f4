using System.Web.Mvc;

namespace ElviRa.Web.IceNine.Shim {
	
	/// <summary>
	/// ElviRa page layout automatically creates the ViewData for our Content
	/// pages.  Additionally, IceNine uses View.ViewData heavily (over 100 methods).
	/// This creates the intersection between Content.ViewData and View.ViewData.
	/// </summary>
	public class ViewDataContainer : IViewDataContainer {
		/// <summary>
		/// Gives code that needs an IViewDataContainer a holder for an existing ViewDataDictionary.
		/// </summary>
		public ViewDataDictionary ViewData { get; set; }
	}
}
