/*
 * Tests rules below the pages. GameSettingsRulesTests builds games on NumberedQuestions, whose
 * text names the category and the number served, to check scoring, the turn cycle and question
 * order. RoundGeneratorRulesTests checks the seat rings, and StoredRulesTests checks saved groups,
 * question language and party challenges. Only StoredRulesTests is in the Phone collection, so it
 * runs one test at a time with the app tests that share its preferences.
 */
using System.Globalization;
using Pinocchio.Enums;
using Pinocchio.GameLogic;
using Pinocchio.Models;
using Pinocchio.Services;

namespace Pinocchio.Tests;

/// <summary>
/// Questions named after their category and number, so the tests see which one is served.
/// </summary>
class NumberedQuestions : IQuestionMenager
{
    public string GetQuestion(GameType gameType, int questionNumber) => $"{gameType} {questionNumber}";
    public string GetDemoQuestion(GameType gameType, int questionNumber) => $"demo {gameType} {questionNumber}";
    /// <summary>
    /// There are three questions per category, so every third question starts a new cycle in the
    /// order test.
    /// </summary>
    public int GetQuestionCount(GameType gameType) => 3;
    public string GetCorrectAnswer(GameType gameType, int questionNumber) => $"answer {questionNumber}";
    public int GetDemoQuestionCount(GameType gameType) => gameType == GameType.GeneralKnowledge ? 1 : 10;
}

public class GameSettingsRulesTests
{
    static GameSettings Game(int players, GameType gameType = GameType.General, bool isDemo = false)
    {
        // Players are named P0 up to P(players-1), which lets PointsOf find player i by name.
        var game = new GameSettings(new RoundGenerator(), new NumberedQuestions());
        game.InitGameSettings(Enumerable.Range(0, players).Select(i => "P" + i).ToList(), false, true, false, null);
        game.InitGameType([gameType], isDemo);
        return game;
    }

    static int PointsOf(GameSettings game, int player) => game.PlayersPoints.Single(x => x.Name == "P" + player).Points;

    [Theory]
    [InlineData(new[] { 2 }, 0, 2)]
    [InlineData(new[] { 2 }, -1, 1)]
    [InlineData(new[] { 2, 3, 4 }, -1, 0)]
    public void StorytellerGetsAPointPerGuesserLessRightGuessesAndTimePenaltiesNeverBelowZero(int[] rightGuesses, int timePenalty, int storytellerPoints)
    {
        // With five players, P2, P3 and P4 are the three guessers besides the answering player and
        // the storyteller. One right guess gives the storyteller 3 - 1 = 2. The same guess with
        // MinusPointsForTime set to -1 gives 1. Three right guesses with -1 give -1, which is held
        // at 0.
        var game = Game(5);
        game.MinusPointsForTime = timePenalty;

        game.UpdateScore(rightGuesses.ToList());

        Assert.Equal(storytellerPoints, PointsOf(game, game.StorytellerPlayer));
        // Each right guesser gets 1, and the answering player gets nothing.
        Assert.All(rightGuesses, player => Assert.Equal(1, PointsOf(game, player)));
        Assert.Equal(0, PointsOf(game, game.AnsweringPlayer));
    }

    [Fact]
    public void RoundPointsStartAgainEachCycleWhileTotalsGrow()
    {
        var game = Game(3);
        // P2 guesses right in two cycles, so Points adds up to 2. ClearRoundPoints has reset
        // RoundPoints in between, so it shows 1 and the text ends in (+1).
        game.UpdateScore([2]);
        game.ClearRoundPoints();
        game.UpdateScore([2]);

        var guesser = game.PlayersPoints.Single(x => x.Name == "P2");
        Assert.Equal(2, guesser.Points);
        Assert.Equal(1, guesser.RoundPoints);
        Assert.EndsWith("(+1)", guesser.PointsTextExpanded);
    }

    [Fact]
    public void LastRoundComesAfterEveryPlayerHasAnswered()
    {
        var game = Game(3);
        var last = new List<bool>();
        for (var turn = 0; turn < 6; turn++)
        {
            game.NextRound();
            last.Add(game.LastRound());
        }

        // With three players, LastRound turns true on the third and sixth NextRound, once per
        // cycle. GeneratePlayerOrderList then sets Round back to 0.
        Assert.Equal([false, false, true, false, false, true], last);
        game.GeneratePlayerOrderList();
        Assert.Equal(0, game.Round);
    }

    [Fact]
    public void QuestionsComeRoundInANewOrderOnceAllHaveBeenAsked()
    {
        var game = Game(3);
        var asked = new List<string>();
        for (var turn = 0; turn < 6; turn++)
        {
            asked.Add(game.GetQuestion());
            game.NextRound();
        }

        // Sorting before the comparison checks only that each run of three serves every question
        // once, whatever the shuffle.
        Assert.Equal(["General 0", "General 1", "General 2"], asked.Take(3).Order());
        Assert.Equal(["General 0", "General 1", "General 2"], asked.Skip(3).Order());
    }

    [Fact]
    public void ChangingTheQuestionMovesToTheNextOne()
    {
        var game = Game(3);
        var first = game.GetQuestion();

        var changed = game.ChangeQuestion();

        Assert.NotEqual(first, changed);
        Assert.Equal(changed, game.GetQuestion());
        // ChangeQuestion moves the General counter to 1, and GetQuestion then serves the changed
        // question.
        Assert.Equal(1, game.QuestionNumber[GameType.General]);
    }

