/*
 * Walks the setup page from Fast Game and checks that Play carries the players, switches and
 * answer time into GameSettings. On a new setup, the group saved under its typed name loads back
 * with the same three players.
 */
using Pinocchio.GameLogic;

namespace Pinocchio.Tests;

[Collection("Phone")]
public class GameSetupTests(PhoneFixture fixture)
{
    [Fact]
    public void PlayersOptionsTimeAndGroupGoIntoTheGame()
    {
        var phone = fixture.Home();
        phone.Tap("Fast Game");
        phone.AddPlayers("Ann", "Bob");
        Assert.True(phone.Shows("2/10"));
        Assert.Contains("Play (disabled)", phone.Screen());

        // A blank name and a second Bob both bring up the same message and add no one, so the
        // count stays at 2/10.
        phone.AddPlayers("  ");
        Assert.Contains("no two players", phone.Screen());
        phone.Tap("Ok");
        phone.AddPlayers("Bob");
        Assert.Contains("no two players", phone.Screen());
        phone.Tap("Ok");
        Assert.True(phone.Shows("2/10"));

        phone.AddPlayers("Cid");
        // Row with offset 1 is the control after Bob's line. Tapping it removes Bob, which leaves
        // two players and disables Play again.
        phone.Tap(phone.Row("Bob", 1));
        Assert.Contains("Play (disabled)", phone.Screen());
        phone.AddPlayers("Dan");
        Assert.True(phone.Shows("3/10"));
        Assert.DoesNotContain("Play (disabled)", phone.Screen());

        phone.Toggle("Random order");
        phone.Toggle("Count point");
        phone.Type("editor (Group name)", "Friday");
        phone.Tap("None");
        phone.Tap("1 Minute");
        Assert.True(phone.Shows("1 Minute"));
        phone.Tap("Play");

        Assert.StartsWith("GameCategoryPage", phone.Screen());
        var settings = (GameSettings)fixture.Phone.Services.GetService(typeof(GameSettings));
        Assert.Equal(["Ann", "Cid", "Dan"], settings.Players);
        Assert.True(settings.IsRandomOrder);
        Assert.True(settings.IsCountPoint);
        Assert.False(settings.IsChangingQuestion);
        // The 1 Minute choice is stored as 60.
        Assert.Equal(60, settings.TimeforReadAnswer);

        fixture.Home();
        phone.Tap("Fast Game");
        phone.Tap("Select group");
        phone.Tap("Friday");
        Assert.True(phone.Shows("3/10"));
        Assert.True(phone.Shows("editor (Group name): Friday"));
        Assert.True(phone.Shows("Dan"));
    }
}
