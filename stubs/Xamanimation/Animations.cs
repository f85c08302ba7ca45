// Stand-in for the Xamanimation package (not served by NuGet): only the members FenbeLix uses.
// Each animation hands on to Xamarin.Forms' own (FadeTo, RotateTo, ScaleTo, RotateYTo) on its Target.
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Xamanimation
{
    public abstract class AnimationBase
    {
        public VisualElement Target { get; set; }

        // Milliseconds.
        public uint Duration { get; set; } = 1000;

        public Task Begin() => BeginAnimation();

        protected abstract Task BeginAnimation();
    }

    // Runs its animations one after the other; those without a Target act on the story board's.
    [ContentProperty(nameof(Animations))]
    public class StoryBoard : AnimationBase
    {
        public List<AnimationBase> Animations { get; } = new List<AnimationBase>();

        protected override async Task BeginAnimation()
        {
            foreach (var animation in Animations)
            {
                animation.Target = animation.Target ?? Target;
                await animation.Begin();
            }
        }
    }

    public class FadeToAnimation : AnimationBase
    {
        public double Opacity { get; set; }

        protected override Task BeginAnimation() => Target.FadeTo(Opacity, Duration);
    }

    public class RotateToAnimation : AnimationBase
    {
        public double Rotation { get; set; }

        protected override Task BeginAnimation() => Target.RotateTo(Rotation, Duration);
    }

    public class ScaleToAnimation : AnimationBase
    {
        public double Scale { get; set; }

        protected override Task BeginAnimation() => Target.ScaleTo(Scale, Duration);
    }

    public class FadeInAnimation : AnimationBase
    {
        protected override Task BeginAnimation()
        {
            Target.Opacity = 0;
            return Target.FadeTo(1, Duration);
        }
    }

    // Swings in from the side like a turnstile door, hinged on its left edge.
    public class TurnstileInAnimation : AnimationBase
    {
        protected override Task BeginAnimation()
        {
            Target.AnchorX = 0;
            Target.RotationY = 80;
            Target.Opacity = 0;
            return Task.WhenAll(Target.RotateYTo(0, Duration, Easing.CubicOut), Target.FadeTo(1, Duration));
        }
    }

    // Trigger action: starts Animation, on the trigger's element when the animation has no Target.
    public class BeginAnimation : TriggerAction<VisualElement>
    {
        public AnimationBase Animation { get; set; }

        protected override async void Invoke(VisualElement sender)
        {
            if (Animation == null)
                return;
            Animation.Target = Animation.Target ?? sender;
            await Animation.Begin();
        }
    }
}