    [Fact]
    public void DemoGamesCountOnTheirOwnCounterOverTheChosenCategorysDemoQuestions()
    {
        var game = Game(3, GameType.GeneralKnowledge, isDemo: true);

        Assert.Equal("demo GeneralKnowledge 0", game.GetQuestion());
        Assert.Equal("answer 0", game.GetCorrectAnswer());
        game.NextRound();

        // Demo turns advance QuestionNumber[GameType.Demo] and not the category's counter.
        // GeneralKnowledge has a single demo question, so after one NextRound demo question 0 is
        // served again.
        Assert.Equal(1, game.QuestionNumber[GameType.Demo]);
        Assert.Equal(0, game.QuestionNumber[GameType.GeneralKnowledge]);
        Assert.Equal("demo GeneralKnowledge 0", game.GetQuestion());
    }
}

public class RoundGeneratorRulesTests
{
    [Fact]
    public void SeatOrderIsARingFromTheFirstPlayer()
    {
        var pairs = new RoundGenerator().NoGeneratePlayerOrderList(4).Select(x => (x.Answering, x.Storyteller));

        // Without shuffling, each player answers and the next one tells, and the last pair wraps
        // to player 0.
        Assert.Equal([(0, 1), (1, 2), (2, 3), (3, 0)], pairs);
    }

    [Fact]
    public void RandomOrderIsTheSameRingOverAShuffle()
    {
        var pairs = new RoundGenerator().GeneratePlayerOrderList(6);

        Assert.Equal(Enumerable.Range(0, 6), pairs.Select(x => x.Answering).Order());
        // The answering players are a shuffle of 0 to 5. Each pair's storyteller is the next
        // pair's answering player, and index 5 wraps to 0.
        Assert.All(Enumerable.Range(0, 6), i => Assert.Equal(pairs[(i + 1) % 6].Answering, pairs[i].Storyteller));
    }
}

[Collection("Phone")]
public class StoredRulesTests(PhoneFixture started)
{
    [Fact]
    public void AtMostFiveGroupsNewestFirstAndASavedNameIsReplaced()
    {
        var groups = new GroupReader();
        for (var group = 1; group <= 6; group++)
        {
            groups.AddGroups("g" + group, ["A" + group, "B", "C"]);
            Thread.Sleep(2);
        }
        groups.AddGroups("g3", ["X", "Y", "Z"]);

        // Only five groups are kept, so g1 drops out. Saving g3 again replaces its players and
        // moves it to the front. A new GroupReader reads the same list and players back, so the
        // groups are stored rather than held in memory.
        Assert.Equal(["g3", "g6", "g5", "g4", "g2"], groups.Groups);
        Assert.Equal(["X", "Y", "Z"], groups.GetPlayers("g3"));
        var restarted = new GroupReader();
        Assert.Equal(groups.Groups, restarted.Groups);
        Assert.Equal(["A5", "B", "C"], restarted.GetPlayers("g5"));
    }

    /// <summary>
    /// English has one GeneralKnowledge question and Polish has two, so the count shows which
    /// language was read.
    /// </summary>
    class TwoLanguages : IQuestionReader
    {
        public List<Question> ReadQuestions() =>
        [
            new() { GameType = GameType.GeneralKnowledge, LanguageType = LanguageType.en, Questions = ["Capital of Poland?"], Answers = ["Warsaw"], DemoQuestions = ["Demo?"] },
            new() { GameType = GameType.GeneralKnowledge, LanguageType = LanguageType.pl, Questions = ["Stolica Polski?", "Stolica Czech?"], Answers = ["Warszawa", "Praga"], DemoQuestions = ["Demo pl?"] },
        ];
    }

    [Fact]
    public void QuestionsDemoQuestionsAndAnswersFollowTheStoredLanguage()
    {
        var questions = new QuestionMenager(new TwoLanguages());
        Preferences.Set("Language", "pl");
        try
        {
            Assert.Equal("Stolica Polski?", questions.GetQuestion(GameType.GeneralKnowledge, 0));
            Assert.Equal(2, questions.GetQuestionCount(GameType.GeneralKnowledge));
            Assert.Equal("Demo pl?", questions.GetDemoQuestion(GameType.GeneralKnowledge, 0));
            Assert.Equal("Praga", questions.GetCorrectAnswer(GameType.GeneralKnowledge, 1));
        }
        finally
        {
            Preferences.Set("Language", "en");
        }
        // Once Language is back to en, the same QuestionMenager answers in English, so it follows
        // the preference at call time and not from when it was built.
        Assert.Equal("Warsaw", questions.GetCorrectAnswer(GameType.GeneralKnowledge, 0));
    }

    [Theory]
    [InlineData("en-US")]
    [InlineData("pl-PL")]
    public void PartyGivesTwentyOneDifferentChallengesBeforeOneRepeats(string culture)
    {
        CultureInfo.CurrentUICulture = new CultureInfo(culture);
        var party = new PartyService();

        var challenges = Enumerable.Range(0, 21).Select(_ => party.ReturnChallenge()).ToList();

        Assert.Equal(21, challenges.Select(x => x.title).Distinct().Count());
        Assert.All(challenges, x => Assert.False(string.IsNullOrWhiteSpace(x.desc)));
        // A 22nd challenge repeats one of the first 21.
        Assert.Contains(party.ReturnChallenge(), challenges);
    }
}
