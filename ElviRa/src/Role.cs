/*
 * Value-like role holding an Oid and an owner flag; Null has Oid.Null, so its Exists is false.
 */
namespace ElviRa
{
	public class Role : IRole
	{
		public static readonly Role Null = new Role();
		public readonly Oid RoleID;

		private bool _owner = false;

		private Role() : base()
		{
			RoleID = Oid.Null;
			Owner = false;
		}
		public Role(Oid roleid, bool owner) : base()
		{
			RoleID = roleid;
			Owner = owner;
		}

		public override bool Equals(object obj)
		{
			// Requires the exact same runtime type, so a Role and a subclass instance compare
			// unequal here.
			if (obj == null || GetType() != obj.GetType()) return false;
			var other = (Role)obj;
			return RoleID.Equals(other.RoleID) && Owner.Equals(other.Owner);
		}

		public override int GetHashCode()
		{
			// XOR of the same two parts that Equals compares, so equal roles hash alike.
			return RoleID.GetHashCode() ^ Owner.GetHashCode();
		}

		public override string ToString()
		{
			return RoleID.ToString() + (Owner?" (owner)":" (not owner)");
		}

		public bool Owner
		{
			get { return _owner; }
			private set { _owner = value; }
		}

		public bool Exists
		{
			get { return !RoleID.IsNull; }
		}

		public string OidToken
		{
			get { return RoleID.Token; }
		}
	}
}
