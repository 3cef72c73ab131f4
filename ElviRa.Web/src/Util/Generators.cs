/*
 * Fills a DataSet through a chain of configured generators. A DataSetGenerator creates one
 * generator per child profile by reflection. It initializes each with that child plus the shared
 * meta model and bubble list, then runs the enabled ones in order on the same DataSet. The bubble
 * list carries results, such as summaries, from earlier generators to later ones.
 */
using System;
using System.Collections;
using System.Data;
using ElviRa.Profile;
using ElviRa.Meta;
using ElviRa.Web.Predicates;

namespace ElviRa.Web.Util {
	abstract public class IGenerator {
		abstract public void Initialize(IProfile cfg, IMetaModel meta, BubbleList list);
		abstract public bool Enabled { get; }
		abstract public void Execute(DataSet ds);
	}
	
	public class BaseGenerator : IGenerator {
		protected IProfile Config {
			get { return _cfg; }
		}
		
		protected IMetaModel Meta {
			get { return _meta; }
		}
		
		protected BubbleList BubbleList {
			get { return _list; }
		}
		
		public override bool Enabled {
			get {
				// A missing or empty EnabledPredicate means enabled; otherwise the named predicate
				// is evaluated anew on each read.
				string pred = this.Config["EnabledPredicate"].Value;
				if ( pred == null || pred == String.Empty) {
					return true;
				}  else {
					return Predicate.CreatePredicateByName(pred).Evaluate();
				}
			}
			
		}
		
		public override void Initialize(IProfile cfg, IMetaModel meta, BubbleList list) {
				_cfg = cfg;
				_meta = meta;			
				_list = list;
		}
		
		public override void Execute(DataSet ds) { }
		
		private IProfile _cfg;
		private IMetaModel _meta;
		private BubbleList _list;
	}

	public class DataSetGenerator : BaseGenerator {
		public override void Execute(DataSet ds) {
			foreach (IGenerator generator in GetGenerators() )
				if (generator.Enabled)  generator.Execute(ds);
		}
		
		/// <summary>
		/// Generators are created afresh on each Execute. An empty or unresolvable type name stops
		/// the whole run with an exception, and each child profile becomes its generator's Config.
		/// </summary>
		private ArrayList GetGenerators() {
			ArrayList list = new ArrayList();
			ChildEnumeratingProfile profiles = new ChildEnumeratingProfile(Config);
			for (int i = 0; i < profiles.Count; i++) {
				IProfile profile = profiles[i];
				string typename = profile.Value;
				if (typename == null || typename == string.Empty)
					throw new Exception("Invalid type name at '" + profile.Path + "'.");
				Type type = Type.GetType(profile.Value);
				if (type == null)
					throw new NullReferenceException("'" + profile.Value + "' is an invalid type.");
				object obj = Activator.CreateInstance(type);
				IGenerator transform = (IGenerator)obj;
				transform.Initialize(profile, Meta, BubbleList);
				list.Add(transform);
			}
			return list;
		}
	}
	
	public class QueryGenerator : BaseGenerator {
		protected IProfile QueryProfile {
			get {
				// Looked up once, then cached.
				if( _queryprofile == null ) 
					_queryprofile = Config["Query"];
				return _queryprofile;
			}
		}
		
		protected string Title {
			get { return Config["Title"].Value; }
		}
		
		public override void Execute(DataSet ds) {
			IQuery2 q = BuildQuery();
			AssetList list = Global.ServicesFrontEnd.Retrieve(q).Assets;
			// One table named by Title is added per run.
			DataTable dt = CubeQuery.RetrieveDataTable(Title, q, list);
			ds.Tables.Add(dt);
		}

