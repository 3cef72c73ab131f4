/*
 * Base for resolvers that store their value in a profile node. The "Value" child holds the current
 * value, while the "DefaultValue" and "AllowReset" children supply settings unless they are set in
 * code. Both settings are read from the profile on first access and then cached. Loading returns
 * the stored value or else the default. Subclasses supply saving and the change and pending
 * checks.
 */
using ElviRa.Profile;

namespace ElviRa.Web.Filters.Resolvers
{
    public abstract class ProfileValueResolverBase : IFilterResolver, IFilterValueLoader, IFilterValueSaver
    {
        private readonly string _name;
        private readonly IProfile _myProfile;

        private bool? _allowReset = null;
        private string _defaultValue;

        protected IProfile MyProfile { get { return _myProfile; } }
        protected IProfile ValueProfile { get { return MyProfile["Value"]; } }
        public bool AllowReset
        {
            // Read once, then cached. A missing AllowReset node value parses as "true", and text
            // that is not a boolean makes bool.Parse throw a FormatException.
            get { return _allowReset ?? (bool)(_allowReset = bool.Parse(MyProfile["AllowReset"].Value ?? "true")); }
            set { _allowReset = value; }
        }

        protected ProfileValueResolverBase(IProfile myProfile, string name)
        {
            _myProfile = myProfile;
            _name = name;
        }

        public string DefaultValue
        {
            get
            {
                // Null counts as not loaded yet, so a default that resolves to null is looked up
                // again on every access.
                if (_defaultValue == null)
                {
                    var value = MyProfile["DefaultValue"].Value;

                    if (value != null)
                    {
                        _defaultValue = Helper.Convert(value);
                    }
                    else
                    {
                        _defaultValue = DefaultDefaultValue;
                    }
                }

                return _defaultValue;
            }
            set { _defaultValue = value; }
        }

        /// <summary>
        /// Null here; ProfileValue overrides it with "-".
        /// </summary>
        protected virtual string DefaultDefaultValue { get { return null; } }
        
        public string Name
        {
            get { return _name; }
        }

        public bool IsRemovable
        {
            get { return true; }
        }

        public virtual string LoadValue()
        {
            return LoadCurrentValue();
        }

        public virtual string LoadDefaultValue()
        {
            return DefaultValue;
        }

        public virtual void ResetValue()
        {
            // Clearing Value makes LoadCurrentValue return the default. When reset is not allowed,
            // the stored value stays.
            if (AllowReset)
            {
                ValueProfile.Value = null;
            }
        }

        public string LoadCurrentValue()
        {
            return ValueProfile.Value ?? DefaultValue;
        }

        public abstract bool HasPending();
        public abstract void SaveValue(string value);
        public abstract bool HasChanged();
    }
}
