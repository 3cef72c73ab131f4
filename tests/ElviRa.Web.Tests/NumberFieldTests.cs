/*
 * Loads a small meta model with Budget and Allocation, fills an allocation's amount along with its
 * budget's amount type and currency, and checks that a read-only
 * AllocationEstimateAmountNumberField shows the budget's currency. Only the attributes that
 * GetNeededAttributes returns, plus the amount itself, are loaded, so the "€" appears only if the
 * field asks for the budget attributes it reads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using ElviRa.Meta;
using ElviRa.Web.ControlManager;
using ElviRa.Web.ControlManager.Controls;
using ElviRa.Web.Models.Budget;
using ElviRa.Web.Util;
using Moq;
using Xunit;

namespace ElviRa.Web.Tests {
	public class NumberFieldTests {
		const string MetaXml = @"<?xml version='1.0' encoding='utf-8'?>
<MetaDataSet xmlns='http://resource.example/ElviRa.Meta.MetaDataSet.xsd'>
  <AssetType><Name>Budget</Name></AssetType>
  <AssetType><Name>Allocation</Name></AssetType>
  <AttributeDefinition><Asset>Budget</Asset><Name>AmountType</Name><AttributeType>Text</AttributeType></AttributeDefinition>
  <AttributeDefinition><Asset>Budget</Asset><Name>CurrencyType</Name><AttributeType>Text</AttributeType></AttributeDefinition>
  <AttributeDefinition><Asset>Allocation</Asset><Name>Amount</Name><AttributeType>Numeric</AttributeType></AttributeDefinition>
  <OneToMany><Asset>Allocation</Asset><Name>Budget</Name><ParentAsset>Budget</ParentAsset></OneToMany>
</MetaDataSet>";

		// A read-only amount of a currency budget: the query loads the amount and what the field
		// asks for, and the amount then shows in the budget's currency.
		[Fact]
		public void AReadOnlyCurrencyAmountShowsTheBudgetsCurrency() {
			var model = new MetaModel(TimeZoneInfo.Utc);
			model.LoadMeta(new MemoryStream(Encoding.UTF8.GetBytes(MetaXml)));
			IMetaModel meta = model;
			// Registers this model with the locator, so code that resolves IMetaModel sees it.
			Env.UseLocator().Setup(x => x.Resolve<IMetaModel>()).Returns(meta);
			var amount = meta.GetAttributeDefinition("Allocation.Amount");
			var stored = new Dictionary<IAttributeDefinition, object> {
				{ amount, 12.5 },
				{ meta.GetAttributeDefinition("Allocation.Budget.AmountType"), "Currency" },
				{ meta.GetAttributeDefinition("Allocation.Budget.CurrencyType"), "€" },
			};
			var field = new AllocationEstimateAmountNumberField(null, null, null, new CurrencyValueRenderer(new Mock<ILocalizer>().Object));

			var allocation = new StandardAsset(new Oid(amount.AssetType, 7));
			// Where(stored.ContainsKey) skips any needed attribute this test holds no value for,
			// rather than loading nothing under it.
			foreach (var def in field.GetNeededAttributes(new ControlInfoLight { AttributeDefinition = amount }).Concat(new[] { amount }).Where(stored.ContainsKey))
				allocation.LoadAttribute(def, stored[def]);
			var text = field.GetText(new ControlInfo { Asset = allocation, AttributeDefinition = amount, Mode = ControlInfo.RenderMode.ReadOnly });

			Assert.Contains("€", text);
		}
	}
}
