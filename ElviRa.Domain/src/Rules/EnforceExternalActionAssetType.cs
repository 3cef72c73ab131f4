/*
 * A business rule that checks the final ExternalAction.ValidForAssetType value against a fixed
 * list of five type names. Initialization builds the allowed literals and resolves the attribute
 * once. Process depends on that and adds a conditional throw to each context's new-value
 * assignment.
 */
using System.Data;

using System.Linq;

using ElviRa.Meta;

using ElviRa.Relational;



namespace ElviRa.Domain.Rules

{

  public class EnforceExternalActionAssetType : RuleBase, IBusinessRule

  {

    Expression[] _allowedTypes;



    IAttributeDefinition _validTypeDefinition;



    protected override void InternalInitialize(IMetaModel meta, string initializer)

    {

      // Each name becomes a fixed-length ANSI string literal. Cast then widens the results to
      // Expression so the array can feed Predicate.NotIn.
      _allowedTypes =

        new[] {

          "Story",

          "Defect",

          "Epic",

          "Scope",

          "TestSet"

          }

          .Select(

            (string type) => Expression.Literal(type, DbType.AnsiStringFixedLength))

          .Cast<Expression>()

          .ToArray();

      _validTypeDefinition = meta.GetAttributeDefinition("ExternalAction.ValidForAssetType");

    }



    public void Process(IBusinessRuleContext ctx)

    {

      Expression value = ctx.Final(_validTypeDefinition);

      // For example, a final value of "Task" is not in the list, so this predicate is true when
      // handed to ConditionalThrow.
      Predicate invalidAssetType = Predicate.NotIn(value, _allowedTypes);

      ctx.AddNewValueAssignment(ConditionalThrow(invalidAssetType));

    }

  }

}
