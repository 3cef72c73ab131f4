/*
 * Presents a built capacity plan: the teams and timeboxes it was given, plus capacity lookups that
 * turn team, member and timebox objects into Oid queries on a CapacityResolver. The plan's date
 * range comes from the first and last timebox, so the timebox list is expected in date order.
 * Totals are summed by an extension that skips null entries and yields null when no value is
 * present.
 */
using System;
using System.Collections.Generic;

namespace ElviRa.Domain.CapacityPlanning {
    public class CapacityPlan {
        private readonly CapacityResolver _capacityResolver;
        private IList<CapacityTimebox> _timeboxes;
        private IList<CapacityTeam> _teams;

        public CapacityPlan(CapacityResolver _capacityResolver, IList<CapacityTeam> teams, IList<CapacityTimebox> timeboxes) {
            this._capacityResolver = _capacityResolver;
            this._teams = teams;
            this._timeboxes = timeboxes;
        }

        public IList<CapacityTimebox> Timeboxes { get { return _timeboxes; } }

        public IList<CapacityTeam> Teams { get { return _teams; } }

        /// <summary>
        /// Picks the middle timebox: with 4 timeboxes, 4/2 = 2 selects the third; with 5 it also
        /// selects index 2, the exact middle. An empty list gives Oid.Null.
        /// </summary>
        public Oid SelectedTimeboxId
        {
            get
            {
                var timeboxesCount = Timeboxes.Count;

                if (timeboxesCount == 0)
                {
                    return Oid.Null;
                }

                if (timeboxesCount == 1)
                {
                    return Timeboxes[0].Id;
                }

                var medianPosition = timeboxesCount/2;

                return Timeboxes[medianPosition].Id;
            }
        }

        public DateTime StartDate {
            get {
                // With no timeboxes the range is open on both ends: MinValue here and MaxValue for
                // EndDate.
                return Timeboxes.Count > 0 ? Timeboxes[0].StartDate : DateTime.MinValue;
            }
        }

        public DateTime EndDate {
            get {
                return Timeboxes.Count > 0 ? Timeboxes[Timeboxes.Count - 1].EndDate : DateTime.MaxValue;
            }
        }

        /// <summary>
        /// Returns the team's own list rather than a copy, so changes made through it alter the
        /// team.
        /// </summary>
        public IList<CapacityMember> GetMembersForTeam(CapacityTeam team) {
            return team.Members;
        }

        public IList<CapacityMember> GetPotentialMembersForTeam(CapacityTeam team) {
            return team.PotentialMembers;
        }

        public IList<CapacityMember> GetExcludedMembersForTeam(CapacityTeam team) {
            return team.ExcludedMembers;
        }

        public double? GetCapacityFor(CapacityTeam team, CapacityMember member, CapacityTimebox timebox) {
            return _capacityResolver.GetCapacityFor(team.Id, member.Id, timebox.Id);
        }

        /// <summary>
        /// Sums every capacity cached for the team in this timebox; gives null when none is cached
        /// or all are null.
        /// </summary>
        public double? GetCapacityTotalFor(CapacityTeam team, CapacityTimebox timebox) {
            return _capacityResolver.GetCapacityFor(team.Id, timebox.Id).Sum();
        }

        public double? GetCapacityTotalFor(CapacityTimebox timebox) {
            return _capacityResolver.GetCapacityFor(timebox.Id).Sum();
        }

        public Oid GetCapacityOidFor(CapacityTeam team, CapacityMember member, CapacityTimebox timebox) {
            return _capacityResolver.GetCapacityOidFor(team.Id, member.Id, timebox.Id);
        }
    }

    public static class IEnumerableExtensions {
        /// <summary>
        /// Nulls are skipped rather than counted as zero: {null, 2.5, 3} gives 5.5, while an empty
        /// list or {null, null} gives null instead of 0.
        /// </summary>
        public static double? Sum(this IEnumerable<double?> list) {
            double? sum = null;
            foreach (double? value in list) {
                if (value != null) {
                    if (sum == null) {
                        sum = value;
                    } else {
                        sum = sum + value;
                    }
                }
            }
            return sum;
        }
    }
}
