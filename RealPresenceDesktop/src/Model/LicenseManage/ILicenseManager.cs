using RealPresenceDesktop.ServiceEngine;
using System;
using RealPresenceDesktop.XMLAPI.schema;

namespace RealPresenceDesktop.Model.LicenseManage
{
    /// <summary>
    /// Values are tied to LicenseStatus_status so the engine's status can be cast straight to this
    /// type.
    /// </summary>
    public enum ActiveStatus
    {
        LICENSE_NONE = (int)LicenseStatus_status.LICENSE_NONE,
        LICENSE_INTRIAL = (int)LicenseStatus_status.LICENSE_INTRIAL,
        LICENSE_ACTIVATED = (int)LicenseStatus_status.LICENSE_ACTIVATED
    };

    /// <summary>
    /// Result of an activation. Failure and Success are the engine's DoActivate "valid" values
    /// (0 also when no reply came); ErrorFormat is a licence file this program can not read.
    /// </summary>
    public enum ActiveSoftwareResult
    {
        Failure = 0,
        Success = 1,
        ErrorFormat = 2
    }

    /// <summary>
    /// Activates the software from a key pair or licence file and reports its status.
    /// </summary>
    public interface ILicenseManager
    {
        /// <summary>
        /// Start the license management module.
        /// </summary>
        /// <returns>Return the license status of this device.</returns>
        LicenseStatus StartLicenseModule();

        /// <summary>
        /// Activate this device with license file.
        /// </summary>
        /// <param name="license">license number.</param>
        /// <param name="keycode">key code.</param>
        /// <returns>Return the result of activation.</returns>
        ActiveSoftwareResult DoActive(string license, string keycode);

        /// <summary>
        /// create event TrialMessageEvent args.
        /// </summary>
        event EventHandler<TrialNotificationEventArgs> TrialNotificationEvent;

        /// <summary>
        /// _activeStatus changed event;
        /// </summary>
        event EventHandler ActiveStatusChanged;
    
        /// <summary>
        /// Import the license file by .li or .txt file.
        /// </summary>
        /// <param name="filePathName">path of the license file.</param>
        /// <returns>Return the result of activation.</returns>
        ActiveSoftwareResult ImportLicenseFile(string filePathName);

        /// <summary>
        /// The active status of CALLENIA.
        /// </summary>
        ActiveStatus Status
        {
            get;
            // Setting the status raises ActiveStatusChanged only when the value actually changes.
            set;
        }
    }
}
