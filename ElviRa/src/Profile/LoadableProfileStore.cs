/*
 * Base for profile stores that can be filled by a ProfileLoader and that report changes to
 * subscribers through the ValueChanged event.
 */
using System;

namespace ElviRa.Profile
{
    public abstract class LoadableProfileStore
    {
        public class ValueChangedEventArgs : EventArgs
        {
            public readonly ProfilePath Path;
            public readonly string Value;

            public ValueChangedEventArgs(ProfilePath path, string value)
            {
                Path = path;
                Value = value;
            }
        }

        public event EventHandler<ValueChangedEventArgs> ValueChanged;

        public abstract void Load(ProfileLoader loader);

        protected virtual void OnValueChanged(ProfilePath path, string value)
        {
            // Copying the delegate first means that an unsubscribe after the null check cannot
            // leave a null handler to invoke.
            EventHandler<ValueChangedEventArgs> handler = ValueChanged;
            if (handler != null)
            {
                handler(this, new ValueChangedEventArgs(path, value));
            }
        }
    }
}
