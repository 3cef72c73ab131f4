using ElviRa.Relational;

namespace ElviRa.Meta.Rules
{
    /// <summary>
    /// Rejects a save when another current Phase has the same name text.
    /// </summary>
    public class PhaseNameMustBeUnique : RuleBase, IBusinessRule
    {
        private IAssetType _phase;

        private IAttributeDefinition _name;

        protected override void InternalInitialize(IMetaModel meta, string initializer)
        {
            _phase = meta.GetAssetType("Phase");

            _name = _phase.GetAttributeDefinition("Name");
        }

        public void Process(IBusinessRuleContext ctx)
        {
            var select = new SimpleSelectStatement();
            select.Select(ElviRa.Relational.Expression.Count());
            // Names are compared by joining String on its value, because two different string IDs
            // can hold equal text.
            var from = select.From("List_Now");  // For speed (the INSTEAD OF trigger)
            // We make the assumption name is immutable.  If it does become mutable, have to remove the
            // following two lines.                                                                      
            from.OnFieldEqual("AssetType", _phase.Token); // Table is Generic, so could be something else. 
            from.OnFieldEqual("AssetState", (byte)AssetState.Active);  // Remove deleted things. 
            var join1 = from.Join("String", "S1");             
            join1.OnFieldsEqual("ID", "Name");
            var join2 = from.Join("String", "S2"); 
            join2.OnFieldEqual("ID", ctx.Final(_name));
            select.WhereEqual(join1["Value"], join2["Value"]);

            // The saved phase matches itself, so the count must exceed 1 to signal a duplicate.
            ctx.AddPostvalidation(ConditionalThrow(Predicate.GreaterThan(Expression.Subquery(select), 1)));
	    } 
    }
}
