/*
 * Caches capacity values under three indexes: per team, member and timebox; per team and timebox;
 * and per timebox. Subclasses fill them through Cache, and the public lookups read them. One Cache
 * call writes an entry into each index, so the coarser lists hold one value for each call, ready
 * for CapacityPlan to sum. A lookup that misses stores an empty result under the requested key, so
 * later lookups return that same object.
 */
using System.Collections.Generic;

namespace ElviRa.Domain.CapacityPlanning {
	public abstract class CapacityResolver {
		/// <summary>
		/// Pairs a capacity amount with the Oid of the record it came from.
		/// </summary>
		private struct Capacity {
			public readonly Oid Oid;
			public readonly double? Amount;

			public Capacity(Oid oid, double? amount) {
				Oid = oid;
				Amount = amount;
			}
		}
		private readonly IDictionary<Oid, IList<double?>> _cacheByTimebox = new Dictionary<Oid, IList<double?>>();
		private readonly IDictionary<Pair<Oid, Oid>, IList<double?>> _cacheByTeamTimebox = new Dictionary<Pair<Oid, Oid>, IList<double?>>();
		private readonly IDictionary<Triple<Oid, Oid, Oid>, Capacity> _cacheByTeamMemberTimebox = new Dictionary<Triple<Oid, Oid, Oid>, Capacity>();

		protected void Cache(double? capacity, Oid team, Oid member, Oid timebox, Oid capacityOid) {
			var teamMemberTimebox = new Triple<Oid, Oid, Oid>(team, member, timebox);
			// A repeat call for the same triple replaces this entry, while the two lists below
			// each gain another element.
			_cacheByTeamMemberTimebox[teamMemberTimebox] = new Capacity(capacityOid, capacity);
			
			var teamTimebox = new Pair<Oid, Oid>(team, timebox);
			IList<double?> capacityList;
			if(!_cacheByTeamTimebox.TryGetValue(teamTimebox, out capacityList))
				_cacheByTeamTimebox[teamTimebox] = capacityList = new List<double?>();
			capacityList.Add(capacity);
			
			IList<double?> timeboxCapacities;
			if(!_cacheByTimebox.TryGetValue(timebox, out timeboxCapacities))
				_cacheByTimebox[timebox] = timeboxCapacities = new List<double?>();
			timeboxCapacities.Add(capacity);
		}

		public double? GetCapacityFor(Oid teamOid, Oid memberOid, Oid timeboxOid) {
			var teamMemberTimebox = new Triple<Oid, Oid, Oid>(teamOid, memberOid, timeboxOid);
			Capacity capacity;
			if(!_cacheByTeamMemberTimebox.TryGetValue(teamMemberTimebox, out capacity))
				_cacheByTeamMemberTimebox[teamMemberTimebox] = capacity = new Capacity(Oid.Null, null);
			return capacity.Amount;
		}

		public Oid GetCapacityOidFor(Oid teamOid, Oid memberOid, Oid timeboxOid)
		{
			var teamMemberTimebox = new Triple<Oid, Oid, Oid>(teamOid, memberOid, timeboxOid);
			Capacity capacity;
			if (!_cacheByTeamMemberTimebox.TryGetValue(teamMemberTimebox, out capacity))
				_cacheByTeamMemberTimebox[teamMemberTimebox] = capacity = new Capacity(Oid.Null, null);
			return capacity.Oid;
		}

		public IList<double?> GetCapacityFor(Oid teamOid, Oid timeboxOid) {
			var teamTimebox = new Pair<Oid, Oid>(teamOid, timeboxOid);
			IList<double?> list;
			if(!_cacheByTeamTimebox.TryGetValue(teamTimebox, out list))
				_cacheByTeamTimebox[teamTimebox] = list = new List<double?>();
			return list;
		}

		public IList<double?> GetCapacityFor(Oid timeboxOid) {
			IList<double?> list;
			if(!_cacheByTimebox.TryGetValue(timeboxOid, out list))
				_cacheByTimebox[timeboxOid] = list = new List<double?>();
			return list;
		}
	}
}
