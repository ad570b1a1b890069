/*
 * Plays whole turns through the pages. The answering player writes an honest answer and passes the
 * phone, and the storyteller checks the answer and ends the turn. With Count point on, the points
 * page then marks right guesses. The screen is compared with GameSettings for the question served,
 * the points and the turn counter, and one test waits on the answer timer.
 */
using Pinocchio.Enums;
using Pinocchio.GameLogic;
using Pinocchio.Services;

namespace Pinocchio.Tests;

[Collection("Phone")]
public class RoundTests(PhoneFixture fixture)
{
    [Fact]
    public void TurnPassesFromAnswerToStorytellerToPointsAndOnToTheNextPair()
    {
        var phone = fixture.Home();
        phone.NewGame(["Ann", "Bob", "Cid"], "Count point");
        phone.Tap("General");
        Assert.True(phone.Shows("Ann"));
        phone.Tap("button");

        Assert.StartsWith("GameQuestionPage", phone.Screen());
        // With three players the counter shows 1/3, and it reads 2/3 once the first pair has
        // played.
        Assert.True(phone.Shows("1/3"));
        Assert.True(phone.Shows("Category: General"));
        var question = fixture.Get<GameSettings>().GetQuestion();
        Assert.True(phone.Shows(question));
        Assert.Contains("Confirm (disabled)", phone.Screen());
        phone.Type("editor (Your honest answer...)", "Pancakes");
        phone.Tap("Confirm");

        Assert.StartsWith("GameStartPage", phone.Screen());
        Assert.True(phone.Shows("Bob"));
        phone.Tap("button");

        Assert.StartsWith("GameAnswerPage", phone.Screen());
        Assert.True(phone.Shows(question));
        // The storyteller sees the question but not the answer until Check answer, and End the
        // turn stays disabled until then.
        Assert.False(phone.Shows("Pancakes"));
        Assert.Contains("End the turn (disabled)", phone.Screen());
        phone.Tap("Check answer");
        Assert.True(phone.Shows("Pancakes"));
        phone.Tap("End the turn");

        Assert.StartsWith("GamePointPage", phone.Screen());
        // Row with its default offset of -1 is the control just above Cid's name, and tapping it
        // marks Cid's guess as right. With three players Cid is the only guesser, so Bob as
        // storyteller gets 1 - 1 = 0 and Cid gets 1.
        phone.Tap(phone.Row("Cid"));
        phone.Tap("Confirm");

        Assert.StartsWith("GameQuestionPage", phone.Screen());
        Assert.True(phone.Shows("2/3"));
        Assert.True(phone.Shows("Bob"));
        var points = fixture.Get<GameSettings>().PlayersPoints.ToDictionary(x => x.Name, x => x.Points);
        Assert.Equal(new Dictionary<string, int> { ["Ann"] = 0, ["Bob"] = 0, ["Cid"] = 1 }, points);
    }

    [Fact]
    public void QuestionCanBeChangedOnceAndItsAnswerGoesWithIt()
    {
        var phone = fixture.Home();
        phone.NewGame(["Ann", "Bob", "Cid"], "Changing question");
        phone.Tap("Movies");
        phone.Tap("button");
        var first = fixture.Get<GameSettings>().GetQuestion();
        phone.Type("editor (Your honest answer...)", "Alien");

        phone.Tap("Change question");

        var changed = fixture.Get<GameSettings>().GetQuestion();
        Assert.NotEqual(first, changed);
        Assert.True(phone.Shows(changed));
        // The answer typed for the first question is cleared, which disables Confirm again, and
        // the change can't be made a second time.
        Assert.DoesNotContain("Alien", phone.Screen());
        Assert.Contains("Change question (disabled)", phone.Screen());
        Assert.Contains("Confirm (disabled)", phone.Screen());
    }

