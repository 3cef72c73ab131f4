/*
 * Base for composite predicates: holds an ordered list of child predicates and merges their needed
 * attributes. Children come from a comma-separated "Predicates" setting, or are added directly
 * when CreateTerm builds AND/OR trees.
 */
using System.Collections;
using ElviRa.Utility;

namespace ElviRa.Web.Predicates {
	public abstract class CollectionPredicate : Predicate {
		private ArrayList _predicates;

		public ArrayList Predicates {
			get {
				if(_predicates == null)
				{
					_predicates = new ArrayList();
					if( Config != null )
					{
						string predList = Config["Predicates"].Value;
						if( predList != null )
						{
							// Entries are not trimmed. Each entry is resolved under Config.Path +
							// "/../", so "B,C" under path "P/A" looks up "P/A/../B" and
							// "P/A/../C".
							string[] preds = predList.Split(',');
							foreach(string pred in preds)
							{
								string nameref = Config.Path + "/../" + pred;
								_predicates.Add( CreatePredicateByName(nameref) );
							}
						}
					}
				}
				return _predicates;
			}
		}

		private AttributeSelection _neededattribs;
		public override AttributeSelection NeededAttributes
		{
			get
			{
				// Computed on first read, so it should be read only after all children are in
				// place.
				if(_neededattribs == null)
				{
					_neededattribs = new AttributeSelection();
					foreach(Predicate pred in Predicates)
					{
						foreach(IAttributeDefinition attrib in pred.NeededAttributes)
						{
							_neededattribs.Add(attrib);
						}
					}
				}
				return _neededattribs;
			}
		}
	} // end of public abstract class CollectionPredicate : Predicate
} // end of namespace ElviRa.Web.Predicates
