/*
 * Builds and evaluates boolean conditions from text. PredicateParser parses a token such as
 * "A&(B|C)" into a tree, and CreateTerm turns it into And/Or predicates over named leaves. Each
 * leaf name resolves through the predicates profile to a configured subclass, or to a constant.
 * Subclasses override one of the Evaluate forms and read their settings through Config. They may
 * publish NeededAttributes so callers load those attributes first.
 */
using System;
using System.Collections;
using ElviRa.Models.Configuration;
using ElviRa.Parsing;
using ElviRa.Profile;
using ElviRa.ServiceLocator;
using ElviRa.Web.Config.Profile;
using ElviRa.Web.Controls;
using ElviRa.Web.MetaControllers.PredicateControllers;
using ElviRa.Web.UIMeta;
using ElviRa.Web.Util;
using StringExtensions = ElviRa.Utility.Extensions.StringExtensions;
using ElviRa.EntityStorage;

namespace ElviRa.Web.Predicates {
	using Services = ElviRa.Services;
	public class Predicate 
	{
		/// <summary>
		/// Exposes the "Predicates" section of the system profile, the lookup root for
		/// CreatePredicateByName.
		/// </summary>
		internal class PredicatesProfile:DelegatingProfile {
            [System.Obsolete("SystemProfile class is deprecated, please query IModelConfiguration type instead. Inner config must be injected by inheritors. See WebPredicatesModule for an example.")]
			public PredicatesProfile(SystemProfile system) : base(system["Predicates"]) {
			}
		}
	
		private IProfile _config;
		protected IProfile Config {
			get {
				return _config;
			}
		}

		/// <summary>
		/// Set by the base Evaluate(args). Subclasses that override only Evaluate() read their
		/// arguments from here.
		/// </summary>
		protected PredicateArguments Arguments;

		protected Services Services {
			get {
				return Global.Services;
			}
		}

		protected ElviRa.Meta.IMetaModel Meta {
			get {
				return Global.MetaModel;
			}
		}

		protected IProfile RequestStorage {
			get {
				return Global.RequestStorage[Config.Path];
			}
		}

		public static bool EvaluateToken(string token) {
			return EvaluateToken(token,null);
		}

		public static bool EvaluateToken(IProfile predref) {
			string token = predref.Value;
			return EvaluateToken(token,null);
		}

		/// <summary>
		/// An empty or null token counts as true. A new predicate tree is built on each call; when
		/// args is null, the parameterless Evaluate runs.
		/// </summary>
		public static bool EvaluateToken(string token, PredicateArguments args) {
			if(string.IsNullOrEmpty(token)) {
				return true;
			}

			Predicate pred = CreatePredicate(token);
			return (args == null) ? pred.Evaluate() : pred.Evaluate(args);
		}

		public static Predicate CreatePredicate(string token) {
			AST pAst = PredicateParser.ParsePredicate(token);
			return CreateTerm(pAst);
		}

		private static Predicate CreateTerm(AST parsed) {
			switch(parsed.Type) {
				case PredicateParser.AND: {
					AndPredicate apred = new AndPredicate();
					for(AST tmpast = parsed.FirstChild; tmpast!=null; tmpast = tmpast.NextSibling) {
						apred.Predicates.Add( CreateTerm(tmpast) );
					}
					return apred;
				}
				case PredicateParser.OR: {
					OrPredicate opred = new OrPredicate();
					for(AST tmpast = parsed.FirstChild; tmpast!=null; tmpast = tmpast.NextSibling) {
						opred.Predicates.Add( CreateTerm(tmpast) );
					}
					return opred;
				}
				case PredicateParser.NAME: {
					string name = parsed.Text;
					return CreatePredicateByName(name);
				}
				default:
					throw new Exception("Unknown Predicate Token Type: "+parsed.Type);
			}
		}

		public static Predicate CreatePredicateByName(string name) {
			string nameref = name;
			// "true" and "false", in any case, become constants without a profile lookup.
			if(StringExtensions.EqualsIgnoringCase(nameref, "true")) {
				return new ConstantPredicate(true);
			}

			if(StringExtensions.EqualsIgnoringCase(nameref, "false")) {
				return new ConstantPredicate(false);
			}

			IProfile predicates = Locator.Resolve<PredicatesProfile>();
			IProfile predref = predicates[nameref];

			// A name whose profile entry has no type is treated as a UI meta predicate.
			if (string.IsNullOrEmpty(predref.Value))
                return CreatePredicateController(name);
			
			return CreatePredicateByProfile(predref);
		}

		/// <summary>
		/// Evaluates the UI meta predicate right away and freezes the result into a constant. Later
		/// Evaluate calls, with or without arguments, return that same value.
		/// </summary>
		private static Predicate CreatePredicateController(string name)
		{
			var space = UIFactory.Default.GetSystemEntitySpace();
			UIMeta.Predicate uimetaPredicate = space.Get<UIMeta.Predicate>(name);
			bool result = Locator.Resolve<IPredicateEvaluator>().Evaluate(uimetaPredicate);
			return new ConstantPredicate(result);
		}

		/// <summary>
		/// The profile value is a type name loaded with Type.GetType. The instance comes from the
		/// locator, then receives its profile and injected dependencies. Any failure is rethrown
		/// with the name, type and path, and the cause is kept as the inner exception.
		/// </summary>
		private static Predicate CreatePredicateByProfile(IProfile profile)
		{
		    try
			{
				Type predtype = Type.GetType(profile.Value);
				Predicate predicate = Locator.Resolve<Predicate>(predtype);
				predicate.Configure(profile);
			    UIFactory.Default.InjectDependencies(predicate);
				return predicate;
			}
			catch(Exception e) 
			{
				throw new Exception("Failed to create Predicate by name ("+profile.Name+" => "+profile.Value+") ("+profile.Path+")",e);
			}
		}
		
