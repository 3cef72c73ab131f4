/*
 * Base class for named rules. Initialize sets Name, falling back to the runtime type name, and
 * then runs the InternalInitialize hook. ConditionalThrow builds an IfStatement that throws a
 * Violation' message tagged with a name, which defaults to Name.
 */
using System;

using ElviRa.Relational;

namespace ElviRa
{
    using Utility;
    using Meta;
    public class RuleBase
    {
        private string _name;

        public void Initialize(IMetaModel meta, string name, string initializer)
        {
            _name = name ?? GetType().Name;
            InternalInitialize(meta, initializer);
        }

        protected virtual void InternalInitialize(IMetaModel meta, string initializer)
        {
        }

        public string Name
        {
            get { return _name; }
        }

        protected static IfStatement ConditionalThrow(Predicate pred, string name)
        {
            return new IfStatement(pred, new ThrowStatement("Violation'" + name));
        }

        protected IfStatement ConditionalThrow(Predicate pred)
        {
            return ConditionalThrow(pred, Name);
        }
    }
}
