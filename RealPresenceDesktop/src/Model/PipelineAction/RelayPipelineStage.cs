/*
 * Adapts a pair of delegates into a stage, so one step can sit in a pipeline without a subclass,
 * and inherits the notification and logging of Do and Undo.
 */
using RealPresenceDesktop.Utilities;

namespace RealPresenceDesktop.Model.PipelineAction
{
    public class RelayPipelineStage : BasePipelineStageWithNotification
    {
        public delegate bool DoAction();
        public delegate void UndoAction();

        readonly DoAction _do;
        readonly UndoAction _undo;

        public RelayPipelineStage(string description, DoAction doAction, UndoAction undoAction):
            base(description)
        {

            _do = doAction;
            _undo = undoAction;
        }

        public override bool DoWork()
        {
            return _do();
        }

        public override void UndoWork()
        {
            // The undo delegate may be null, in which case undoing this stage does nothing.
            if (_undo != null)
            {
                _undo();
            }
        }

    }
}
