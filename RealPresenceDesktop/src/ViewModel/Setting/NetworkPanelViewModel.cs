/*
 * Exposes the default call rate as a bindable setting. The constructor reads it from the
 * preference store, SaveAll writes it back through its PreferenceItem, and CancelSetting reloads
 * it.
 */
namespace RealPresenceDesktop.ViewModel.Setting
{
     using RealPresenceDesktop.Model.Preference;
     using RealPresenceDesktop.Utilities;    

     /// <summary>
     /// The NetworkPanelViewModel class handles network interaction with views.
     /// </summary>
     public class NetworkPanelViewModel : SettingPanelBaseViewModel
     {
         ISettingRetriever _preferenceManager = null;

         //model
         private string _selectedCallRate = string.Empty;

         public NetworkPanelViewModel(ISettingRetriever preferenceManager)      
         {
             LogManager.Debug("NetworkPanelViewModel::start!");
             _preferenceManager = preferenceManager;
             // Assigned to the field rather than the property, so construction raises no
             // property-change notification and does not call NotifySettingChanged.
             _selectedCallRate = _preferenceManager.GetPreferenceValue(PreferenceKey.DEFAULT_CALL_RATE);
         }

        public override void SaveAll()
         {
             LogManager.Debug("NetworkPanelViewModel::SaveAll enter!");

             SaveChanges(PreferenceKey.DEFAULT_CALL_RATE, _selectedCallRate);

             LogManager.Debug("NetworkPanelViewModel::SaveAll exit!");
         }

         private void SaveChanges(PreferenceKey key, string value)
         {
             PreferenceItem item = _preferenceManager.GetPreferenceItem(key);
             item.ChangeValueAndNotify(value, null);
         }

         public override void CancelSetting()
         {
             getPreferenceValueFromDB();
         }

         private void getPreferenceValueFromDB()
         {
             // Goes through the setter, so reverting to a different stored rate notifies the view
             // and calls NotifySettingChanged, while an identical rate does neither.
             SelectedCallRate = _preferenceManager.GetPreferenceValue(PreferenceKey.DEFAULT_CALL_RATE);
         }

         public string SelectedCallRate
         {
             get
             {
                 return _selectedCallRate;
             }

             set
             {
                 if (value == _selectedCallRate)
                     return;

                 _selectedCallRate = value;
                 NotifySettingChanged();
                 OnPropertyChanged("SelectedCallRate");
             }
         }
     }

}
