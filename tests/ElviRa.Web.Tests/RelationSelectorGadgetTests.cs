/*
 * Builds a relation selector gadget over a mocked locator, a meta model with Member and Story, and
 * a data store that answers every select with an empty table, then calls its private GetResults
 * and checks that the query selects Story.Estimate. Estimate comes only from the layout's column
 * list, while Name comes from the Column setting, so the check shows that the layout's columns
 * reach the query. HttpContext.Current is set for the call and cleared in finally, so later tests
 * do not see it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Reflection;
using System.Text;
using System.Web;
using ElviRa.Data;
using ElviRa.Meta;
using ElviRa.Profile;
using ElviRa.Relational;
using ElviRa.Security;
using ElviRa.Web.Gadgets;
using ElviRa.Web.Settings;
using Moq;
using Xunit;

namespace ElviRa.Web.Tests {
	/// <summary>The query behind the relation selector's list of targets.</summary>
	public class RelationSelectorGadgetTests {
		const string MetaXml = @"<?xml version='1.0' encoding='utf-8'?>
<MetaDataSet xmlns='http://resource.example/ElviRa.Meta.MetaDataSet.xsd'>
  <AssetType><Name>Member</Name></AssetType>
  <AssetType><Name>Story</Name></AssetType>
  <AttributeDefinition><Asset>Story</Asset><Name>Name</Name><AttributeType>Text</AttributeType></AttributeDefinition>
  <AttributeDefinition><Asset>Story</Asset><Name>Estimate</Name><AttributeType>Numeric</AttributeType></AttributeDefinition>
</MetaDataSet>";

		// The layout shows Estimate while the Column setting names Name: both are fetched.
		[Fact]
		public void QuerySelectsTheLayoutColumns() {
			var loaded = new MetaModel(TimeZoneInfo.Utc);
			loaded.LoadMeta(new MemoryStream(Encoding.UTF8.GetBytes(MetaXml)));
			IMetaModel meta = loaded;
			var r = Env.UseLocator();
			r.Setup(x => x.Resolve<IMetaModel>()).Returns(meta);
			var name = new Mock<IColumnManagerColumn>();
			// The two columns answer differently: Name through Selection, Estimate through its
			// indexer for any AssetTypeSelection.
			name.Setup(c => c.Selection).Returns(new ColumnSelection { new AttributeColumnTerm(meta.GetAttributeDefinition("Story.Name")) });
			var estimate = new Mock<IColumnManagerColumn>();
			estimate.Setup(c => c[It.IsAny<AssetTypeSelection>()]).Returns(new AttributeColumnTerm(meta.GetAttributeDefinition("Story.Estimate")));
			var columns = new Mock<IColumnManager>();
			columns.Setup(c => c.GetColumn("Name")).Returns(name.Object);
			columns.Setup(c => c.CreateColumnList("Estimate")).Returns(new List<IColumnManagerColumn> { estimate.Object });
			r.Setup(x => x.Resolve<IColumnManager>()).Returns(columns.Object);

			// A store with no server: every select gets an empty result.
			var store = new Mock<IDataStore>();
			// Each statement that produces results gets one empty DataTable, so every query ends
			// with a result that has no rows.
			store.Setup(d => d.Execute(It.IsAny<Batch>())).Callback((Batch batch) => {
				foreach (Statement statement in batch.Statements)
					if (statement is IResultProducer producer) producer.Add(new DataTable());
			});
			var services = new ElviRa.Services(meta, store.Object, new Mock<IAuthenticator>().Object, null, null);
			// Logs the services in with a ticket for admin, so the query runs with a current user.
			services.LogIn(new Ticket("admin", 20, "admin", TimeSpan.FromHours(1), new byte[16]));
			r.Setup(x => x.Resolve<ElviRa.Services>()).Returns(services);
			r.Setup(x => x.Resolve<ServicesFrontEnd>()).Returns(new ServicesFrontEnd());
			HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/", ""), new HttpResponse(TextWriter.Null));

			var layoutColumns = new Mock<IProfile>();
			layoutColumns.Setup(p => p.Value).Returns("Estimate");
			var layout = new Mock<ILayoutSettings>();
			layout.Setup(l => l.AssetTypes).Returns("Story");
			// The layout's Columns setting holds "Estimate", which CreateColumnList turns into the
			// estimate column set up above.
			layout.Setup(l => l.Columns).Returns(new ColumnLayoutSettingsSelfEnum(layoutColumns.Object));
			var settings = new Mock<IRelationSelectorSettings>();
			settings.Setup(s => s.TargetType).Returns("Story");
			settings.Setup(s => s.Column).Returns("Name");
			settings.Setup(s => s.ValidValuesAttribute).Returns("Story.Name");
			settings.Setup(s => s.Layout).Returns(layout.Object);
			var gadget = new RelationSelectorGadget();
			gadget.Configure(new GadgetParameters { Settings = settings.Object });

			try {
				// GetResults is private, so it is reached by reflection with no arguments; an
				// exception thrown inside arrives wrapped in TargetInvocationException.
				var result = (QueryResult)typeof(RelationSelectorGadget).GetMethod("GetResults", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(gadget, null);
				Assert.Contains(meta.GetAttributeDefinition("Story.Estimate"), result.Query.Selection);
			} finally {
				HttpContext.Current = null;
			}
		}
	}
}
