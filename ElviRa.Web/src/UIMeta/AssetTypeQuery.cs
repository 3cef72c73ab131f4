/*
 * A query entity tied to one asset type token, with a read-only parent relation.
 */
using ElviRa.EntityStorage;

namespace ElviRa.Web.UIMeta;

[Entity]
public interface AssetTypeQuery : Query
{

    string AssetTypeToken { get; set; }

    IAttributeDefinition ParentRelation { get; }
}
