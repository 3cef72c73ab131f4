/*
 * Renders the collapsed summary of a timebox bucket gadget from a timebox asset preloaded with the
 * aggregate attributes the gadget reads, then checks the target delta cell. The meta model gives
 * stories and defects a common primary-workitem base, so the timebox's Workitems relation can be
 * filtered and summed per type or across both. Reflection stores the asset in the private
 * _timeboxAsset field and invokes the private CreateContent method, so no retrieval runs. The
 * localizer mock returns each tag unchanged, which leaves the rendered numbers free of translated
 * text.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;
using System.Web.UI;
using ElviRa.Meta;
using ElviRa.Web.Controls;
using ElviRa.Web.Gadgets;
using ElviRa.Web.Util;
using Moq;
using Xunit;

namespace ElviRa.Web.Tests {
	/// <summary>The collapsed timebox bucket's summary table, drawn from a timebox already loaded.</summary>
	public class TimeboxBucketGadgetTests {
		const string MetaXml = @"<?xml version='1.0' encoding='utf-8'?>
<MetaDataSet xmlns='http://resource.example/ElviRa.Meta.MetaDataSet.xsd'>
  <AssetType><Name>Scope</Name></AssetType>
  <AssetType><Name>Team</Name></AssetType>
  <AssetType><Name>Timebox</Name></AssetType>
  <AssetType><Name>Workitem</Name></AssetType>
  <AssetType><Name>PrimaryWorkitem</Name><Base>Workitem</Base></AssetType>
  <AssetType><Name>Story</Name><Base>PrimaryWorkitem</Base></AssetType>
  <AssetType><Name>Defect</Name><Base>PrimaryWorkitem</Base></AssetType>
  <AttributeDefinition><Asset>Workitem</Asset><Name>AssetState</Name><AttributeType>State</AttributeType></AttributeDefinition>
  <AttributeDefinition><Asset>Workitem</Asset><Name>Estimate</Name><AttributeType>Numeric</AttributeType></AttributeDefinition>
  <AttributeDefinition><Asset>Timebox</Asset><Name>TargetEstimate</Name><AttributeType>Numeric</AttributeType></AttributeDefinition>
  <OneToMany><Asset>Workitem</Asset><Name>Timebox</Name><ParentAsset>Timebox</ParentAsset><ReverseRelation>Workitems</ReverseRelation></OneToMany>
  <OneToMany><Asset>Workitem</Asset><Name>Scope</Name><ParentAsset>Scope</ParentAsset></OneToMany>
  <OneToMany><Asset>Workitem</Asset><Name>Team</Name><ParentAsset>Team</ParentAsset></OneToMany>
</MetaDataSet>";

		// With target 20 and a total of 23, the summary shows the -3.00 delta, marked as an alert.
		[Fact]
		public void CollapsedSummaryShowsTheTargetDelta() {
			var loaded = new MetaModel(TimeZoneInfo.Utc);
			loaded.LoadMeta(new MemoryStream(Encoding.UTF8.GetBytes(MetaXml)));
			IMetaModel meta = loaded;
			Env.UseLocator().Setup(x => x.Resolve<IMetaModel>()).Returns(meta);
			var timebox = new StandardAsset(Oid.FromToken("Timebox:1", meta));
			// The per-type counts and estimate sums, filtered by scope and team, are loaded with
			// null values so the attributes exist on the asset without numbers. Only the
			// team-filtered primary-workitem sum below carries a value.
			foreach (var token in new[] { "Story[AssetState!=\"Dead\";Scope=$Scope;Team=$Team].@Count", "Story[AssetState!=\"Dead\";Scope=$Scope;Team=$Team].Estimate.@Sum",
					"Defect[AssetState!=\"Dead\";Scope=$Scope;Team=$Team].@Count", "Defect[AssetState!=\"Dead\";Scope=$Scope;Team=$Team].Estimate.@Sum" })
				timebox.LoadAttribute(meta.GetAttributeDefinition("Timebox.Workitems:" + token), null);
			// 23.0 is the total estimate. Against the target of 20.0 the delta is 20 − 23 = −3,
			// which appears with two decimals as -3.00.
			timebox.LoadAttribute(meta.GetAttributeDefinition("Timebox.Workitems:PrimaryWorkitem[AssetState!=\"Dead\";Team=$Team].Estimate.@Sum"), 23.0);
			timebox.LoadAttribute(meta.GetAttributeDefinition("Timebox.TargetEstimate"), 20.0);
			var localizer = new Mock<ILocalizer>();
			localizer.Setup(l => l.Resolve(It.IsAny<string>())).Returns((string tag) => tag);
			var gadget = new TimeboxBucketGadget(null) { Localizer = localizer.Object };
			// Setting the private field directly hands the gadget its timebox without any
			// retrieval.
			typeof(TimeboxBucketGadget).GetField("_timeboxAsset", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(gadget, timebox);

			var content = (IRenderable)typeof(TimeboxBucketGadget).GetMethod("CreateContent", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(gadget, null);
			var html = new StringWriter();
			content.Render(new HtmlTextWriter(html));
			// The pattern allows whitespace around the number inside the div, and requires the
			// alert class next to the negative delta.
			Assert.Matches("class=\"summary-value alert\"><div>\\s*-3.00\\s*</div>", html.ToString());
		}
	}
}
