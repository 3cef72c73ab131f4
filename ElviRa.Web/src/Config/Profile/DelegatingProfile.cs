/*
 * Forwards every IProfile member to the profile given to the constructor, including Value writes.
 * Subclasses choose which profile to wrap by what they pass to the base constructor.
 */
using ElviRa.Profile;

namespace ElviRa.Web.Config.Profile
{
    public abstract class DelegatingProfile : IProfile
    {
        private readonly IProfile _profile;
        protected DelegatingProfile(IProfile profile) { _profile = profile; }
        public string Path { get { return _profile.Path; } }
        public string Name { get { return _profile.Name; } }
        public string Value { get { return _profile.Value; } set { _profile.Value = value; } }
        public IProfile Parent { get { return _profile.Parent; } }
        public IProfile this[string childpath] { get { return _profile[childpath]; } }
    }
}
