/*
 * Checks the static URL builders of the blob, attachment, download and expression-image handlers
 * against Env's meta model, and checks that the site's Web.config maps each handler path to its
 * class. One test temporarily overrides UrlContext's current context.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using ElviRa.Web.Tools;
using Moq;
using Xunit;

namespace ElviRa.Web.Tests {
	/// <summary>The URL builders of the blob, attachment, download and expression-image handlers, and
	/// the site's Web.config that maps those URLs.</summary>
	public class HandlerUrlTests {
		/// <summary>
		/// Turns a token such as "Attachment:5" into an Oid through Env's meta model.
		/// </summary>
		static Oid O(string token) => Oid.FromToken(token, Env.Meta);

		[Theory]
		[InlineData("Content", "~/blob.img/Attachment/5")]
		[InlineData("Name", "~/blob.img/Attachment/5/Name")]
		public void BlobUrlNamesTheAttributeUnlessItIsContent(string attribute, string expected) {
			// Content is the Attachment's Blob attribute and is left out of the URL; any other
			// attribute name is appended.
			var attrib = new Mock<IAttribute>();
			attrib.Setup(a => a.Asset).Returns(new StandardAsset(O("Attachment:5")));
			attrib.Setup(a => a.Definition).Returns(Env.Meta.GetAttributeDefinition("Attachment." + attribute));
			Assert.Equal(expected, BlobHandler.GetURLForAsset(attrib.Object));
		}

		[Fact]
		public void AttachmentUrlEscapesTheFileName() {
			// The space becomes %20 and '#' becomes %23, so the file name stays a single path
			// segment.
			Assert.Equal("~/attachment.img/5/a%20b%23.txt", AttachmentHandler.GetURLForAsset(O("Attachment:5"), "a b#.txt"));
		}

		[Theory]
		[InlineData(false, "~/expressionimage.img/9")]
		[InlineData(true, "~/expressionimage.img/9?deleted=true")]
		public void ExpressionImageUrlAsksForDeletedOnlyWhenTold(bool deleted, string expected) {
			Assert.Equal(expected, ExpressionImageHandler.GetURLForAsset(deleted, O("Story:9")));
		}

		[Fact]
		public void DownloadUrlCarriesTheHash() {
			Assert.Equal("~/download.img/ab12", DownloadBlobHandler.GetURLForBlob("ab12"));
		}

		// Images stored through another host point at this application; other src values stay.
		[Fact]
		public void EmbeddedImagesArePointedAtThisApplication() {
			var url = new Mock<IUrlContext>();
			url.Setup(u => u.BaseApplicationUrl).Returns(new Uri("http://127.0.0.1:8080/v1/"));
			// The override supplies the base URL that rewritten image sources point at.
			UrlContext._currentOverride = url.Object;
			try {
				// Everything before "blob.img/" in a matching src is swapped for the base URL; a
				// src without it is left unchanged.
				Assert.Equal("<img src=\"http://127.0.0.1:8080/v1/blob.img/EmbeddedImage/3\"><img src=\"http://x/y.png\">",
					BlobHandler.ReplaceEmbeddedImageUrls("<img src=\"https://old.host/app/blob.img/EmbeddedImage/3\"><img src=\"http://x/y.png\">"));
			} finally {
				// Cleared in finally so later tests see the normal context even if the assertion
				// fails.
				UrlContext._currentOverride = null;
			}
		}

		[Theory]
		[InlineData("blob.img", typeof(BlobHandler))]
		[InlineData("attachment.img", typeof(AttachmentHandler))]
		[InlineData("download.img", typeof(DownloadBlobHandler))]
		[InlineData("expressionimage.img", typeof(ExpressionImageHandler))]
		[InlineData("notificationfeed.v1", typeof(NotificationFeedHandler))]
		[InlineData("assetdetail.v1", typeof(AssetDetailHandler))]
		public void WebConfigMapsEachHandlerUrlToItsClass(string path, Type handler) {
			// Reads the add elements under httpHandlers in the site's Web.config, found from the
			// root that ViewTests resolves.
			var handlers = XDocument.Load(Path.Combine(ViewTests.Root(), "ElviRa.Web/Web.config")).Descendants("httpHandlers").Elements("add");
			// Single fails on a missing or duplicated path, and throwOnError makes an unloadable
			// type name throw instead of returning null.
			Assert.Equal(handler, Type.GetType(handlers.Single(a => (string)a.Attribute("path") == path).Attribute("type").Value, true));
		}
	}
}
