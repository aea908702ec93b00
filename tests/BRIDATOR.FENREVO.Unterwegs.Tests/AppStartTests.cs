using System.IO;
using Microsoft.Data.Sqlite;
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

        [Fact]
        public void Start_OnADatabaseThatCannotBeMigrated_RemovesItAndShowsHome()
        {
            var host = new AppHost().With("OnboardingDone", true);
            Directory.CreateDirectory(host.DataDirectory);
            using (var database = new SqliteConnection("Data Source=" + Path.Combine(host.DataDirectory, "Unterwegs.db3")))
            {
                database.Open();
                using var command = database.CreateCommand();
                command.CommandText = "CREATE TABLE HomeBlocks (Old INTEGER)";
                command.ExecuteNonQuery();
            }
            SqliteConnection.ClearAllPools();

            using var app = host.Start();
            Assert.Contains("[HomePage]", app.ShowWhen("[HomePage]", 20));
        }
    }
}
