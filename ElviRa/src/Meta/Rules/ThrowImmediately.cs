namespace ElviRa.Meta.Rules {
    using ElviRa.Relational;

    /// <remarks>
    /// <para>
    /// 	<strong>ThrowImmediately Rule</strong>
    /// </para>
    /// <para>
    /// Throws an exception when applied.
    /// </para>
    /// </remarks>
    //FR: Whenever a business rule or default value should throw an exception.
    public class ThrowImmediately : RuleBase, IDefaultRule {
        /// <summary>
        /// Both paths throw "Violation'" plus the rule name, so any use of this rule fails the
        /// operation.
        /// </summary>
        public Expression DefaultValue(IDefaultRuleContext ctx, IAttributeDefinition target) {
            throw new DataException("Violation'" + Name);
        }

        public void Process(IBusinessRuleContext ctx) {
            throw new DataException("Violation'" + Name);
        }
    }
}
