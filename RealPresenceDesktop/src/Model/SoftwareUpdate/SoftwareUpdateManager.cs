/*
 * Passes software-update check results from the provisioning engine on to the UI. CheckUpdate only
 * sends the request. A response comes back through the dispatcher's SoftwareUpdateResponsReceived
 * event and is turned into SoftwareUpdateNotifyUIEventArgs for SoftwareUpdateNotify subscribers.
 */
using RealPresenceDesktop.Utilities;
using RealPresenceDesktop.ServiceEngine.CMAIntergrationEngine;
using System;
namespace RealPresenceDesktop.Model.SoftwareUpdate
{
    public class SoftwareUpdateManager
    {
        private ICMAProvisionEngine iCMAProvisionEngine;

        private ICMAProvisionEventDispatcher iCMAProvisionEventDispatcher;

        public event EventHandler<SoftwareUpdateNotifyUIEventArgs> SoftwareUpdateNotify;

        /// <summary>
        /// Subscribes at construction and never unsubscribes, so the dispatcher keeps a reference
        /// to this manager.
        /// </summary>
        public SoftwareUpdateManager(ICMAProvisionEngine iCMAProvisionEngine ,ICMAProvisionEventDispatcher iCMAProvisionEventDispatcher) 
        {
            this.iCMAProvisionEngine = iCMAProvisionEngine;
            this.iCMAProvisionEventDispatcher = iCMAProvisionEventDispatcher;
            this.iCMAProvisionEventDispatcher.SoftwareUpdateResponsReceived += new EventHandler<SoftwareUpdateResponseEventArgs>(iCMAProvisionEventDispatcher_SoftwareUpdateResponsReceived);
        }

        void iCMAProvisionEventDispatcher_SoftwareUpdateResponsReceived(object sender, SoftwareUpdateResponseEventArgs e)
        {
            if (SoftwareUpdateNotify != null) 
            {
                // IsRequired is true only when appUpdate lowercases to "required": "Required"
                // gives true, "optional" gives false. A null appUpdate throws
                // NullReferenceException.
                SoftwareUpdateNotify(this, new SoftwareUpdateNotifyUIEventArgs(e.SoftwareResponse.appUpdate.ToLower() == "required", e.SoftwareResponse.uri, e.SoftwareResponse.newVersion ));
            }
        }

        /// <summary>
        /// Returns nothing. Any answer arrives later through SoftwareUpdateResponsReceived.
        /// </summary>
        internal void CheckUpdate() 
        {
            iCMAProvisionEngine.SendSoftwareUpdateCheck();
        }
    }

    /// <summary>
    /// Values are set once in the constructor and cannot be changed by subscribers.
    /// </summary>
    public class SoftwareUpdateNotifyUIEventArgs : EventArgs 
    {
        public SoftwareUpdateNotifyUIEventArgs(bool required, string path, string newVersion) 
        {
            this.IsRequired = required;
            this.Path = path;
            this.NewVersion = newVersion;
        }

        public bool IsRequired { get; private set; }

        public string Path { get; private set; }

        public string NewVersion { get; private set; }
    }
}
