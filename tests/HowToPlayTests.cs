/*
 * Covers the how-to-play page. Each of its five parts opens and closes from its arrow, and the
 * embedded video and the YouTube link both follow the stored Language preference.
 */
using Pinocchio.ViewModel;

namespace Pinocchio.Tests;

[Collection("Phone")]
public class HowToPlayTests(PhoneFixture fixture)
{
    [Fact]
    public void EachPartOpensAndClosesWithItsArrow()
    {
        var phone = fixture.Home();
        phone.Tap("How to play");
        var viewModel = (HowToPlayViewModel)phone.CurrentPage.BindingContext;
        // Part i is checked against ArrowsRotation[i], so this list must keep the order of the
        // page's parts.
        string[] parts = ["Expand description what game is it", "Expand description general rules", "Expand description player roles", "Expand description additional settings", "Expand description category"];

        for (var part = 0; part < parts.Length; part++)
        {
            var lines = phone.Screen().Split('\n').Length;
            phone.Tap(parts[part]);
            // Opening a part adds exactly one screen line and turns its arrow to 180. Closing the
            // part brings back both the line count and 0.
            Assert.Equal(lines + 1, phone.Screen().Split('\n').Length);
            Assert.Equal(180, viewModel.ArrowsRotation[part]);
            phone.Tap(parts[part]);
            Assert.Equal(lines, phone.Screen().Split('\n').Length);
            Assert.Equal(0, viewModel.ArrowsRotation[part]);
        }
    }

    [Theory]
    [InlineData("en", "_yx0a4CHcMs")]
    [InlineData("pl", "M5pbe3LCP8U")]
    public void VideoAndYouTubeFollowTheLanguage(string language, string video)
    {
        var phone = fixture.Home();
        // Language is set before the page opens and put back to en in the finally block, because
        // the preference stays in the shared app.
        Preferences.Set("Language", language);
        try
        {
            phone.Tap("How to play");
            Assert.Contains("web view https://www.youtube.com/embed/" + video, phone.Screen());

            phone.Tap("button");
            phone.Tap("No");
            // No opens nothing, so no [browser] line is written. Yes then writes the watch link
            // for the same video id as the embed.
            Assert.DoesNotContain("[browser]", fixture.Output);

            phone.Tap("button");
            phone.Tap("Yes");
            Assert.Contains("[browser] https://www.youtube.com/watch?v=" + video, fixture.Output);
        }
        finally
        {
            Preferences.Set("Language", "en");
        }
    }
}
