/*
 * Composite stage base that keeps an ordered list of child stages and feeds their events into its
 * own. Child progress messages are raised again with this stage as sender, and child error events
 * are passed on unchanged. Subclasses supply DoWork and UndoWork to drive the children.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RealPresenceDesktop.Utilities;

namespace RealPresenceDesktop.Model.PipelineAction
{
    public abstract class BaseMultiPipelineStage : BasePipelineStageWithNotification
    {
        /// <summary>
        /// Children in the order they were added; subclasses index into this list, so the order is
        /// the run order and, reversed, the undo order.
        /// </summary>
        protected List<IPipelineStage> _subStages;


        public BaseMultiPipelineStage(string description) :
            base(description)
        {
            _subStages = new List<IPipelineStage>();
        }


        /// <summary>
        /// Adding the same stage twice stores it twice and subscribes twice, so it runs twice and
        /// each of its messages arrives twice.
        /// </summary>
        public virtual void AddSubStage(IPipelineStage stage)
        {
            _subStages.Add(stage);

            stage.ActionNotification += new EventHandler<PipelineActionNotificationEventArgs>(OnSubStageNotification);
            stage.ErrorNotification += new EventHandler<PipelineActionNotificationEventArgs>(OnSubStageErrorNotification);
        }


        public override bool DoWork()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public override void UndoWork()
        {
            throw new Exception("The method or operation is not implemented.");
        }


        void OnSubStageNotification(object sender, PipelineActionNotificationEventArgs args)
        {
            SendNotification(args.Message);
        }


        void OnSubStageErrorNotification(object sender, PipelineActionNotificationEventArgs args)
        {
            RelayErrorNotification(sender, args);
        }

        /// <summary>
        /// Does nothing, so only the errors relayed from sub stages are sent
        /// </summary>
        /// <param name="msg"></param>
        protected override void SendErrorNotification(string msg)  
        {
            
        }
    }
}
