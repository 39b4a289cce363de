/*
 * Carries the object passed to PreferenceItem.ChangeValueAndNotify as modificator, which may be
 * null; the private setter means it cannot be reassigned after construction.
 */
using System;
using RealPresenceDesktop.Model.Preference;

namespace RealPresenceDesktop.Model.Preference
{
    public class PreferenceValueChangedEventArgs:EventArgs
    {
        object _modificator;

        public PreferenceValueChangedEventArgs(object modificator)
        {
            this.Modificator = modificator;
        }

        public object Modificator
        {
            get { return _modificator; }
            private set { _modificator = value; }
        }
    }
}
