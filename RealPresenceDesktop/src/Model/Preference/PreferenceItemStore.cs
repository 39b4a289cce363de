/*
 * Keeps preference items in memory, at most one per PreferenceKey. Lookups go through
 * ISettingRetriever, and adds and removes go through IPreferenceStoreManager. Each add or remove
 * that changes the dictionary raises PreferenceStoreChanged with a one-item list. An add puts its
 * item in the first list and passes false as the last argument. A remove puts its item in the
 * second list and passes true.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Documents;

namespace RealPresenceDesktop.Model.Preference
{
    /// <summary>
    /// This file defines the interface that will be exported by the PreferenceValueStore module
    /// Other modules can subscribe to the PreferenceStoreChanged event, so as to get notifications of the changing of item store
    /// Interface IPreferenceStoreManager exposes methods for adding or removing items
    /// </summary>
    public class PreferenceItemStore : ISettingRetriever, IPreferenceStoreManager 
    {
        #region ISettingRetriever Members

        /// <summary>
        /// A missing key gives null, because TryGetValue leaves item at its null default.
        /// </summary>
        public PreferenceItem GetPreferenceItem(PreferenceKey key)
        {
            PreferenceItem item = null;
            _items.TryGetValue(key, out item);
            return item;
        }

        /// <summary>
        /// Returns null both for an unknown key and for a stored item whose Value is null, so
        /// callers cannot tell the two apart.
        /// </summary>
        public string GetPreferenceValue(PreferenceKey key)
        {
            string val = null;
            PreferenceItem item = GetPreferenceItem(key);
            if (item != null)
                val = item.Value;

            return val;
        }

        #endregion

        #region IPreferenceStoreManager Members

        /// <summary>
        /// A duplicate key is ignored silently: the item stored first stays and no event fires. The
        /// item must be non-null, since its Key is read.
        /// </summary>
        public void AddPreferenceItem(PreferenceItem item)
        {
            if (_items.ContainsKey(item.Key))
            {
                return;
            }
            _items.Add(item.Key, item);
            // The event fires only after the dictionary holds the item, so handlers that call
            // GetPreferenceItem already find it.
            if (PreferenceStoreChanged !=null)
            {
                List<PreferenceItem> newItems = new List<PreferenceItem>();
                newItems.Add(item);
                PreferenceStoreChanged(this, new PreferenceStoreChangeEventArgs(newItems, null, false));
            }
        }

        public void RemovePreferenceItem(PreferenceKey key)
        {
            // An unknown key is a no-op with no event.
            PreferenceItem itemToRemove = GetPreferenceItem(key);
            if (itemToRemove != null)
            {
                _items.Remove(key);
                if (PreferenceStoreChanged != null)
                {
                    List<PreferenceItem> removedItems = new List<PreferenceItem>();
                    removedItems.Add(itemToRemove);
                    PreferenceStoreChanged(this, new PreferenceStoreChangeEventArgs(null, removedItems, true));
                }
            }
        }

        public event EventHandler<PreferenceStoreChangeEventArgs> PreferenceStoreChanged;

        #endregion

        #region Private data members
        private Dictionary<PreferenceKey, PreferenceItem> _items = new Dictionary<PreferenceKey, PreferenceItem>();

        #endregion

        #region test code
        /// <summary>
        /// Returns how many distinct keys are currently stored.
        /// </summary>
        public int GetItemCount()
        {
            return _items.Count;
        }
        #endregion

    }
}