    [Fact]
    public void StorytellerStartsWithAPointForEachGuesserAndLosesOneForEachRightGuess()
    {
        var phone = fixture.Home();
        phone.NewGame(["Ann", "Bob", "Cid", "Dan"], "Count point");
        phone.Tap("Food");
        phone.Tap("button");
        phone.PlayTurn();

        // With four players the storyteller Bob starts at 2, one point per guesser, and the
        // answering Ann's row is disabled. Marking Cid and Dan takes Bob to 0; marking Dan again
        // unmarks him, which gives Bob 1 and Dan 0.
        Assert.Contains("[3] button (disabled)\nBob\n2 points", phone.Screen().ReplaceLineEndings("\n"));
        Assert.Contains("[4] button (disabled)\nAnn\n0 points", phone.Screen().ReplaceLineEndings("\n"));
        phone.Tap(phone.Row("Cid"));
        phone.Tap(phone.Row("Dan"));
        Assert.Contains("Bob\n0 points", phone.Screen().ReplaceLineEndings("\n"));
        phone.Tap(phone.Row("Dan"));
        Assert.Contains("Bob\n1 points", phone.Screen().ReplaceLineEndings("\n"));
        Assert.Contains("Dan\n0 points", phone.Screen().ReplaceLineEndings("\n"));
        phone.Tap("Confirm");

        var points = fixture.Get<GameSettings>().PlayersPoints.ToDictionary(x => x.Name, x => x.Points);
        Assert.Equal(new Dictionary<string, int> { ["Ann"] = 0, ["Bob"] = 1, ["Cid"] = 1, ["Dan"] = 0 }, points);
    }

    [Fact]
    public void RunningPastTheAnswerTimeCostsTheStorytellerAPoint()
    {
        var phone = fixture.Home();
        phone.Tap("Fast Game");
        phone.AddPlayers("Ann", "Bob", "Cid", "Dan");
        phone.Toggle("Count point");
        phone.Tap("None");
        phone.Tap("30 Seconds");
        phone.Tap("Play");
        phone.Tap("Sport");
        phone.Tap("button");
        phone.Type("editor (Your honest answer...)", "Tennis");
        phone.Tap("Confirm");
        phone.Tap("button");
        Assert.True(phone.Shows("30"));
        // The timer doesn't run before Check answer, so 10 seconds later it still shows 30.
        phone.Wait(TimeSpan.FromSeconds(10));
        Assert.True(phone.Shows("30"));

        phone.Tap("Check answer");
        phone.Wait(TimeSpan.FromSeconds(10));
        Assert.True(phone.Shows("20"));
        phone.Tap("Back to main page");
        phone.Tap("No");
        // The timer keeps running under the exit popup: 20 less 5 seconds shows 15.
        phone.Wait(TimeSpan.FromSeconds(5));
        Assert.True(phone.Shows("15"));
        phone.Wait(TimeSpan.FromSeconds(16));
        // Sixteen more seconds pass the end of the time. The counter shows 30 again, and
        // time_end.wav has been played.
        Assert.True(phone.Shows("30"));
        Assert.Contains("[sound] time_end.wav", fixture.Output);
        phone.Tap("End the turn");

        // No guess is marked, so Bob keeps 2 for the two guessers less 1 for the time.
        Assert.Contains("Bob\n1 points", phone.Screen().ReplaceLineEndings("\n"));
    }

    [Fact]
    public void GeneralKnowledgeShowsTheCorrectAnswerAtTheEndOfTheTurn()
    {
        var phone = fixture.Home();
        phone.NewGame(["Ann", "Bob", "Cid"]);
        phone.Tap("Buy category 5");
        phone.Tap("Try it");
        phone.Tap("button");
        var question = fixture.Get<GameSettings>().GetQuestion();
        phone.Type("editor (Your honest answer...)", "No idea");
        phone.Tap("Confirm");
        phone.Tap("button");
        phone.Tap("Check answer");
        phone.Tap("End the turn");

        var questions = fixture.Get<IQuestionMenager>();
        // The served question's index among all GeneralKnowledge questions gives its correct
        // answer. First throws if the question isn't in that list.
        var index = Enumerable.Range(0, questions.GetQuestionCount(GameType.GeneralKnowledge)).First(i => questions.GetQuestion(GameType.GeneralKnowledge, i) == question);
        Assert.StartsWith("GameAnswerPage + DialogPopup", phone.Screen());
        Assert.Contains(questions.GetCorrectAnswer(GameType.GeneralKnowledge, index), phone.Screen());
        phone.Tap("Ok");
        Assert.StartsWith("GameQuestionPage", phone.Screen());
    }
}
