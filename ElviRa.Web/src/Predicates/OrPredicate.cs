namespace ElviRa.Web.Predicates {
	/// <summary>
	/// Short-circuits on the first true child; with no children it returns false.
	/// </summary>
	public class OrPredicate : CollectionPredicate {
		public override bool Evaluate() 
		{
			foreach(Predicate pred in Predicates) 
			{
				if(pred.Evaluate()) 
				{
					return true;
				}
			}
			return false;
		}

		public override bool Evaluate(PredicateArguments args) {
			foreach(Predicate pred in Predicates) {
				if(pred.Evaluate(args)) {
					return true;
				}
			}
			return false;
		}
	} // end of public class OrPredicate : CollectionPredicate
} // end of namespace ElviRa.Web.Predicates
