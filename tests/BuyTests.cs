/*
 * Drives the shared phone through the buy page of locked categories: one test plays a category's
 * demo after its warning, the other buys a category while the fixture's billing first refuses and
 * then pays. Both tests start from Home in the Phone collection, so the one app and its stored
 * preferences carry over between tests.
 */
using Pinocchio.Enums;
using Pinocchio.GameLogic;
using Pinocchio.Services;

namespace Pinocchio.Tests;

[Collection("Phone")]
public class BuyTests(PhoneFixture fixture)
{
    [Fact]
    public void TestPlaysTheCategoryDemoAfterItsWarning()
    {
        var phone = fixture.Home();
        phone.NewGame(["Ann", "Bob", "Cid"]);
        phone.Tap("Buy category 4");
        Assert.True(phone.Shows("18+"));
        Assert.True(phone.Shows("image Categories/age18_x2.png"));
        // At least one screen line runs past 80 characters, longer than any short label or the
        // "18+" line.
        Assert.Contains(phone.Screen().Split('\n'), line => line.Length > 80);

        phone.Tap("Try it");
        phone.Tap("Yes");
        phone.Tap("button");

        var settings = fixture.Get<GameSettings>();
        var questions = fixture.Get<IQuestionMenager>();
        Assert.True(settings.IsDemo);
        Assert.Equal(GameType.Age18, settings.GameType);
        var demo = Enumerable.Range(0, questions.GetDemoQuestionCount(GameType.Age18)).Select(i => questions.GetDemoQuestion(GameType.Age18, i));
        // With phone.Shows as the predicate, the assertion passes when any one of the Age18 demo
        // questions stands as a whole screen line.
        Assert.Contains(demo, phone.Shows);
    }

    [Fact]
    public void BuyingACategoryUnlocksAndStoresItOnlyWhenTheStorePays()
    {
        var phone = fixture.Home();
        phone.NewGame(["Ann", "Bob", "Cid"]);
        phone.Tap("Buy category 8");
        phone.Tap("Buy category");
        Assert.StartsWith("BuyCategoryPage", phone.Screen());
        Assert.False(Preferences.Get("SciFi", false));

        // Setting Pays to true makes TestBilling.PurchaseAsync return a Purchased result instead
        // of null. The finally block sets it back, so later tests on the same fixture meet a store
        // that refuses.
        fixture.Billing.Pays = true;
        try
        {
            phone.Tap("Buy category");
        }
        finally
        {
            fixture.Billing.Pays = false;
        }
        Assert.StartsWith("GameStartPage", phone.Screen());
        Assert.Equal([GameType.SciFi], fixture.Get<GameSettings>().SelectedGameTypes);
        Assert.True(Preferences.Get("SciFi", false));
        // Index 8 matches the category tapped as "Buy category 8".
        Assert.True(fixture.Get<PurchasedItemsService>().IsAvailableCategories[8]);
    }
}
