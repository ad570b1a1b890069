using Pinocchio.Services;

namespace Pinocchio.Tests;

/// <summary>
/// Buying VIP unlocks every category for the rest of the process, so it has a test process of its own.
/// </summary>
[Collection("Phone")]
public class VipTests(PhoneFixture fixture)
{
    [Fact]
    public void BuyingVipUnlocksEveryCategory()
    {
        var phone = fixture.Home();
        phone.NewGame(["Ann", "Bob", "Cid"]);
        phone.Tap("Buy category 9");
        phone.Tap("Buy VIP");
        Assert.False(Preferences.Get("VIP", false));

        fixture.Billing.Pays = true;
        phone.Tap("Buy VIP");

        Assert.True(Preferences.Get("VIP", false));
        Assert.All(fixture.Get<PurchasedItemsService>().IsAvailableCategories, Assert.True);
        phone.Tap("Back to previous page");
        Assert.StartsWith("GameCategoryPage", phone.Screen());
        Assert.DoesNotContain("Buy category", phone.Screen());
    }
}
