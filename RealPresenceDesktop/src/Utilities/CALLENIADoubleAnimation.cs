using System.Collections.Generic;
using System.Windows;
using System.Windows.Media.Animation;

namespace RealPresenceDesktop.Utilities
{
    /// <summary>
    /// A DoubleAnimation that also carries the caller's arguments, so a Completed handler can read
    /// them from the animation it belongs to.
    /// </summary>
    public class CALLENIADoubleAnimation : DoubleAnimation
    {
        public Dictionary<string, object> Args
        {
            get;
            set;
        }

        protected override Freezable CreateInstanceCore()
        {
            return new CALLENIADoubleAnimation();
        }

        /// <summary>
        /// Copies made for running the animation keep the arguments.
        /// </summary>
        protected override void CloneCore(Freezable sourceFreezable)
        {
            base.CloneCore(sourceFreezable);
            Args = ((CALLENIADoubleAnimation)sourceFreezable).Args;
        }

        protected override void GetAsFrozenCore(Freezable sourceFreezable)
        {
            base.GetAsFrozenCore(sourceFreezable);
            Args = ((CALLENIADoubleAnimation)sourceFreezable).Args;
        }
    }
}
