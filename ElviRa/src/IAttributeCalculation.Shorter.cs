using ElviRa.Relational;

namespace ElviRa {
    /// <summary>
    /// A calculated attribute: produces a relational expression from a calculation context, with a
    /// declared result type.
    /// </summary>
    public interface IAttributeCalculation {
        /// <summary>
        /// Given the calculation context, return a predicate to determine whether
        /// the instigating participant should have view access to the given 
        /// asset.  At runtime, the calculation context will provide the requisite
        /// information as of given moment in time.
        /// </summary>
        Expression GetExpression(ICalculationContext ctx);

        AttributeType ResultType { get; }
    }
}
