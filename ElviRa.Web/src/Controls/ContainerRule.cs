/*
 * Wraps one child profile of a container's Rules node. Evaluate builds the predicate named by its
 * Predicate setting and runs it against the container. Title and Reason give the text shown when
 * the rule fails.
 */
namespace ElviRa.Web.Controls {
	using System;

    using ElviRa.Profile;
	using ElviRa.Web.Predicates;

	public class ContainerRule {
		private ContainerWidget _cw;
		private IProfile _config;
		private ContainerWidget Container { get {return _cw;} }
		private IProfile Config { get {return _config;} }

		public string Reason   {get {return Config["Reason"].Value;}}
		public string Title    {get {return Config.Value;}}

		public ContainerRule(ContainerWidget cw, IProfile config) {
			_cw      = cw;
			_config  = config;
		}

		public bool Evaluate() {
			Predicate p = Predicate.CreatePredicateByName(Config["Predicate"].Value);
			PredicateArguments args = new PredicateArguments();
			// The predicate gets no asset, only the container as its source.
			args.Asset = null;
			args.Source = Container;

			return p.Evaluate(args);
		}
	}
}
