// Stand-in for FormsControls.Base's page animation types: the properties pages declare. No
// animation is run; AnimationNavigationPage is a plain NavigationPage.
using Xamarin.Forms;

namespace FormsControls.Base
{
    public enum AnimationSubtype
    {
        Default,
        FromRight,
        fromLeft,
        FromBottom
    }

    public enum AnimationDuration
    {
        Default,
        Shorter,
        Short,
        Fast,
        Medium,
        Normal,
        Standard
    }

    public interface IPageAnimation
    {
        AnimationSubtype Subtype { get; set; }

        AnimationDuration Duration { get; set; }
    }

    public interface IAnimationPage
    {
        IPageAnimation PageAnimation { get; }

        void OnAnimationStarted(bool isPopAnimation);

        void OnAnimationFinished(bool isPopAnimation);
    }

    public class SlidePageAnimation : IPageAnimation
    {
        public AnimationSubtype Subtype { get; set; }

        public AnimationDuration Duration { get; set; }
    }

    public class EmptyPageAnimation : IPageAnimation
    {
        public AnimationSubtype Subtype { get; set; }

        public AnimationDuration Duration { get; set; }
    }

    /// <summary>
    /// Never calls an IAnimationPage's OnAnimationStarted or OnAnimationFinished, which the
    /// library's page calls around each animated push and pop.
    /// </summary>
    public class AnimationNavigationPage : NavigationPage
    {
        public AnimationNavigationPage()
        {
        }

        public AnimationNavigationPage(Page root) : base(root)
        {
        }
    }
}
