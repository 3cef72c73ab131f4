/*
 * Resolves column names for assets or attribute definitions, and tells whether a definition has
 * one.
 */
using ElviRa.Web.Config;

namespace ElviRa.Web.DomainServices {
	public interface IColumnNameService {
		string GetName(Asset asset);
		string GetName(IAttributeDefinition attributeDefinition);
		bool HasName(IAttributeDefinition attributeDefinition);
	}
}
