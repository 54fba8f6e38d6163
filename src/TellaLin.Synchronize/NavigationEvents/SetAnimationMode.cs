/*
 * Carries a single AnimationMode value, set by the constructor and read-only to every other caller
 * afterward.
 */
using TellaLin.Metro.Wpf.Frames;

namespace TellaLin.Synchronize.NavigationEvents
{
    public class SetAnimationMode
    {
        #region Public Constructors

        public SetAnimationMode(AnimationMode animationMode)
        {
            AnimationMode = animationMode;
        }

        #endregion Public Constructors

        #region Public Properties

        public AnimationMode AnimationMode { get; private set; }

        #endregion Public Properties
    }
}
