/*
 * Checks how an update command is projected when its YAML gives a sequence of child mappings under
 * one attribute. The query it runs returns a fixed story, and the test then inspects which of the
 * projected node's child mappings carry an asset type key.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ElviRa.AssetRepository;
using ElviRa.AssetRepository.Bulk;
using ElviRa.AssetRepository.Bulk.YamlCommands;
using ElviRa.Meta;
using Xunit;
using YamlDotNet.RepresentationModel;

namespace ElviRa.Core.Tests {
	public class UpdateSubselectProjectionTests {
		static readonly IMetaModel Meta = MetaModelTests.Load();

		// Every query finds the one story Story:1005.
		class OneStoryQuery : IProcessYamlQuery {
			public MetaResultJson RetrieveWithMeta(string query) { return null; }
			public string RetrieveRaw(string query) { return null; }
			public IEnumerable<object> Retrieve(string query) {
				return new object[] { new StandardAsset(Oid.FromToken("Story:1005", Meta)) };
			}
		}

		// Of the two mappings in Children only the one with an AssetType is a new asset to create.
		[Fact]
		public void OnlyMappingsWithAnAssetTypeInAnUpdatedSequenceBecomeCreates() {
			var yaml = new YamlStream();
			// The second mapping carries only a Name, with no AssetType key.
			yaml.Load(new StringReader("from: Story\nupdate:\n  Children:\n  - AssetType: Task\n    Name: Write tests\n  - Name: No type\n"));
			var command = new ProjectedCommand(new OneStoryQuery(), Meta, null, null);

			command.Project((YamlMappingNode)yaml.Documents[0].RootNode, null);

			// Keeps only those child values of the projected node that are mappings holding the
			// asset type key; exactly one, named Write tests, is expected.
			var creates = command.Node.Children.Values.OfType<YamlMappingNode>()
				.Where(n => n.Children.ContainsKey(AssetRepositoryConstants.AssetTypeKey)).ToList();
			Assert.Equal(new[] { "Write tests" }, creates.Select(n => n.Children["Name"].ToString()));
			// Pins the projected node at two direct children, so a projection that adds or drops
			// entries fails here.
			Assert.Equal(2, command.Node.Children.Count);
		}
	}
}
