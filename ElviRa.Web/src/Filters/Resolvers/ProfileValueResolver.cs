/*
 * Concrete profile-backed resolver. With the public constructor, the profile node is the child of
 * the current user's "FilterManager/Resolvers" profile named after the resolver. That constructor
 * sets DefaultValue and AllowReset from the configuration. Saves write the Value child directly,
 * and there is never a pending value.
 */
using ElviRa.Profile;

namespace ElviRa.Web.Filters.Resolvers
{
    public class ProfileValueResolver : ProfileValueResolverBase
    {
        protected static IProfile ResolversProfile { get { return Global.CurrentUserProfile["FilterManager/Resolvers"]; } }

        public class Configuration : IConfiguration
        {
            public string Name { get; set; }
            /// <summary>
            /// Unless set otherwise, a configured resolver defaults to "-" and allows reset.
            /// </summary>
            public string DefaultValue { get; set; } = "-";
            public bool AllowReset { get; set; } = true;
        }

        public interface IConfiguration
        {
            string Name { get; }
            string DefaultValue { get; }
            bool AllowReset { get; }
        }

        protected ProfileValueResolver(IProfile myProfile, string name) : base(myProfile, name) { }

        public ProfileValueResolver(IConfiguration configuration)
            : this(ResolversProfile[configuration.Name], configuration.Name)
        {
            // Setting these in code overrides the base's lazy profile lookups for DefaultValue and
            // AllowReset.
            DefaultValue = configuration.DefaultValue;
            AllowReset = configuration.AllowReset;
        }

        public override void SaveValue(string value)
        {
            ValueProfile.Value = value;
        }

        /// <summary>
        /// A null default always counts as changed, and a null stored value never does. Otherwise
        /// the converted stored value is compared with the default; for example, a default of "-"
        /// and a stored "-" give false.
        /// </summary>
        public override bool HasChanged()
        {
            if (DefaultValue == null)
            {
                return true;
            }

            if (ValueProfile.Value == null)
            {
                return false;
            }

            return DefaultValue != Helper.Convert(ValueProfile.Value);
        }

        public override bool HasPending()
        {
            return false;
        }
    }
}