		protected void Configure(IProfile Profile)
		{
			_config = Profile;
		}
	
	
		public virtual bool Evaluate()
		{
			return true;
		}
		
		/// <summary>
		/// Stores args before calling Evaluate(), so subclasses that override only the
		/// parameterless form still see them. Overriding this method skips that step.
		/// </summary>
		public virtual bool Evaluate(PredicateArguments args)
		{
			Arguments = args;
			return Evaluate();
		}

		public override string ToString() {
			return Config.Name;
		}

		public virtual AttributeSelection NeededAttributes 
		{
			get 
			{ 
				return AttributeSelection.Empty;
			}
		}
		
		/// <summary>
		/// Tests equality by attribute type. Relations go through CompareRelation; asset types use
		/// Is, so a derived type matches its base. Numbers and text compare through DB wrappers,
		/// and dates and the other listed types by their string form. Opaque values are never
		/// equal, and unlisted types throw.
		/// </summary>
		protected bool CompareValues(AttributeType at, object a, object b) {
			switch(at) {
				case AttributeType.Relation:
					return CompareRelation(a,b);
				case AttributeType.AssetType:
					IAssetType ata = (IAssetType) a;
					IAssetType atb = (IAssetType) b;
					return ata.Is(atb);
				case AttributeType.Numeric:
					DB.Real numa = new DB.Real(a);
					DB.Real numb = new DB.Real(b);
					return numa == numb;
				case AttributeType.Text:
					DB.Str sa = new DB.Str(a);
					DB.Str sb = new DB.Str(b);
					return sa == sb;
				case AttributeType.LongText:
					DB.Str bla = new DB.Str(a);
					DB.Str blb = new DB.Str(b);
					return bla == blb;
				case AttributeType.Date:
				case AttributeType.Duration:
				case AttributeType.Password:
				case AttributeType.Blob:
				case AttributeType.LocalizerTag:
					return (a == null ? null : a.ToString()) == (b == null ? null : b.ToString());
				case AttributeType.Opaque:
					return false;
				// When a is a byte, b is converted to byte before comparing, so byte 1 equals
				// true.
				case AttributeType.Boolean:
					// Windows .Net won't implicitly convert bool to byte
					if(a.GetType() == typeof(byte)) {
						byte checkbyte = Convert.ToByte(b);
						return a.Equals(checkbyte);
					}
					return a.Equals(b);
				default:
					throw new Exception("Unknown AttributeType "+at);
			}
		}

		/// <summary>
		/// A single Oid must equal b, and a list passes when it contains b. Anything else,
		/// including null, is false.
		/// </summary>
		private bool CompareRelation(object a, object b) 
		{
			if(a is Oid) 
			{
				Oid refa = (Oid) a;
				Oid refb = (Oid) b;
				return refa == refb;
			} 
			if(a is IList)
			{
				IList multirefa = (IList) a;
				Oid refb = (Oid) b;
				return multirefa.Contains(refb);
			}
			return false;
		}

		/// <summary>
		/// Two missing attributes are equal. One missing attribute or differing types make them
		/// unequal, and multivalue attributes throw.
		/// </summary>
		protected bool CompareAttributes(IAttribute a, IAttribute b)
		{
			if(a == null && b == null) {
				return true;
			}

			if(a == null && b != null ||
				 a != null && b == null) {
				return false;
			}

			if(a.Definition.AttributeType != b.Definition.AttributeType) {
				return false;
			}

			if(a.Definition.IsMultivalue || b.Definition.IsMultivalue) {
				throw new Exception("Cannot compare Multivalue attributes");
			}

			return CompareValues(a.Definition.AttributeType,a.Value,b.Value);
		}

		/// <summary>
		/// The count predicates parse their "Test" setting into these member names.
		/// </summary>
		protected enum ValueTest {
			LessThan = 0,
			LessThanOrEqual = 1,
			GreaterThan = 2,
			GreaterThanOrEqual = 3,
			Equal = 4
		}
	
		/// <summary>
		/// Any other test value returns false.
		/// </summary>
		protected bool CompareValues(int a, ValueTest test, int b) {
			switch(test) 
			{
				case ValueTest.LessThan:
					return (a < b);
				case ValueTest.LessThanOrEqual:
					return (a <= b);
				case ValueTest.GreaterThan:
					return (a > b);
				case ValueTest.GreaterThanOrEqual:
					return (a >= b);
				case ValueTest.Equal:
					return (a == b);
			}
			return false;
		}
	} // end of public class Predicate 
	
	/// <summary>
	/// Asset is slot 0 of Assets; setting it replaces that slot, or adds it when the list is empty.
	/// The list is created on first access.
	/// </summary>
	public class PredicateArguments 
	{
		public Controls.Widget Source;
		public Gadgets.Gadget SourceGadget;
		public FilterContext Context = new FilterContext();

		private ArrayList _assets;

		public Asset Asset 
		{
			get 
			{
				InitAssetList();
				if(_assets.Count > 0) 
				{
					return (Asset) _assets[0];
				}
				return null;
			}
			set 
			{
				InitAssetList();
				if(_assets.Count == 0) 
				{
					_assets.Add(value);
				} 
				else 
				{
					_assets[0] = value;
				}
			}
		}

		public ArrayList Assets 
		{
			get 
			{
				InitAssetList();
				return _assets;
			}
		}

		private void InitAssetList() 
		{
			if(_assets == null) 
			{
				_assets = new ArrayList();
			}
		}
	} // end of public class PredicateArguments 
} // end of namespace ElviRa.Web.Predicates
