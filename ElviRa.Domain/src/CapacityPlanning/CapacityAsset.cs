/*
 * Defines the identity-based types a capacity plan is built from: assets compared only by their
 * Oid, and the member, team and timebox shapes derived from them. Two assets with the same Id are
 * equal and hash alike even when their names or subclasses differ. That lets separately loaded
 * instances be matched with List.Contains or used as dictionary keys. Teams carry three member
 * lists that are filled after construction, while timeboxes carry their status flags and an
 * optional date range.
 */
using System;
using System.Collections.Generic;

namespace ElviRa.Domain.CapacityPlanning {
	public class CapacityAsset {
		public readonly Oid Id;
		public readonly string Name;

		public CapacityAsset(Oid oid, string name) {
			Id = oid;
			Name = name;
		}

		/// <summary>
		/// Equality rests on Id alone, through the static object.Equals on the two Oids; Name is
		/// ignored, so a member and a team that share an Oid compare equal.
		/// </summary>
		public bool Equals(CapacityAsset obj) {
			if (ReferenceEquals(null, obj)) return false;
			if (ReferenceEquals(this, obj)) return true;
			return Equals(obj.Id, Id);
		}

		public override bool Equals(object obj) {
			if (ReferenceEquals(null, obj)) return false;
			if (ReferenceEquals(this, obj)) return true;
			// Any subclass passes this check, so equality is not limited to two objects of the
			// same concrete type.
			if (!(obj is CapacityAsset)) return false;
			return Equals((CapacityAsset) obj);
		}

		public override int GetHashCode() {
			return Id.GetHashCode();
		}

		/// <summary>
		/// The static object.Equals handles nulls on either side before calling the override, so
		/// null == null is true and null == asset is false.
		/// </summary>
		public static bool operator ==(CapacityAsset left, CapacityAsset right) {
			return Equals(left, right);
		}

		public static bool operator !=(CapacityAsset left, CapacityAsset right) {
			return !Equals(left, right);
		}
	}

	public class CapacityMember : CapacityAsset {
		public readonly bool IsInactive;
		/// <summary>
		/// Unlike IsInactive, this flag can be changed after construction.
		/// </summary>
		public bool IsAdditional { get; set; }

		public CapacityMember(Oid oid, string name, bool isInactive) : base(oid, name) {
			IsInactive = isInactive;
		}
	}

	public class CapacityTeam : CapacityAsset {
		/// <summary>
		/// Readonly fixes only the list reference; the contents are added to after the team is
		/// created.
		/// </summary>
		public readonly List<CapacityMember> Members = new List<CapacityMember>();
		public readonly List<CapacityMember> PotentialMembers = new List<CapacityMember>();
		public readonly List<CapacityMember> ExcludedMembers = new List<CapacityMember>();
		public readonly bool IsInactive;
		
		public CapacityTeam(Oid oid, string name) : this(oid, name, false) {}
		public CapacityTeam(Oid oid, string name, bool isInactive) : base(oid, name) {
			IsInactive = isInactive;
		}
	}

    public class NoneCapacityTeam : CapacityTeam
    {
        /// <summary>
        /// Every instance gets Oid.Null as its Id, so any two none teams compare equal.
        /// </summary>
        public NoneCapacityTeam() : base(Oid.Null, "Capacity'Team'None")
        {
        }
    }

    public class CapacityTimebox : CapacityAsset {
        public readonly DateTime StartDate;
		public readonly DateTime EndDate;
        public readonly bool IsClosed;
        public readonly bool IsActive;
        public readonly bool IsFuture;
        /// <summary>
        /// Holds the same value as the inherited Id.
        /// </summary>
        public readonly Oid Oid;

        public CapacityTimebox(Oid oid, bool isClosed, bool isActive, bool isFuture, string name) : base(oid, name) {
            Oid = oid;
            IsClosed = isClosed;
            IsActive = isActive;
            IsFuture = isFuture;
        }

		/// <summary>
		/// Chains to the shorter constructor for the flags and name, so timeboxes made with that
		/// one keep default(DateTime) for both dates.
		/// </summary>
		public CapacityTimebox(Oid oid, bool isClosed, bool isActive, bool isFuture, string name, DateTime startDate, DateTime endDate) : this(oid, isClosed, isActive, isFuture, name) {
            Oid = oid;
			StartDate = startDate;
			EndDate = endDate;
		}
	}
}
