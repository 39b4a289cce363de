/*
 * Merges the cmaProvision and userPreference retrievers into its own PreferenceItemStore, exposed
 * through PreferenceInfluxRetriever. Init must run first: it creates one item for every
 * PreferenceKey, then subscribes to source item changes, CMA connection status and license status.
 * One source is primary at a time; its values win, and the other fills keys the primary lacks.
 * Source item changes update single items, while status changes and ENABLE_CMA changes recopy
 * primary values and publish through the mediator.
 */
using System;
using RealPresenceDesktop.Model.ServerConnectionManage;
using RealPresenceDesktop.Model.LicenseManage;
using RealPresenceDesktop.Utilities;

namespace RealPresenceDesktop.Model.Preference
{
    public class PreferenceInflux
    {
        ISettingRetriever _cmaProvisionData;
        ISettingRetriever _userPreference;

        IServerConnectionStatusIndicator _cmaConnectionStatusIndicator;
        RealPresenceDesktop.Model.LicenseManage.ILicenseManager _licenseManager;

        PreferenceItemStore _itemStore = new PreferenceItemStore();

        public PreferenceInflux(ISettingRetriever cmaProvision, ISettingRetriever userPreference, IServerConnectionStatusIndicator connectionStatus, ILicenseManager licenseManager)
        {
            _cmaProvisionData = cmaProvision;
            _userPreference = userPreference;
            _cmaConnectionStatusIndicator = connectionStatus;
            _licenseManager = licenseManager;
        }

        public ISettingRetriever PreferenceInfluxRetriever
        {
            get { return _itemStore; }
        }

        /// <summary>
        /// Items are created before any subscription, because every handler looks items up in the
        /// store and changes them. Init always returns true.
        /// </summary>
        public bool Init()
        {
            this.CreateInfluxPreferenceItems();
            this.ObserveAllSourceItems();

            this._cmaConnectionStatusIndicator.ConnectionStatusChanged += this.OnCmaServerConnectionStatusChanged;
            this._licenseManager.ActiveStatusChanged += this.OnLicenseStatusChanged;
            return true;
        }

        void CreateInfluxPreferenceItems()
        {
            // Sources are chosen once at creation; later switches of the primary are handled by
            // the refresh, not by rebuilding items.
            ISettingRetriever primarySource =_userPreference;
            ISettingRetriever secondarySource= _cmaProvisionData;
            if (_cmaProvisionData == GetPrimarySettingSource())
            {
                primarySource = _cmaProvisionData;
                secondarySource = _userPreference;
            }

            // Each key takes the primary's value if the primary has an item for it, else the
            // secondary's, else "".
            foreach (PreferenceKey key in Enum.GetValues(typeof(PreferenceKey)))
            {
                PreferenceItem item =  null;
                
                if (primarySource.GetPreferenceItem(key) != null)
                {
                    item = new PreferenceItem(key, primarySource.GetPreferenceValue(key));
                }
                else if (secondarySource.GetPreferenceItem(key) != null)
                {
                    item = new PreferenceItem(key, secondarySource.GetPreferenceValue(key));
                }
                else
                {
                    item = new PreferenceItem(key, "");
                }

                if (item != null)
                {
                    _itemStore.AddPreferenceItem(item);
                }
            }
        }

        void ObserveAllSourceItems()
        {
            // Only items present at this point are observed; an item a source adds later does not
            // update the merged view.
            foreach (PreferenceKey key in Enum.GetValues(typeof(PreferenceKey)))
            {
                PreferenceItem item = this._userPreference.GetPreferenceItem(key);
                if (item != null)
                {
                    item.PreferenceItemChanged += this.OnUserPreferenceItemChanged;
                }

                item = this._cmaProvisionData.GetPreferenceItem(key);
                if (item != null)
                {
                    item.PreferenceItemChanged += this.OnCmaProvisionItemChanged;
                }
            }
        }

