using System;

namespace ElviRa.Web.ControlManager {
    /// <summary>
    /// A control builder type for every attribute definition that meets a condition.
    /// </summary>
    public class DynamicMapping {
        private readonly Predicate<IAttributeDefinition> _condition;
        public readonly Type ControlBuilderType;

        public DynamicMapping(Predicate<IAttributeDefinition> condition, Type controlBuilderType) {
            _condition = condition;
            ControlBuilderType = controlBuilderType;
        }

        public bool Matching(IAttributeDefinition definition) {
            return _condition(definition);
        }
    }
}
