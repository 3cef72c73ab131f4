using ElviRa.Web.Config;
using ElviRa.Web.Controllers;
using Moq;
using Xunit;

namespace ElviRa.Web.Tests {
	public class CanAddToAssetTests {
		// A type secured by project rights cannot be added to when the user has no project to add in.
		[Fact]
		public void ATypeNeedingRightsIsRefusedWithoutAScope() {
			var type = new Mock<IAssetType>();
			type.Setup(t => t.UseViewPermissionsForUpdate).Returns(true);
			type.Setup(t => t.ActualUpdateRights).Returns(new NamedBitCollection(new[] { new NamedBit("Update", 1) }));
			var context = new Mock<IContextManager>();
			context.Setup(c => c.DefaultScope).Returns(Oid.Null);
			Assert.False(new CanAddToAsset(context.Object, null).CanAdd(type.Object));
		}
	}
}
