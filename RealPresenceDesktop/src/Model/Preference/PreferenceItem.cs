/*
 * A keyed setting value that raises PreferenceItemChanged when ChangeValueAndNotify actually
 * changes it. Value has no public setter, so that method is the only way to change it after
 * construction.
 */
using System;

namespace RealPresenceDesktop.Model.Preference
{
    public class PreferenceItem
    {
        public event EventHandler<PreferenceValueChangedEventArgs> PreferenceItemChanged;

        PreferenceKey _key;
        string _value;

        public PreferenceItem(PreferenceKey key, string value)
        {
            _key = key;
            _value = value;
        }

        public PreferenceKey Key
        {
            get { return _key; }
        }

        public string Value
        {
            get { return _value; }
        }

        public void ChangeValueAndNotify(string value, object modificator = null)
        {
            // Strings compare ordinally, so setting the same text again, or null over null, raises
            // nothing; modificator is handed to handlers untouched.
            if (_value != value)
            {
                _value = value;

                if (PreferenceItemChanged != null)
                {
                    PreferenceItemChanged(this, new PreferenceValueChangedEventArgs(modificator));
                }
            }
        }
    }
}
