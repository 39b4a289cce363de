/*
 * Looks up one preference by key, as a whole item or only its string value.
 */
using System;
using RealPresenceDesktop.ServiceEngine;

namespace RealPresenceDesktop.Model.Preference {
    public interface ISettingRetriever {
        PreferenceItem GetPreferenceItem(PreferenceKey key);
        String GetPreferenceValue(PreferenceKey key);
    }
}
