using System;

namespace RealPresenceDesktop.Model.PipelineAction
{
    /// <summary>
    /// This is for Inplementation of steps unit
    /// </summary>
    public interface IPipelineStage
    {
        /// <summary>
        /// Raised to report the progress of a stage, while ErrorNotification reports its failures.
        /// </summary>
        event EventHandler<PipelineActionNotificationEventArgs> ActionNotification;

        event EventHandler<PipelineActionNotificationEventArgs> ErrorNotification;

        /// <summary>
        /// The entrance of a step's operation
        /// </summary>
        /// <returns>True, indicate this step complete successfully, marked as stepsuccess</returns>
        bool Do();

        /// <summary>
        /// The entrance of this step to return it's former status
        /// </summary>
        void Undo();
    }
}
