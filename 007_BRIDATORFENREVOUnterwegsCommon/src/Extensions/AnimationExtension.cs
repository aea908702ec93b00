/*
 * Plays an entrance effect on a view: it is hidden and shrunk at once, faded in, then bounced past
 * full size and back, with each stage awaited before the next starts.
 */
using System.Threading.Tasks;

using Xamarin.Forms;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Extensions
{
    public static class AnimationExtension
    {
        public static async Task DissolveAndBounceScaleAnimation(this VisualElement element, uint dissolveDurationInMs = 100, uint bounceDurationInMs = 200, double reducedScale = 0.97, double bounceScale = 1.03)
        {
            element.Opacity = 0;

            // reduce
            await element.ScaleTo(reducedScale, 0, Easing.CubicIn);

            // dissolve
            await element.FadeTo(1, dissolveDurationInMs, Easing.CubicIn);

            // bounce start and end
            await element.ScaleTo(bounceScale, bounceDurationInMs / 2, Easing.SinOut);
            // Both halves of the bounce use bounceDurationInMs / 2, so the default 200 ms gives
            // 100 ms out and 100 ms back; an odd value loses its remainder to integer division.
            await element.ScaleTo(1, bounceDurationInMs / 2, Easing.SinIn);
        }
    }
}
