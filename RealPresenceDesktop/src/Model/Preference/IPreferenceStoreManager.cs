using System;
using RealPresenceDesktop.ServiceEngine;

namespace RealPresenceDesktop.Model.Preference
{
    /// <summary>
    /// This interface is intended for preference settings 
    /// <para>When using this interface to change some preference items' value,it will fire the event "PreferenceStoreChanged"</para> 
    /// </summary>
    public interface IPreferenceStoreManager
    {
        /// <summary>
        /// Raised whenever an item is added or removed through this interface.
        /// </summary>
        event EventHandler<PreferenceStoreChangeEventArgs> PreferenceStoreChanged;

        ///<summary>Add a preference item</summary>
        void AddPreferenceItem(PreferenceItem item);

        ///<summary>Remove a preference item</summary>
        void RemovePreferenceItem(PreferenceKey key);
    }
}
