/*
 * Builds a one-type meta model from inline XML and registers it, with a skin, on the test locator.
 * It then renders a state image column configured from an in-memory profile store. The column is
 * built on the "Read" profile node, which holds a title, an asset type, a list of child state
 * names, and for each state an image file and the state values it requires. The test checks that a
 * message whose two state attributes match a configured pair renders that pair's image under the
 * skin's image folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Web.UI;
using ElviRa.Meta;
using ElviRa.Profile;
using Xunit;

namespace ElviRa.Web.Tests {
	public class StateImageColumnTests {
		const string MetaXml = @"<?xml version='1.0' encoding='utf-8'?>
<MetaDataSet xmlns='http://resource.example/ElviRa.Meta.MetaDataSet.xsd'>
  <AssetType><Name>Message</Name></AssetType>
  <AttributeDefinition><Asset>Message</Asset><Name>AssetState</Name><AttributeType>State</AttributeType></AttributeDefinition>
  <AttributeDefinition><Asset>Message</Asset><Name>SubState</Name><AttributeType>State</AttributeType></AttributeDefinition>
</MetaDataSet>";

		/// <summary>Profile values by path.</summary>
		class Store : Dictionary<string, string>, IProfileStore {
			/// <summary>
			/// Keys are the path's string form, so the entries below match only if they equal what
			/// ProfilePath.ToString produces; a path with no entry yields null instead of throwing.
			/// </summary>
			public string GetValue(ProfilePath path) { return TryGetValue(path.ToString(), out var value) ? value : null; }
			public void SetValue(ProfilePath path, string value) { this[path.ToString()] = value; }
		}

		// An active message that has been read shows the image configured for that state pair.
		[Fact]
		public void ACellShowsTheImageOfItsStatePair() {
			var model = new MetaModel(TimeZoneInfo.Utc);
			model.LoadMeta(new MemoryStream(Encoding.UTF8.GetBytes(MetaXml)));
			IMetaModel meta = model;
			// The meta model and skin are served through the locator that Env.UseLocator returns,
			// so both setups must be in place before the column is built and rendered.
			var locator = Env.UseLocator();
			locator.Setup(x => x.Resolve<IMetaModel>()).Returns(meta);
			locator.Setup(x => x.Resolve<ISkin>()).Returns(new Skin("/s/", null));
			var store = new Store {
				{ "/Read/Title", "Read" },
				{ "/Read/AssetType", "Message" },
				{ "/Read/States/StatesChildren", "ActiveRead" },
				{ "/Read/States/ActiveRead", "read.gif" },
				{ "/Read/States/ActiveRead/AssetState", "Active" },
				{ "/Read/States/ActiveRead/SubState", "Closed" },
			};
			IProfile root = new ProfileNode(store, ProfilePath.RootPath);
			var column = new StateImageColumn(root["Read"]);

			var message = new StandardAsset(new Oid(meta.GetAssetType("Message"), 5));
			// Both state attributes take AssetState enum values stored as bytes: Active for
			// AssetState and Closed for SubState, the pair listed under ActiveRead.
			message.LoadAttribute(meta.GetAttributeDefinition("Message.AssetState"), (byte)AssetState.Active);
			message.LoadAttribute(meta.GetAttributeDefinition("Message.SubState"), (byte)AssetState.Closed);
			var html = new StringWriter();
			column.GetCellContents(new CellArguments(message)).Render(new HtmlTextWriter(html));

			// The expected src joins the skin root "/s/", the css/images/ folder and the file name
			// stored at /Read/States/ActiveRead.
			Assert.Contains("src=\"/s/css/images/read.gif\"", html.ToString());
		}
	}
}
