namespace ElviRa.Web.Predicates {
	/// <summary>
	/// Short-circuits on the first false child; with no children it returns true.
	/// </summary>
	public class AndPredicate:CollectionPredicate {
		public override bool Evaluate(PredicateArguments args) {
			foreach(Predicate pred in Predicates) {
				if(!pred.Evaluate(args)) {
					return false;
				}
			}
			return true;
		}

		public override bool Evaluate() 
		{
			foreach(Predicate pred in Predicates) 
			{
				if(!pred.Evaluate()) 
				{
					return false;
				}
			}
			return true;
		}
	} // end of public class AndPredicate : CollectionPredicate
} // end of namespace ElviRa.Web.Predicates
