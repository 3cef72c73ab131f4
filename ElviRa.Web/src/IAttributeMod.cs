/*
 * Writes a value into an attribute of an asset.
 */
namespace ElviRa.Web;

public interface IAttributeMod
{
	void Write(Asset asset, IAttributeDefinition def, object value);
}
