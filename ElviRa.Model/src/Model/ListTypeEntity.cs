/*
 * Base for lookup-list entities whose Name attribute is read lazily through GetAttribute.
 */
namespace ElviRa.Model {
    public abstract class ListTypeEntity : Entity {
        public string Name { get { return GetAttribute<string>("Name"); } }
    }
}
