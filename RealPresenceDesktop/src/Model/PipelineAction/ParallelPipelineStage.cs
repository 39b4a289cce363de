/*
 * Composite stage that runs all child stages at once through Parallel.Invoke, which blocks until
 * every child finishes. It succeeds only if every child's Do returned true. On any failure it
 * undoes every child, successful or not, also in parallel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RealPresenceDesktop.Utilities;

namespace RealPresenceDesktop.Model.PipelineAction
{
    public class ParallelPipelineStage : BaseMultiPipelineStage
    {
        public ParallelPipelineStage(string description) :
            base(description)
        {
        }


        public override bool DoWork()
        {
            int subStageCount = _subStages.Count;

            List<PipeActionIFWrapper> wrapperList = new List<PipeActionIFWrapper>();

            List<Action> methodList = new List<Action>();
            bool result = true;

            // Each child's Do is wrapped so its bool can be captured, because Parallel.Invoke
            // takes only Action delegates.
            for (int i = 0; i < subStageCount; i++)
            {
                PipeActionIFWrapper wrapper = new PipeActionIFWrapper(_subStages[i].Do);
                wrapperList.Add(wrapper);
                methodList.Add(wrapper.DoWork);
            }

            // Children raise their notifications on worker threads, so handlers of this stage's
            // events can run concurrently.
            Parallel.Invoke(methodList.ToArray());

            // Results are read only after Parallel.Invoke has returned, so every wrapper has been
            // written; with no children the stage succeeds.
            foreach (PipeActionIFWrapper wrapper in wrapperList)
            {
                if (!wrapper.Result)
                {
                    result = false;
                }
            }
            if (!result)
            {
                UndoWork();
            }
            return result;
        }

        public override void UndoWork()
        {
            int subStageCount = _subStages.Count;

            List< Action> methodList = new List<Action>();
            for (int i = 0; i < subStageCount; i++)
            {
                methodList.Add(_subStages[i].Undo);
            }

            Parallel.Invoke(methodList.ToArray());
        }

        /// <summary>
        /// Each wrapper is written by one worker thread and read by the calling thread after the
        /// parallel run completes.
        /// </summary>
        private class PipeActionIFWrapper
        {
            Func<bool> _work;
            bool _result = false;

            public PipeActionIFWrapper(Func<bool> work)
            {
                _work = work;
            }

            public void DoWork()
            {
                    _result = _work();
            }

            public bool Result
            {
                get { return _result; }
            }
        }
    }
}
