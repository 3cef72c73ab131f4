using System.Collections.Generic;
using System.Linq;
using YamlDotNet.RepresentationModel;

namespace ElviRa.StructuredQuery
{
  public partial class Yaml
  {
    /// <summary>
    /// Turns a parsed YAML node into a Yaml tree: scalars keep their text (an empty value reads as
    /// ""), sequences keep their order and mappings keep their keys in document order.
    /// </summary>
    private static Yaml ofYamlNode(YamlNode node)
    {
      switch (node)
      {
        case YamlScalarNode scalar:
          return new Yaml(scalar.Value ?? "");
        case YamlSequenceNode sequence:
          return new Yaml(sequence.Children.Select(ofYamlNode).ToList());
        case YamlMappingNode mapping:
          var dictionary = new Dictionary<string, Yaml>();
          foreach (var entry in mapping.Children)
          {
            var key = entry.Key as YamlScalarNode;
            if (key == null) throw FSharp.Polyfill.failwith("Mapping keys must be scalars");
            dictionary.Add(key.Value, ofYamlNode(entry.Value));
          }
          return new Yaml(dictionary);
        default:
          throw FSharp.Polyfill.failwith("Unsupported YAML node at " + node.Start);
      }
    }
  }
}
