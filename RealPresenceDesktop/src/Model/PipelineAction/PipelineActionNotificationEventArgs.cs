/*
 * Carries the single message string of a stage progress or error event; relayed error events hand
 * the same instance to every listener.
 */
using System;

namespace RealPresenceDesktop.Model.PipelineAction
{
    public class PipelineActionNotificationEventArgs : EventArgs
    {
        string _msg;
        public PipelineActionNotificationEventArgs(string msg)
        {
            Message = msg;
        }


        public string Message
        {
            get { return _msg; }
            set { _msg = value; }
        }
    }
}
