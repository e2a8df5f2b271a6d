// Stands in for Lottie.Forms' AnimationView: a plain view with the animation settings the page sets (drawing it is the renderer's).
using Xamarin.Forms;

namespace Lottie.Forms
{
    /// <summary>
    /// AutoPlay only stores a flag here and never sets IsPlaying, so only Play does; in
    /// Lottie.Forms, AutoPlay starts playback once the animation loads.
    /// </summary>
    public class AnimationView : View
    {
        public static readonly BindableProperty AnimationProperty =
            BindableProperty.Create(nameof(Animation), typeof(string), typeof(AnimationView));

        public static readonly BindableProperty AutoPlayProperty =
            BindableProperty.Create(nameof(AutoPlay), typeof(bool), typeof(AnimationView), false);

        public static readonly BindableProperty LoopProperty =
            BindableProperty.Create(nameof(Loop), typeof(bool), typeof(AnimationView), false);

        public static readonly BindableProperty SpeedProperty =
            BindableProperty.Create(nameof(Speed), typeof(float), typeof(AnimationView), 1f);

        public string Animation
        {
            get => (string)GetValue(AnimationProperty);
            set => SetValue(AnimationProperty, value);
        }

        public bool AutoPlay
        {
            get => (bool)GetValue(AutoPlayProperty);
            set => SetValue(AutoPlayProperty, value);
        }

        public bool Loop
        {
            get => (bool)GetValue(LoopProperty);
            set => SetValue(LoopProperty, value);
        }

        public float Speed
        {
            get => (float)GetValue(SpeedProperty);
            set => SetValue(SpeedProperty, value);
        }

        /// <summary>Set by Play; the frames themselves are the renderer's.</summary>
        public bool IsPlaying { get; private set; }

        public void Play() => IsPlaying = true;
    }
}
