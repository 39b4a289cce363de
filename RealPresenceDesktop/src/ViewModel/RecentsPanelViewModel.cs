using System;
using System.Collections.ObjectModel;
using System.Linq;

using RealPresenceDesktop.Model.CallHistory;
using RealPresenceDesktop.Model.PlaceCallHelper;
using RealPresenceDesktop.ViewModel.Converter.RecentsPanel;

namespace RealPresenceDesktop.ViewModel
{
    /// <summary>
    /// View model for the recent-calls list: one row per call history group, newest first, with
    /// the addresses of the group's latest call for redialing. The rows are reordered whenever the
    /// call history changes, keeping each group's row.
    /// </summary>
    public class RecentsPanelViewModel : ViewModelBase
    {
        private ObservableCollection<RecentCall> records = new ObservableCollection<RecentCall>();

        public RecentsPanelViewModel()
        {
            SortRecords(CallHistoryManager.Instance.GetGroupInfo());
            CallHistoryManager.Instance.CallHistoryChanged += OnCallHistoryChanged;
        }

        private void OnCallHistoryChanged(object sender, EventArgs e)
        {
            SortRecords(CallHistoryManager.Instance.GetGroupInfo());
        }

        public ObservableCollection<RecentCall> Records
        {
            get { return records; }
        }

        /// <summary>
        /// Puts Records in the order of groupInfos, so Records[i] is the row of groupInfos[i]. A
        /// group's row (same name, call type and direction) is kept and moved, so a view still
        /// finds the rows it shows; new groups get new rows and rows of vanished groups go.
        /// </summary>
        public void SortRecords(CallHistoryGroupInfo[] groupInfos)
        {
            for (int i = 0; i < groupInfos.Length; i++)
            {
                CallHistoryGroupInfo groupInfo = groupInfos[i];
                CallHistoryDetailInfo[] details = CallHistoryManager.Instance.GetDetailInfoOfGroup(groupInfo);
                AddressInfos addresses = null;
                // Details come newest first; the latest call gives the addresses.
                if (details != null && details.Length > 0)
                {
                    CallHistoryDetailInfo latest = details[0];
                    addresses = new AddressInfos(latest.H323E164, latest.H323Alias, latest.H323URL, latest.SIPURI, latest.IPAddress);
                }
                RecentCall row = records.FirstOrDefault(r => r.Name == groupInfo.DisplayName && r.Type == groupInfo.CallType && r.Direction == groupInfo.Direction);
                if (row == null)
                {
                    records.Insert(i, new RecentCall(groupInfo.Direction, groupInfo.DisplayName, string.Empty,
                        CallHistoryManager.Instance.NumberOfDetailInfoInGroup(groupInfo), groupInfo.LastCallTime, groupInfo.CallType, addresses));
                }
                else
                {
                    row.Num = CallHistoryManager.Instance.NumberOfDetailInfoInGroup(groupInfo);
                    row.Time = groupInfo.LastCallTime;
                    row.Addresses = addresses;
                    records.Move(records.IndexOf(row), i);
                }
            }
            while (records.Count > groupInfos.Length)
            {
                records.RemoveAt(records.Count - 1);
            }
        }
    }
}
