// Stand-in for Lottie.Forms' AnimationView: a Forms view that plays nothing. Play, Pause and
// PlayProgressSegment only set IsPlaying, which records whether the animation would be running.
using Xamarin.Forms;

namespace Lottie.Forms
{
    public class AnimationView : View
    {
        public static readonly BindableProperty AnimationProperty = BindableProperty.Create(nameof(Animation), typeof(string), typeof(AnimationView), null,
            propertyChanged: (bindable, oldValue, newValue) => ((AnimationView)bindable).PlayIfAuto());

        public static readonly BindableProperty LoopProperty = BindableProperty.Create(nameof(Loop), typeof(bool), typeof(AnimationView), false);

        public static readonly BindableProperty AutoPlayProperty = BindableProperty.Create(nameof(AutoPlay), typeof(bool), typeof(AnimationView), false,
            propertyChanged: (bindable, oldValue, newValue) => ((AnimationView)bindable).PlayIfAuto());

        public static readonly BindableProperty SpeedProperty = BindableProperty.Create(nameof(Speed), typeof(float), typeof(AnimationView), 1f);

        public static readonly BindableProperty IsPlayingProperty = BindableProperty.Create(nameof(IsPlaying), typeof(bool), typeof(AnimationView), false);

        public string Animation
        {
            get => (string)GetValue(AnimationProperty);
            set => SetValue(AnimationProperty, value);
        }

        public bool Loop
        {
            get => (bool)GetValue(LoopProperty);
            set => SetValue(LoopProperty, value);
        }

        public bool AutoPlay
        {
            get => (bool)GetValue(AutoPlayProperty);
            set => SetValue(AutoPlayProperty, value);
        }

        public float Speed
        {
            get => (float)GetValue(SpeedProperty);
            set => SetValue(SpeedProperty, value);
        }

        public bool IsPlaying
        {
            get => (bool)GetValue(IsPlayingProperty);
            set => SetValue(IsPlayingProperty, value);
        }

        public void Play()
        {
            IsPlaying = true;
        }

        /// <summary>
        /// Ignores from and to, unlike Lottie, which plays only between these progress values;
        /// Speed and Loop are likewise stored but never used.
        /// </summary>
        public void PlayProgressSegment(float from, float to)
        {
            IsPlaying = true;
        }

        public void Pause()
        {
            IsPlaying = false;
        }

        private void PlayIfAuto()
        {
            if (AutoPlay && Animation != null)
            {
                Play();
            }
        }
    }
}
