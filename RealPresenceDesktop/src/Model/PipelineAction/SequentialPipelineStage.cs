/*
 * Composite stage that runs child stages one after another and stops at the first whose Do returns
 * false. It then undoes the children before that one, in reverse order.
 */
using System;
using System.Linq;
using RealPresenceDesktop.Utilities;

namespace RealPresenceDesktop.Model.PipelineAction
{
    public class SequentialPipelineStage: BaseMultiPipelineStage
    {
        public SequentialPipelineStage(string description):base(description)
        {

        }

        public override bool DoWork()
        {
            int subStageCount = _subStages.Count;
            bool result = true;
            int lastDone = 0;
            for (int i = 0; i < subStageCount; i++)
            {
                IPipelineStage subStage = _subStages[i];
                if (!subStage.Do())
                {
                    // The failing child itself is not undone. With 4 children and child 2 failing,
                    // children 1 and 0 are undone; a failure at index 0 gives -1, and nothing is
                    // undone.
                    lastDone = i - 1;
                    result = false;
                    break;
                }
            }

            if (!result)
            {
                UndoWork(lastDone);
            }

            return result;
        }

        public override void UndoWork()
        {
            int subStageCount = _subStages.Count;
            this.UndoWork(subStageCount - 1);
        }

        private void UndoWork(int startIndex)
        {
            // Clamps the start to the last index. UndoWork() passes Count - 1, which is -1 with no
            // children, so nothing is undone.
            if (startIndex >= _subStages.Count)
            {
                startIndex = _subStages.Count - 1;
            }

            for (int i = startIndex; i >= 0; i--)
            {
                IPipelineStage subStage = _subStages[i];
                subStage.Undo();
            }


        }
    }
}
