/*
 * A category choice on the category page becomes GameSettings.SelectedGameTypes in one of four
 * ways. A free category starts the game at once, a warned one asks Yes or No first, a locked one
 * offers only its buy control, and the many-categories page needs at least two ticked boxes. Party
 * is playable because the fixture's billing lists category_7 as owned when the app first runs.
 */
using Pinocchio.Enums;
using Pinocchio.GameLogic;
using Pinocchio.Services;

namespace Pinocchio.Tests;

[Collection("Phone")]
public class CategoryTests(PhoneFixture fixture)
{
    static readonly string[] Players = ["Ann", "Bob", "Cid"];

    [Fact]
    public void FreeCategoryStartsAGameInThatCategory()
    {
        var phone = fixture.Home();
        phone.NewGame(Players);
        phone.Tap("Music");

        Assert.StartsWith("GameStartPage", phone.Screen());
        Assert.Equal([GameType.Music], fixture.Get<GameSettings>().SelectedGameTypes);
        Assert.True(phone.Shows("Ann"));
    }

    [Fact]
    public void WarnedCategoryAsksFirstAndNoKeepsThePage()
    {
        var phone = fixture.Home();
        phone.NewGame(Players);
        phone.Tap("Party");
        Assert.StartsWith("GameCategoryPage + DialogPopup", phone.Screen());
        phone.Tap("No");
        // Line endings are turned into \n before the check. The page name followed directly by a
        // line break shows that no popup is left over the page.
        Assert.StartsWith("GameCategoryPage\n", phone.Screen().ReplaceLineEndings("\n"));

        phone.Tap("Party");
        phone.Tap("Yes");
        Assert.StartsWith("GameStartPage", phone.Screen());
        Assert.Equal([GameType.Party], fixture.Get<GameSettings>().SelectedGameTypes);
    }

    [Fact]
    public void RestoredCategoryIsUnlockedAtFirstRun()
    {
        var phone = fixture.Home();
        phone.NewGame(Players);

        // The fixture waits until FirstRunApp turns false, and by then the restore has stored
        // Party as true. Party's padlock, Buy category 7, is therefore gone, while category 5
        // still has one.
        Assert.False(Preferences.Get("FirstRunApp", true));
        Assert.True(Preferences.Get("Party", false));
        Assert.DoesNotContain("Buy category 7", phone.Screen());
        Assert.Contains("Buy category 5", phone.Screen());
    }

    [Fact]
    public void LockedCategoryOffersOnlyItsPadlockWhichLeadsToTheBuyPageAndBackAsksToLeaveTheScore()
    {
        var phone = fixture.Home();
        phone.NewGame(Players);
        // A selectable row would read "[n] General knowledge". These checks show the locked
        // category has no control of its own apart from its padlock.
        Assert.DoesNotContain("] General knowledge", phone.Screen());
        Assert.DoesNotContain("] Category 5", phone.Screen());
        phone.Tap("Buy category 5");
        Assert.StartsWith("BuyCategoryPage", phone.Screen());
        Assert.True(phone.Shows("General knowledge"));
        phone.Tap("Back to previous page");

        // Back from the category page asks first. No keeps GameCategoryPage, and Yes returns to
        // GameSettingsPage.
        phone.Tap("Back to previous page");
        phone.Tap("No");
        Assert.StartsWith("GameCategoryPage", phone.Screen());
        phone.Tap("Back to previous page");
        phone.Tap("Yes");
        Assert.StartsWith("GameSettingsPage", phone.Screen());
    }

    [Fact]
    public void ManyCategoriesNeedTwoAndPlayExactlyThoseChecked()
    {
        var phone = fixture.Home();
        phone.NewGame(Players);
        phone.Tap("Many categories");
        Assert.Contains("check box off (disabled)", phone.Screen());
        // Row with offset 1 is the control listed just after the label. Toggling it for What you
        // can say turns no box on, so that category's box can't be ticked.
        phone.Toggle(phone.Row("What you can say", 1));
        Assert.DoesNotContain("check box on", phone.Screen());

        phone.Toggle(phone.Row("Movies", 1));
        phone.Tap("Select");
        Assert.Contains("at least 2", phone.Screen());
        phone.Tap("Ok");

        // Ticking Party makes Select ask first. No leaves ManyCategoriesPage open with Movies
        // still ticked, as the final result shows.
        phone.Toggle(phone.Row("Party", 1));
        phone.Tap("Select");
        phone.Tap("No");
        Assert.StartsWith("ManyCategoriesPage\n", phone.Screen().ReplaceLineEndings("\n"));

        phone.Toggle(phone.Row("Party", 1));
        phone.Toggle(phone.Row("Food", 1));
        phone.Tap("Select");
        Assert.StartsWith("GameStartPage", phone.Screen());
        // The order of the result isn't the order of ticking: in the next test Party is ticked
        // before Sport, yet it comes second.
        Assert.Equal([GameType.Movies, GameType.Food], fixture.Get<GameSettings>().SelectedGameTypes);
    }

    [Fact]
    public void ManyCategoriesWithAWarnedOneStartAfterYes()
    {
        var phone = fixture.Home();
        phone.NewGame(Players);
        phone.Tap("Many categories");
        phone.Toggle(phone.Row("Party", 1));
        phone.Toggle(phone.Row("Sport", 1));
        phone.Tap("Select");
        phone.Tap("Yes");

        Assert.StartsWith("GameStartPage", phone.Screen());
        Assert.Equal([GameType.Sport, GameType.Party], fixture.Get<GameSettings>().SelectedGameTypes);
    }
}
