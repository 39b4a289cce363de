/*
 * Declares an internal stage type (no access modifier, so it is visible only inside its assembly)
 * that implements IPipelineStage, holds another stage in _innerStage and declares both
 * notification events the interface requires.
 */
using System;
using RealPresenceDesktop.Utilities;

namespace RealPresenceDesktop.Model.PipelineAction
{
    class PipelineStageWithRetry : IPipelineStage
    {
        IPipelineStage _innerStage;

        public bool Do()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public void Undo()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public event EventHandler<PipelineActionNotificationEventArgs> ActionNotification;
        public event EventHandler<PipelineActionNotificationEventArgs> ErrorNotification;
    }
}
