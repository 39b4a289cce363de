/*
 * Base for pipeline stages that wraps a subclass's DoWork and UndoWork with progress and error
 * events plus logging. Do announces the stage description, runs DoWork, turns any exception into a
 * false result, raises an error event on failure and logs the elapsed time. Undo brackets UndoWork
 * with two progress messages. Subclasses raise events only through the protected helpers, because
 * C# lets only the declaring class invoke an event.
 */
using System;
using System.Text;
using RealPresenceDesktop.Utilities;

namespace RealPresenceDesktop.Model.PipelineAction
{
    public abstract class BasePipelineStageWithNotification : IPipelineStage
    {
        #region IPipelineStage Members

        public abstract bool DoWork();
        public abstract void UndoWork();

        public event EventHandler<PipelineActionNotificationEventArgs> ActionNotification;
        public event EventHandler<PipelineActionNotificationEventArgs> ErrorNotification;

        #endregion

        string _stageDescription;
        public BasePipelineStageWithNotification(string description)
        {
            _stageDescription = description;
        }

        /// <summary>
        /// Returns DoWork's result, or false when DoWork throws; the exception is logged and not
        /// rethrown.
        /// </summary>
        public bool Do()
        {
            // Environment.TickCount is an int that wraps, and C# int arithmetic is unchecked by
            // default, so the subtraction at the end still gives the right span across a wrap.
            int lastTickCount = Environment.TickCount;
            SendNotification(_stageDescription);

            bool result = false;
            try
            {
                result = DoWork();
            }
            catch (Exception e)
            {
                result = false;
                LogManager.Error(_stageDescription + "throw exception!");
                LogManager.Error(e.Message);
                // For a wrapped exception only the inner stack trace is logged and written to the
                // console; otherwise the outer trace is used.
                if (e.InnerException != null)
                {
                    LogManager.Error(e.InnerException.StackTrace);
                    Console.Write(e.InnerException.StackTrace);
                }
                else
                {
                    LogManager.Error(e.StackTrace);
                    Console.Write(e.StackTrace);
                }
            }

            // Reached both when DoWork returned false and when it threw; a subclass may override
            // SendErrorNotification to suppress this event, but the log line is always written.
            if (!result)
            {
                SendErrorNotification(_stageDescription + " " + StringUtils.GetString("CALLENIA_NOTIFICATIONFAILEDERROR"));
                LogManager.Error(_stageDescription + " " + StringUtils.GetString("CALLENIA_NOTIFICATIONFAILEDERROR"));
            }

            int duration = Environment.TickCount - lastTickCount;
            LogManager.Debug("{0} finished in {1}ms", _stageDescription, duration);
            return result;
        }

        /// <summary>
        /// No exception handling here: if UndoWork throws, the closing message is not sent and the
        /// exception reaches the caller.
        /// </summary>
        public void Undo()
        {
            SendNotification( StringUtils.GetString("CALLENIA_NOTIFICATIONUNDOERROR") + " " + _stageDescription);
            UndoWork();
            SendNotification(StringUtils.GetString("CALLENIA_NOTIFICATIONUNDOERROR") + " " + _stageDescription + " " + StringUtils.GetString("CALLENIA_NOTIFICATIONFINISHERROR"));
        }

        protected void SendNotification(string msg)
        {
            if (ActionNotification != null)
            {
                ActionNotification(this, new PipelineActionNotificationEventArgs(msg));
            }
        }


        /// <summary>
        /// Raises another stage's error event again, keeping its original sender and args object,
        /// so listeners can tell which child failed.
        /// </summary>
        protected void RelayErrorNotification(object sender, PipelineActionNotificationEventArgs args)
        {
            if (ErrorNotification != null)
            {
                ErrorNotification(sender, args);
            }
        }


        protected virtual void SendErrorNotification(string msg)
        {
            if (ErrorNotification != null)
            {
                ErrorNotification(this, new PipelineActionNotificationEventArgs(msg));
            }
        }

    }
}
