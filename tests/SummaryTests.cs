/*
 * Plays full cycles of three turns with three players and checks the ranking page that ends each
 * cycle, where its buttons lead, and the extra challenge a party game shows. Game state is read
 * back through the fixture's GameSettings.
 */
using Pinocchio.GameLogic;
using Pinocchio.Resources;

namespace Pinocchio.Tests;

[Collection("Phone")]
public class SummaryTests(PhoneFixture fixture)
{
    [Fact]
    public void CycleEndsOnTheRankingAndKeepPlayingStartsTheNextOne()
    {
        var phone = fixture.Home();
        phone.NewGame(["Ann", "Bob", "Cid"]);
        phone.Tap("Movies");
        phone.Tap("button");
        phone.PlayTurn();
        phone.PlayTurn();
        // The counter reads 3/3 before the last turn, and one more turn ends the cycle.
        Assert.True(phone.Shows("3/3"));
        phone.PlayTurn();

        Assert.StartsWith("GameSummaryPage", phone.Screen());
        Assert.True(phone.Shows("Ranking"));
        Assert.Contains("[sound] ranking.wav", fixture.Output);
        // Without point counting, every player stays at zero.
        Assert.Contains("Ann\n0 points (+0)\nBob\n0 points (+0)\nCid\n0 points (+0)", phone.Screen().ReplaceLineEndings("\n"));
        Assert.False(phone.Shows("Challenge"));

        phone.Tap("Keep playing");
        Assert.StartsWith("GameStartPage", phone.Screen());
        Assert.True(phone.Shows("Ann"));
        // Keep playing clears round points before the next cycle.
        Assert.All(fixture.Get<GameSettings>().PlayersPoints, player => Assert.Equal(0, player.RoundPoints));
        phone.Tap("button");
        Assert.True(phone.Shows("1/3"));
    }

    [Fact]
    public void RankingGoesFromMostPointsDownAndChangeCategoriesKeepsTheScores()
    {
        var phone = fixture.Home();
        phone.NewGame(["Ann", "Bob", "Cid"], "Count point");
        phone.Tap("Sport");
        phone.Tap("button");
        phone.PlayTurn();
        phone.Tap("Confirm");
        phone.PlayTurn();
        phone.Tap(phone.Row("Ann"));
        phone.Tap("Confirm");
        phone.PlayTurn();
        phone.Tap(phone.Row("Bob"));
        phone.Tap("Confirm");

        // Bob, who has the most points, is listed first.
        Assert.Contains("Bob\n2 points (+2)\nAnn\n1 points (+1)\nCid\n0 points (+0)", phone.Screen().ReplaceLineEndings("\n"));
        phone.Tap("Change categories");
        Assert.StartsWith("GameCategoryPage", phone.Screen());
        phone.Tap("General");
        // Changing categories keeps the totals: 2 + 1 + 0 = 3.
        Assert.Equal(3, fixture.Get<GameSettings>().PlayersPoints.Sum(x => x.Points));
    }

    [Fact]
    public void PartyGameEndsWithAChallenge()
    {
        var phone = fixture.Home();
        phone.NewGame(["Ann", "Bob", "Cid"]);
        phone.Tap("Party");
        phone.Tap("Yes");
        phone.Tap("button");
        for (var turn = 0; turn < 3; turn++)
            phone.PlayTurn();

        // Lines are split on LF and stripped of CR so they compare equal to the resource entries.
        var lines = phone.Screen().Split('\n').Select(line => line.TrimEnd('\r')).ToList();
        var title = lines.IndexOf("Challenge");
        Assert.True(title > 0);
        // The two lines after the title must be one of the CRLF-separated challenge names and one
        // of the descriptions.
        Assert.Contains(lines[title + 1], AppRes.Party_challenges_name.Split("\r\n"));
        Assert.Contains(lines[title + 2], AppRes.Party_challenges_description.Split("\r\n"));
    }
}