		protected IQuery2 BuildQuery() {
			Query2Builder builder = new Query2Builder( QueryProfile,Meta,null);
			IQuery2 query = builder.Query();
			string token = QueryProfile["Filtertoken"].Value;
			// Without a Filtertoken the built filter stays as is; with one, bubble-list
			// placeholders are filled in before the filter is read from it.
			if (token != null) {
                query.Filter.FromToken(ApplyBubbleList(BubbleList, Meta, token), Meta);
			}

			// The asset type's default attribute sorts ascending only when no order is configured.
			if (query.OrderBy.Count == 0 && query.AssetType.DefaultOrderByAttribute != null) {
				query.OrderBy = query.OrderBy.MajorSort(query.AssetType.DefaultOrderByAttribute, Order.Ascending);
			}
			return query;
		}
		
		private string ApplyBubbleList(BubbleList Bubble, IMetaModel meta, string token) {

			if (Bubble == null)
				return token;
			
			if (token == null)
				return token;
			
			if (meta == null)
				return token;

			// Each pass takes the first {source|assetType|default} placeholder and replaces every
			// identical copy of it, so the search restarts from the beginning. For example, bubble
			// entry "Picks" holds oids A, B and C, of which only A and C are of type T;
			// "{Picks|T}" becomes the tokens of A and C joined as "A,C".
			for (int startidx = token.IndexOf('{');
				     startidx != -1;
				     startidx = token.IndexOf('{')) {

				int endidx = token.IndexOf('}', startidx);
				string oldstr = token.Substring(startidx, endidx - startidx + 1);
				string matchstr = oldstr;

				oldstr = oldstr.Replace("{", string.Empty);
				oldstr = oldstr.Replace("}", string.Empty);
				string[] decl = oldstr.Split('|');
				string source = decl[0];
				IAssetType assetType = null;

				if (decl.Length > 1)
					assetType = meta.GetAssetType(decl[1]);

				string def = null;
				if (decl.Length > 2)
					def = decl[2];

				ArrayList oids = Bubble[source];
				ArrayList newoids = new ArrayList();

				if ( oids != null ) {
					if (assetType == null) {
						newoids = oids;
					} else {
						foreach (Oid oid in oids)
							if (oid.AssetType.Is(assetType))
								newoids.Add(oid);
					}
				}

				string rep = string.Empty;

				// The default stands in only when nothing matched; with no match and no default
				// the placeholder becomes an empty string.
				if (newoids.Count == 0 && def != null)
					newoids.Add(Oid.FromToken(def, meta));

				foreach (Oid oid in newoids)
					rep = rep + "," + oid.Token;

				// Drops the leading comma.
				if (rep != string.Empty)
					rep = rep.Remove(0, 1);

				token = token.Replace(matchstr, rep);

			}
			return token;
		}
		
		private IProfile _queryprofile;
	}
	
	public class RenameColumnGenerator : BaseGenerator {
		public override void Execute(DataSet ds) {
			ChildEnumeratingProfile profiles = new ChildEnumeratingProfile(Config);
			foreach (IProfile profile in profiles) {
				// The child's value names a table in the DataSet; a missing old column is skipped.
				DataTable t = ds.Tables[profile.Value];
				string oldname = profile["OldName"].Value;
				string newname = profile["NewName"].Value;
				DataColumn col = t.Columns[oldname];
				if (col != null)
					col.ColumnName = newname;
			}
		}
	}
	
	public class QuotientSummarizeGenerator : SummarizeGenerator {
		public override void Execute(DataSet ds) {
			string databubblename = Config["Numerator"].Value;
			string costbubblename = Config["Denominator"].Value;
			IProfile resultprofile = Config["Result"];
			// Only the first object in each named bubble entry is used, cast to Summary.
			Summary databubble = (Summary)BubbleList[databubblename][0];
			Summary costbubble = (Summary)BubbleList[costbubblename][0];
			Summary newsummary = new QuotientSummary(databubble, costbubble);
            // Later generators can read the quotient under this Title-based name.
            BubbleList.Add("Summary_" + Title + "_Quotient", newsummary);
			if (BuildTable) {
				DataTable table = ConvertSummaryToDataTable(ds, newsummary, resultprofile);
				ds.Tables.Add(table);
			}
		}
	}
}
