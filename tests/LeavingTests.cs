/*
 * Game pages must ask before leaving for the menu, whether the exit comes from the page's own back
 * control or from the device's back button. No keeps the page and Yes reaches MainPage. Each test
 * plays up to the page it checks and then hands over to NoStaysAndYesLeaves, which asks twice.
 */
namespace Pinocchio.Tests;

[Collection("Phone")]
public class LeavingTests(PhoneFixture fixture)
{
    /// <summary>
    /// Asks to exit through the page's back button or the device's, answers No, then leaves with Yes.
    /// </summary>
    void NoStaysAndYesLeaves(string page, bool deviceBack)
    {
        var phone = fixture.Phone;
        void AskToExit()
        {
            if (deviceBack)
                phone.Back();
            else
                phone.Tap("Back to main page");
            Assert.StartsWith(page + " + DialogPopup", phone.Screen());
            Assert.True(phone.Shows("Do you want to exit to the menu?"));
        }
        AskToExit();
        phone.Tap("No");
        // The page name followed directly by a line break means the popup has closed and the page
        // is still open.
        Assert.StartsWith(page + "\n", phone.Screen().ReplaceLineEndings("\n"));
        AskToExit();
        phone.Tap("Yes");
        Assert.StartsWith("MainPage", phone.Screen());
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void QuestionPageAsksBeforeExitingToTheMenu(bool deviceBack)
    {
        var phone = fixture.Home();
        phone.NewGame(["Ann", "Bob", "Cid"]);
        phone.Tap("General");
        phone.Tap("button");
        NoStaysAndYesLeaves("GameQuestionPage", deviceBack);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void AnswerAndPointsPagesAskBeforeExitingToTheMenu(bool deviceBack)
    {
        var phone = fixture.Home();
        phone.NewGame(["Ann", "Bob", "Cid"], "Count point");
        phone.Tap("General");
        phone.Tap("button");
        phone.Type("editor (Your honest answer...)", "yes");
        phone.Tap("Confirm");
        phone.Tap("button");
        NoStaysAndYesLeaves("GameAnswerPage", deviceBack);

        // Yes has already left for MainPage, so a second game can start here without calling Home.
        phone.NewGame(["Ann", "Bob", "Cid"], "Count point");
        phone.Tap("General");
        phone.Tap("button");
        // With Count point on, PlayTurn ends on GamePointPage.
        phone.PlayTurn();
        NoStaysAndYesLeaves("GamePointPage", deviceBack);
    }

    [Fact]
    public void PassThePhonePageAsksOnTheDeviceBackButton()
    {
        var phone = fixture.Home();
        phone.NewGame(["Ann", "Bob", "Cid"]);
        phone.Tap("General");
        // Only the device's back button is tried on this page, and Yes is answered at once.
        phone.Back();
        Assert.StartsWith("GameStartPage + DialogPopup", phone.Screen());
        phone.Tap("Yes");
        Assert.StartsWith("MainPage", phone.Screen());
    }
}
