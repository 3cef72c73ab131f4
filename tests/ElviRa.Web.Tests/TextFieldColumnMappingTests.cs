/*
 * Checks that a text field column mapping locks the field when the asset is inactive and its
 * attribute already holds a value, even though the mocked column term reports the cell as editable
 * and returns blank raw text. The setup loads a two-attribute Story meta model and registers it on
 * the locator, together with mocked visibility and localizer resolvers. The column name "Estimate"
 * is routed through a mocked column manager and column to a partially mocked term whose selection
 * holds the estimate attribute.
 */
using System;
using System.IO;
using System.Text;
using ElviRa.Localization;
using ElviRa.Meta;
using ElviRa.Web.ControlManager;
using ElviRa.Web.Models.UI;
using ElviRa.Web.Persistence.ColumnMapping;
using ElviRa.Web.Util;
using ElviRa.Web.Visibility;
using Moq;
using Xunit;

namespace ElviRa.Web.Tests {
	public class TextFieldColumnMappingTests {
		const string MetaXml = @"<?xml version='1.0' encoding='utf-8'?>
<MetaDataSet xmlns='http://resource.example/ElviRa.Meta.MetaDataSet.xsd'>
  <AssetType><Name>Story</Name></AssetType>
  <AttributeDefinition><Asset>Story</Asset><Name>Estimate</Name><AttributeType>Numeric</AttributeType></AttributeDefinition>
  <AttributeDefinition><Asset>Story</Asset><Name>IsInactive</Name><AttributeType>Boolean</AttributeType></AttributeDefinition>
</MetaDataSet>";

		// A closed story keeps its estimate: the field is locked by the stored value, even where
		// the column's text for it comes out blank.
		[Fact]
		public void AClosedAssetsFilledFieldIsNotEditable() {
			var model = new MetaModel(TimeZoneInfo.Utc);
			model.LoadMeta(new MemoryStream(Encoding.UTF8.GetBytes(MetaXml)));
			IMetaModel meta = model;
			var locator = Env.UseLocator();
			locator.Setup(x => x.Resolve<IMetaModel>()).Returns(meta);
			locator.Setup(x => x.Resolve<IVisibility<ColumnTerm>>()).Returns(new Mock<IVisibility<ColumnTerm>>().Object);
			locator.Setup(x => x.Resolve<ILocalizerResolver>()).Returns(new Mock<ILocalizerResolver>().Object);
			var estimate = meta.GetAttributeDefinition("Story.Estimate");
			// CallBase keeps the term's real members apart from the two set up below, so Selection
			// is the term's own collection and the attribute can be added to it.
			var term = new Mock<ColumnTerm> { CallBase = true };
			term.Object.Selection.Add(estimate);
			term.Setup(t => t.GetIsEditable(It.IsAny<CellArguments>())).Returns(true);
			term.Setup(t => t.GetRawText(It.IsAny<CellArguments>())).Returns("");
			var column = new Mock<IColumnManagerColumn>();
			column.Setup(c => c[estimate.AssetType]).Returns(term.Object);
			var columns = new Mock<IColumnManager>();
			columns.Setup(c => c.GetColumn("Estimate")).Returns(column.Object);
			var source = new TextFieldColumnMappingDataSource(columns.Object, "Estimate", new Mock<IControlManager>().Object, new Mock<ILocalizer>().Object, null, false);
			// The Story selection is requested before GetValue, so the source has already been
			// asked about that type's columns when the value is read.
			source.GetSelection(estimate.AssetType);

			var story = new StandardAsset(new Oid(estimate.AssetType, 3));
			// IsInactive true plus a stored estimate of 5.0 make the closed, filled case. The
			// term's blank raw text shows that the lock comes from the stored value, not from the
			// text.
			story.LoadAttribute(meta.GetAttributeDefinition("Story.IsInactive"), true);
			story.LoadAttribute(estimate, 5.0);

			Assert.False(((TextFieldViewModel)source.GetValue(story)).IsEditable);
		}
	}
}
