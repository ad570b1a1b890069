/*
 * Checks the main menu shown on startup and the rule for asking for a store review, which reads
 * the launch counter from preferences.
 */
namespace Pinocchio.Tests;

[Collection("Phone")]
public class StartTests(PhoneFixture fixture)
{
    [Fact]
    public void MainPageShowsTheMenuAndTheThirdStartAsksForAReview()
    {
        var phone = fixture.Home();

        Assert.True(phone.Shows("How to play"));
        Assert.True(phone.Shows("Fast Game"));
        Assert.True(phone.Shows("Go to settings page"));
        Assert.Contains("image pinocchio_logo_text_en", phone.Screen());
        // The fixture's start counts as the third launch, and that start's output already holds
        // the review request.
        Assert.Equal(3, Preferences.Get("Launch", 0));
        Assert.Contains("[store review] requested", fixture.StartOutput);
    }

    [Theory]
    [InlineData(4, false)]
    [InlineData(10, true)]
    public void ReviewIsAskedOnEveryFifthStart(int launches, bool asked)
    {
        var phone = fixture.Home();
        Preferences.Set("Launch", launches);
        try
        {
            ((MainPage)phone.CurrentPage).ShowNotificationRateApp().Wait();
            Assert.Equal(asked, fixture.Output.Contains("[store review] requested"));
        }
        finally
        {
            // Puts back the count that the startup test expects.
            Preferences.Set("Launch", 3);
        }
    }
}
