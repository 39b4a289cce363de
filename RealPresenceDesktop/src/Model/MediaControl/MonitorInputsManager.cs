/*
 * Keeps the current list of monitor inputs. Initialize reads the list once from the media engine
 * and then subscribes to the dispatcher; after that, each MonitorInputsChanged report replaces the
 * list and is passed on to this object's listeners. MonitorInputs is null until Initialize runs.
 */
using System;
using RealPresenceDesktop.ServiceEngine;
using RealPresenceDesktop.XMLAPI.schema;
using RealPresenceDesktop.Utilities;

namespace RealPresenceDesktop.Model.MediaControl
{
    class MonitorInputsManager : IAvailabeMonitorInputs
    {
        public event EventHandler MonitorInputsChanged;

        IMediaEngine _mediaEngine;
        IMediaEventDispatcher _mediaEventDispatcher;
        private Monitor[] _monitorInputs;

        public MonitorInputsManager(IMediaEngine mediaEngine, IMediaEventDispatcher mediaEventDispatcher)
        {
            _mediaEngine = mediaEngine;
            _mediaEventDispatcher = mediaEventDispatcher;
        }

        public bool Initialize()
        {
            _monitorInputs = _mediaEngine.GetMonitorInputs();

            ObserveMonitorInputsChange();

            // Returns true on every path that completes.
            return true;
        }

        private void ObserveMonitorInputsChange()
        {
            _mediaEventDispatcher.MonitorInputsChanged += OnMonitorInputsChanged;
        }

        private void OnMonitorInputsChanged(object sender, MonitorInputsChangedEventArgs e)
        {
            _monitorInputs = e.Monitors;

            if (MonitorInputsChanged != null)
            {
                // The dispatcher's sender and args are forwarded unchanged, so listeners see the
                // dispatcher as sender rather than this manager and can read the new monitors from
                // e.
                MonitorInputsChanged(sender, e);
            }
        }

        public Monitor[] MonitorInputs
        {
            get
            {
                return _monitorInputs;
            }
        }
    }
}
