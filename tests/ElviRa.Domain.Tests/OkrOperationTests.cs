/*
 * Checks which save reason the ReactivateOkrSession operation passes when it writes an OkrSession.
 * A one-type meta model is loaded from inline XML, the operation runs against SavingServices, and
 * the test reads back the reason that stub recorded.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using ElviRa.Domain.Operations;
using ElviRa.Meta;
using Xunit;
using static ElviRa.Services;

namespace ElviRa.Domain.Tests {
	// The OKR state operations, run against services that keep the reason each save is given.
	public class OkrOperationTests {
		/// <summary>
		/// Only the Save overload that takes a SaveReason does anything; the other work methods
		/// throw NotSupportedException, so the test fails loudly if the operation calls any other
		/// service.
		/// </summary>
		class SavingServices : IServices {
			/// <summary>
			/// Stays null until Save(asset, reason, comment) runs, then holds the reason of the
			/// last such call.
			/// </summary>
			public SaveReason? Reason;
			public Oid LoggedIn => Oid.Null;
			public TimeboxStateList TimeboxStateList => null;
			public object Execute(IOperation op, Oid oid, IDictionary args, string changeComment) { throw new NotSupportedException(); }
			public QueryResult Retrieve(IQuery2 query) { throw new NotSupportedException(); }
			public QueryResult Retrieve(IQuery2 query, IAssetCreator assetCreator) { throw new NotSupportedException(); }
			public Oid Save(Asset asset, string changecomment) { throw new NotSupportedException(); }
			/// <summary>
			/// Returns the asset's own Oid, so the operation gets an ordinary result from the save.
			/// </summary>
			public Oid Save(Asset asset, SaveReason reason, string changecomment) { Reason = reason; return asset.Oid; }
			public Oid Save(Asset asset) { throw new NotSupportedException(); }
			public IBatchSave SaveBatch(SaveReason reason, string changecomment) { throw new NotSupportedException(); }
			public Asset GetNewAsset(IAssetType assetType, Oid context) { throw new NotSupportedException(); }
		}

		[Fact]
		public void ReactivatingAnOkrSessionIsNotSavedAsADeletion() {
			var meta = new MetaModel(TimeZoneInfo.Utc);
			meta.LoadMeta(new MemoryStream(Encoding.UTF8.GetBytes(@"<?xml version='1.0' encoding='utf-8'?>
<MetaDataSet xmlns='http://resource.example/ElviRa.Meta.MetaDataSet.xsd'>
  <AssetType><Name>OkrSession</Name></AssetType>
  <AttributeDefinition><Asset>OkrSession</Asset><Name>AssetState</Name><AttributeType>State</AttributeType></AttributeDefinition>
</MetaDataSet>")));
			var services = new SavingServices();

			// Execute gets null as its second and fourth arguments, so the operation must reach
			// Save without them.
			new ReactivateOkrSession { MetaModel = meta }.Execute(Oid.FromToken("OkrSession:1000", meta), null, services, null);

			// If Save were never called, Reason would still be null and this comparison would
			// fail, so the assertion also proves the save happened.
			Assert.Equal(SaveReason.ExecuteOperation, services.Reason);
		}
	}
}
