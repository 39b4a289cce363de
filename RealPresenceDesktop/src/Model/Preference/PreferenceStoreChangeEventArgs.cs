/*
 * Event payload describing a change to a preference store: the items added, the items removed
 * (passed as oldItems), and whether to save, which is true unless the caller passes false. The
 * lists are kept as given, not copied.
 */
using System;
using System.Collections.Generic;

namespace RealPresenceDesktop.Model.Preference
{
    public class PreferenceStoreChangeEventArgs : EventArgs
    {
        List<PreferenceItem> _newItems;
        List<PreferenceItem> _removedItems;
        bool _bNeedSave = true;

        public PreferenceStoreChangeEventArgs(List<PreferenceItem> newItems, List<PreferenceItem> oldItems, bool needSave = true)
        {
            _bNeedSave = needSave;
            _newItems = newItems;
            _removedItems = oldItems;
        }

        public bool NeedSave
        {
            get
            {
                return _bNeedSave;
            }
        }

        public List<PreferenceItem> NewItems
        {
            get { return _newItems; }
        }

        public List<PreferenceItem> RemovedItems
        {
            get { return _removedItems; }
        }
    }
}
