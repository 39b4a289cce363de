using System;
using RealPresenceDesktop.ServiceEngine;
using RealPresenceDesktop.XMLAPI.schema;

namespace RealPresenceDesktop.Model.MediaControl
{
    /// <summary>
    /// Holds the current display inputs and signals when the engine reports a change.
    /// </summary>
    public interface IAvailabeMonitorInputs
    {
        event EventHandler MonitorInputsChanged;

        /// <summary>
        /// Initialize the information of all monitors.
        /// (monitor1 to monitor4, not include content monitor).
        /// </summary>
        bool Initialize();

        /// <summary>
        /// Stays null until Initialize has run.
        /// </summary>
        Monitor[] MonitorInputs
        {
            get;
        }
    }
}
