using Xunit;

namespace BRIDATOR.FENREVO.Unterwegs.Tests
{
    /// <summary>
    /// The start as a user sees it.
    /// </summary>
    public class AppStartTests
    {
        [Fact]
        public void FirstStart_ShowsOnboarding_ThenTheTabsOnceDone()
        {
            using (var first = new AppHost().Start())
            {
                Assert.Contains("OnboardingPage", first.Device.Show());
            }

            using (var done = new AppHost().With("OnboardingDone", true).Start())
            {
                var screen = done.Device.Show();
                Assert.Contains("[HomePage]", screen);
                Assert.Matches(@"\] tab: \w+ \*", screen);
                Assert.Equal(5, System.Text.RegularExpressions.Regex.Matches(screen, @"\] tab: ").Count);
            }
        }
    }
}
