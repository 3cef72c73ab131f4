using System.Web.Mvc;
using ElviRa.Web.Controllers;
using ElviRa.Web.Helpers;
using Moq;
using Xunit;

namespace ElviRa.Web.Tests {
	public class SiteNavigatorTests {
		// The sidebar's view is given the menus URL as its model, and no master.
		[Fact]
		public void SidebarMenuHandsTheMenusUrlToItsView() {
			var url = new Mock<IUrlHelper>();
			url.Setup(u => u.Action("Menus", "SiteNavigator")).Returns("/SiteNavigator.mvc/Menus");
			var view = Assert.IsType<ViewResult>(new SiteNavigatorController(null, null, null, url.Object).SidebarMenu());
			Assert.Equal("/SiteNavigator.mvc/Menus", view.Model);
			Assert.Empty(view.MasterName);
		}
	}
}
