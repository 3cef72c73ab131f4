/*
 * Adds nothing: new assets get the relation-definition defaults, the Relation type and cleared
 * filters.
 */
namespace ElviRa.Meta.Initializers
{
	public class OneToManyRelationDefinitionInitializer : RelationDefinitionInitializer
	{
	}
}
