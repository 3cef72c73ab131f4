using ElviRa.Meta;

using ElviRa.Relational;



namespace ElviRa.Domain.Rules

{

  /// <summary>

  /// Business Rule responsible for preventing writes

  /// on expressions from other people.

  /// </summary>

  public class ExpressionCanBeRemovedByAuthor : RuleBase, IBusinessRule

  {

    /// <summary>
    /// Created once per initialization from the meta model and reused for every context.
    /// </summary>
    ExpressionMetaRuleHelper _helper;



    protected override void InternalInitialize(IMetaModel meta, string initializer)

    {

      _helper = new ExpressionMetaRuleHelper(meta);

    }



    public void Process(IBusinessRuleContext ctx)

    {

      // Checked after validation, so the throw fires only when the expression's author differs
      // from the current writer.
      ctx.AddPostvalidation(ConditionalThrow(_helper.ExpressionWasWrittenBySomeoneElse(ctx)));

    }

  }

}
