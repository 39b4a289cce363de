/*
 * Loads settings from the database accessor into a PreferenceItemStore and exposes that store as
 * both retriever and manager. It also writes values back to the database. The constructor
 * subscribes to store changes before Init runs, so every item added later gets a save handler.
 * This covers items added by Init and those added through PreferenceStoreManager. New items are
 * written at once only when the change args ask for saving, and each later value change is written
 * under the key's enum name.
 */
using System;
using System.Collections.Generic;
using RealPresenceDesktop.ServiceEngine;
using RealPresenceDesktop.Utilities;

namespace RealPresenceDesktop.Model.Preference
{
    /// <summary>
    /// Class in this file manages all user's settings.
    /// It keeps loading settings from database, caching it in memory,
    /// and save back those changed in runtime.
    /// It also responds to those changed changes caused by user's operation in GUI, via EventHandler.
    /// </summary>

    class UserPreferenceManager
    {
        private IDbAccessorForPreference _dbAccessor;
        private PreferenceItemStore _itemStore = new PreferenceItemStore();
        /// <summary>
        /// Constructor, copying database service object
        /// </summary>
        public UserPreferenceManager(IDbAccessorForPreference dbAccessor)
        {
            _dbAccessor = dbAccessor;
            // Subscribing here, before Init, means the items Init loads also get
            // PreferenceItemChanged hooked.
            _itemStore.PreferenceStoreChanged += OnPreferenceStoreChanged;
        }

        /// <summary>
        /// A null list loads nothing and still returns true. Unknown keys are logged and skipped.
        /// An ArgumentException returns false, and items added before it stay in the store.
        /// </summary>
        public bool Init()
        {
            // This call is outside the try, so its exceptions reach the caller.
            List<KeyValuePair<string, string>> items = _dbAccessor.GetAllSettings();
            try
            {
                if (items != null)
                {
                    PreferenceKey enumKey;
                    PreferenceItem item;
                    foreach (KeyValuePair<string, string> pair in items)
                    {
                        // Enum.TryParse also accepts a numeric string such as "3", not only member
                        // names.
                        if (Enum.TryParse<PreferenceKey>(pair.Key, out enumKey))
                        {
                            item = new PreferenceItem(enumKey, pair.Value);
                            // If the database repeats a key, the first row wins, because the store
                            // ignores duplicates.
                            _itemStore.AddPreferenceItem(item);
                        }
                        else
                        {
                            LogManager.Error("Unknown preference key: {0} in Database", pair.Key);
                        }
                    }
                }
            }
            catch (ArgumentException e)
            {
                LogManager.Exception(e);
                return false;
            }
            return true;
        }

        public ISettingRetriever PreferenceRetriever
        {
            get
            {
                // Both properties return the same store instance.
                return _itemStore;
            }
        }

        public IPreferenceStoreManager PreferenceStoreManager
        {
            get
            {
                return _itemStore;
            }
        }

        private bool SavePreferenceItem(PreferenceItem setting)
        {
            // Example: PreferenceKey.GK_ADDRESS is saved under "GK_ADDRESS", the same form that
            // Init parses back.
            return _dbAccessor.SaveSetting(new KeyValuePair<string, string>(setting.Key.ToString(), setting.Value));
        }

        private void OnPreferenceItemChanged(object sender, PreferenceValueChangedEventArgs args)
        {
            // Only a PreferenceItem sender is saved. Other senders are ignored.
            PreferenceItem item = sender as PreferenceItem;
            if (item != null)
            {
                SavePreferenceItem(item);
            }
        }

        private void OnPreferenceStoreChanged(object sender, PreferenceStoreChangeEventArgs args)
        {
            // Only NewItems is read, so this handler attaches and saves items but does nothing for
            // removals.
            List<PreferenceItem> items = args.NewItems;
            if (items != null)
            {
                foreach (PreferenceItem item in items)
                {
                    item.PreferenceItemChanged += OnPreferenceItemChanged;
                    // NeedSave decides whether an added item is written at once. Otherwise it is
                    // first saved on its next value change.
                    if(args.NeedSave)
                        SavePreferenceItem(item);
                }
            }
        }


    }
}
