namespace ElviRa.Web.Predicates {
	/// <summary>
	/// True only when no child is true, so several children act as "none of"; with no children it
	/// is true.
	/// </summary>
	public class NotPredicate : CollectionPredicate {
		public override bool Evaluate(PredicateArguments args) {
			foreach(Predicate pred in Predicates) {
				if(pred.Evaluate(args)) {
					return false;
				}
			}
			return true;
		}

		public override bool Evaluate() 
		{
			foreach(Predicate pred in Predicates) 
			{
				if(pred.Evaluate()) 
				{
					return false;
				}
			}
			return true;
		}
	} // end of public class NotPredicate : CollectionPredicate
} // end of namespace ElviRa.Web.Predicates