        void OnCmaServerConnectionStatusChanged(object sender, EventArgs args)
        {
            LogManager.Debug("PreferenceInflux::OnCmaServerConnectionStatusChanged to {0}", _cmaConnectionStatusIndicator.Status.ToString());

            // A Connecting status is skipped; any other status triggers a refresh.
            if (_cmaConnectionStatusIndicator.Status == ServerConnectionStatus.Connecting)
            {
                return;
            }

            this.RefreshInfluxByCmaConfigAndStatus();
        }


        void OnLicenseStatusChanged(object sender, EventArgs args)
        {
            LogManager.Debug("PreferenceInflux::OnLicenseStatusChanged to {0}", _licenseManager.Status.ToString());

            this.RefreshInfluxByCmaConfigAndStatus();
        }

        /// <summary>
        /// Copies the current primary's value into every key the primary holds, then publishes
        /// through PreferenceNotificationMediatorManager. Keys the primary lacks keep their current
        /// merged value, and each item notifies only on an actual change.
        /// </summary>
        void RefreshInfluxByCmaConfigAndStatus()
        {
            ISettingRetriever primarySource = GetPrimarySettingSource();
            foreach (PreferenceKey key in Enum.GetValues(typeof(PreferenceKey)))
            {
                if (primarySource.GetPreferenceItem(key) != null)
                {
                    PreferenceItem item = _itemStore.GetPreferenceItem(key);
                    item.ChangeValueAndNotify(primarySource.GetPreferenceValue(key));
                }
            }
            PreferenceNotificationMediatorManager.Instance.NotifyChanges();
        }

        void OnUserPreferenceItemChanged(object sender, EventArgs args)
        {
            PreferenceItem item = sender as PreferenceItem;
            this.UpdateInfluxItemByPreferenceItemChanage(item, _userPreference);
            // ENABLE_CMA can change which source is primary, so the single-item update is followed
            // by a full refresh.
            if (item.Key == PreferenceKey.ENABLE_CMA)
            {
                RefreshInfluxByCmaConfigAndStatus();
            }
        }

        void OnCmaProvisionItemChanged(object sender, EventArgs args)
        {
            PreferenceItem item = sender as PreferenceItem;
            this.UpdateInfluxItemByPreferenceItemChanage(item, _cmaProvisionData);
        }

        ISettingRetriever GetPrimarySettingSource()
        {
            // Picks cmaProvision when the user's ENABLE_CMA parses as true, or when the license is
            // neither LICENSE_ACTIVATED nor LICENSE_INTRIAL; otherwise it picks userPreference.
            // For example, ENABLE_CMA "False" with LICENSE_INTRIAL picks userPreference.
            if (bool.Parse(_userPreference.GetPreferenceValue(PreferenceKey.ENABLE_CMA)) || !bool.Parse(_userPreference.GetPreferenceValue(PreferenceKey.ENABLE_CMA)) && (this._licenseManager.Status != ActiveStatus.LICENSE_ACTIVATED && this._licenseManager.Status != ActiveStatus.LICENSE_INTRIAL))
            {
                return _cmaProvisionData;
            }
            else
            {
                return _userPreference;
            }
        }

        /// <summary>
        /// A change from the primary always reaches the merged item. A change from the other source
        /// reaches it only if the primary has no item for that key; for example, a user change to a
        /// key CMA provides leaves the merged value alone while CMA is primary.
        /// </summary>
        void UpdateInfluxItemByPreferenceItemChanage(PreferenceItem item, ISettingRetriever sourceRetriever)
        {
            ISettingRetriever primarySource = GetPrimarySettingSource();

            if (sourceRetriever == primarySource)
            {
                this._itemStore.GetPreferenceItem(item.Key).ChangeValueAndNotify(item.Value);
            }
            else
            {
                if (primarySource.GetPreferenceItem(item.Key) == null)
                {
                    this._itemStore.GetPreferenceItem(item.Key).ChangeValueAndNotify(item.Value);
                }
            }
        }
    }
}
