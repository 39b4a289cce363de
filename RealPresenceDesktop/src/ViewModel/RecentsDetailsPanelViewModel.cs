using System.Collections.ObjectModel;

using RealPresenceDesktop.Model.CallHistory;
using RealPresenceDesktop.Model.PlaceCallHelper;
using RealPresenceDesktop.ViewModel.Converter.RecentsDetailsPanel;

namespace RealPresenceDesktop.ViewModel
{
    /// <summary>
    /// View model for the details of one call history group: one row per stored call, newest
    /// first. Setting GroupInfo loads the rows.
    /// </summary>
    public class RecentsDetailsPanelViewModel : ViewModelBase
    {
        private CallHistoryGroupInfo groupInfo;
        private ObservableCollection<RecentCallDetails> records = new ObservableCollection<RecentCallDetails>();

        /// <summary>
        /// A null group leaves the rows empty.
        /// </summary>
        public CallHistoryGroupInfo GroupInfo
        {
            get { return groupInfo; }
            set
            {
                groupInfo = value;
                records.Clear();
                if (groupInfo != null)
                {
                    foreach (CallHistoryDetailInfo info in CallHistoryManager.Instance.GetDetailInfoOfGroup(groupInfo))
                    {
                        records.Add(new RecentCallDetails(info.CallDirection, info.StartTime, info.Duration,
                            new AddressInfos(info.H323E164, info.H323Alias, info.H323URL, info.SIPURI, info.IPAddress)));
                    }
                }
                OnPropertyChanged("GroupInfo");
            }
        }

        public ObservableCollection<RecentCallDetails> Records
        {
            get { return records; }
        }
    }
}
