/*
 * Applies write rules when an attribute value is set on an asset.
 */
namespace ElviRa.Web;

public interface IAttributeModifier {

	void ApplyWriteRules(Asset a, IAttributeDefinition d, object v);
}
