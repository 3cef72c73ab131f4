/*
 * Base for multidimensional summaries whose values are looked up by Coordinate. A Tuple is the
 * text of one group of positions, such as (a,all), with null written as all and DBNull as null. A
 * Coordinate joins the tuples of all groups. Equality and hashing for both go only by this text,
 * so positions with the same text, such as the int 1 and the string "1", share a key.
 * RollupHierarchy and RollupMatrix list every rollup coordinate of a set of positions. The string
 * overload of GetValue lets callers pass tuple text directly.
 */
using System.Linq;
using System;
using System.Collections;
using ElviRa.Utility.Extensions;

namespace ElviRa.Web.Util
{
	/// <summary>
	/// Summary description for Summary.
	/// </summary>
	public abstract class Summary
	{
		public struct Tuple
		{
			public static Tuple Empty = new Tuple("()");
			
			private string _representation;			

			public Tuple(string representation)
			{
				_representation = representation;
			}

			public Tuple(object[] positions)
			{
				_representation = _PositionsToString(positions);
			}

			public override string ToString()
			{
				return _representation;
			}

			private static string _PositionsToString(object[] positions)
			{
				return "(" + positions.Select(_PositionToString).Join(",") + ")";
			}

			private static string _PositionToString(object position)
			{
				if (position == null)
					return "all";
				if (System.DBNull.Value.Equals(position))
					return "null";
				return position.ToString();
			}

			public override int GetHashCode()
			{
				return _representation.GetHashCode();
			}

			/// <summary>
			/// Compares text forms, so a Tuple also equals a string with the same text.
			/// </summary>
			public override bool Equals(object obj)
			{
				return obj.ToString() == ToString();
			}

			public static bool operator==(Tuple a, Tuple b)
			{
				if ((object)a == null || (object)b == null)
					return (object)a == null && (object)b == null;
				return a.Equals(b);
			}

			public static bool operator!=(Tuple a, Tuple b)
			{
				return !(a == b);
			}
		}

		public struct Coordinate
		{
			private readonly string _representation;
			
			public Coordinate(Tuple[] tuples)
			{
				_representation = _TuplesToString(tuples);
			}
					
			private static string _TuplesToString(Tuple[] tuples)
			{
				return tuples.Join(string.Empty);
			}
						
			public override bool Equals(object obj)
			{
				return obj != null && obj.GetType() == typeof(Coordinate) && _representation == ((Coordinate)obj)._representation;
			}

			public override int GetHashCode()
			{
				return _representation.GetHashCode();
			}
		}

		public class Value 
		{
			protected int _count = 0;
			protected int _countvalid = 0;
			protected double _sum = 0.0;

			public int Count {get {return _count;}}
			public int CountValid {get {return _countvalid;}}
			public double Sum {get {return _sum;}}

			public override string ToString()
			{
				// Renders the sum followed by the valid and total counts, for example 12.5 (3/4).
				return string.Format("{2} ({0}/{1})",CountValid,Count,Sum);
			}
		}

		private struct RollupHierarchy
		{
			private Tuple[] _tuples;

			/// <summary>
			/// Builds positions.Length + 1 tuples, running from every position replaced by all up
			/// to no position replaced; [p,q] gives (all,all), (p,all) and (p,q). The array is
			/// cloned so the caller's positions stay untouched.
			/// </summary>
			public RollupHierarchy(object[] positions)
			{
				_tuples = new Tuple[positions.Length+1];
				object[] pos = (object[])positions.Clone();
				_tuples[pos.Length] = new Tuple(pos);
				for(int i=pos.Length-1;i>=0;i--)
				{
					pos[i] = null;
					_tuples[i] = new Tuple(pos);
				}
			}

			public int Depth {get {return _tuples.Length;}}

			public Tuple GetTuple(int index) 
			{
				return _tuples[index];
			}
		}

		protected struct RollupMatrix
		{
			private RollupHierarchy[] _hierarchies;

			public RollupMatrix(object[][] coords)
			{
				_hierarchies = new RollupHierarchy[coords.Length];
				for(int i=0;i<coords.Length;i++) 
					_hierarchies[i] = new RollupHierarchy(coords[i]);
			}

			public int[] Depths 
			{
				get 
				{
					int[] depths = new int[_hierarchies.Length];
					for(int i=0;i<depths.Length;i++) depths[i] = _hierarchies[i].Depth;
					return depths;
				}
			}

			public Coordinate GetCoordinate(int[] index) 
			{
				Tuple[] tuples = new Tuple[_hierarchies.Length];
				for(int i=0;i<_hierarchies.Length;i++)
					tuples[i] = _hierarchies[i].GetTuple(index[i]);
				return new Coordinate(tuples);
			}

			/// <summary>
			/// foreach works on this struct by pattern, through the public GetEnumerator, Current
			/// and MoveNext, without IEnumerable.
			/// </summary>
			public Enumerator GetEnumerator() 
			{
				return new Enumerator(this);
			}

			public class Enumerator
			{
				private RollupMatrix _matrix;
				private int[] _depths, _curr;
				
				public Enumerator(RollupMatrix matrix) 
				{
					_matrix = matrix;
					_depths = _matrix.Depths;
					Reset();
				}

				public void Reset() 
				{
					_curr = null;
				}

				public Coordinate Current 
				{
					get {return _matrix.GetCoordinate(_curr);}
				}

				/// <summary>
				/// Counts like an odometer, with the first hierarchy turning fastest. The first
				/// call yields all zeros, and each later call advances until every index wraps.
				/// Depths [3,2] give [0,0], [1,0], [2,0], [0,1], [1,1] and [2,1], then false. With
				/// no hierarchies there is exactly one coordinate.
				/// </summary>
				public bool MoveNext() 
				{
					if(_curr == null) 
					{
						_curr = new int[_depths.Length];
						return true;
					}
					for(int i=0;i<_curr.Length;i++)
					{
						if(++_curr[i] < _depths[i]) return true;
						_curr[i] = 0;
					}
					return false;
				}
			}
		}

		public abstract Value GetValue(Coordinate coords);

		public Value GetValue(Tuple[] coords)
		{
			return GetValue(new Coordinate(coords));
		}

		/// <summary>
		/// Each string is taken verbatim as a tuple's text, so it must match the stored form, for
		/// example GetValue("(a1,all)").
		/// </summary>
		public Value GetValue(params string[] tuples)
		{
			ArrayList list = new ArrayList();
			foreach(string tuple in tuples) list.Add(new Tuple(tuple));
			Tuple[] tuplearray = (Tuple[])list.ToArray(typeof(Tuple));
			return GetValue(tuplearray);
		}
		
		private string _name;
		public string Name {get {return _name;}}

		public Summary(string name) {
			_name = name;
		}
	}
}
