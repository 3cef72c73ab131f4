/*
 * Sends a JSON bulk body through CreateYamlStreamFromContent and checks that date-like strings, in
 * a scalar and inside a list, keep their text.
 */
using System.Net.Http.Headers;
using ElviRa.Web.Api.Bulk.Parsing;
using YamlDotNet.RepresentationModel;
using Xunit;

namespace ElviRa.Web.Tests {
	/// <summary>A JSON body of the bulk API, turned into the YAML commands it stands for.</summary>
	public class CreateYamlStreamFromContentTests {
		[Fact]
		public void DateLikeStringsKeepTheTextSent() {
			var json = "{\"AssetType\":\"Story\",\"Name\":\"2024-01-02T10:30:00Z\",\"Tags\":[\"2024-01-02\"]}";
			var stream = CreateYamlStreamFromContent.CreateStream(json, new MediaTypeHeaderValue("application/json"));
			var story = (YamlMappingNode)stream.Documents[0].RootNode;
			// Children is keyed by node value, so a new YamlScalarNode("Name") finds the entry.
			Assert.Equal("2024-01-02T10:30:00Z", ((YamlScalarNode)story.Children[new YamlScalarNode("Name")]).Value);
			Assert.Equal("2024-01-02", ((YamlScalarNode)((YamlSequenceNode)story.Children[new YamlScalarNode("Tags")]).Children[0]).Value);
		}
	}
}
