// Stand-in for Plugin.InAppBilling (not served here). It stands in for the store's billing service
// and answers unpaid: nothing is bought, nothing is restored, no price is known. CrossInAppBilling.Current
// can be set, so that only a test's own billing answer makes a purchase.
namespace Plugin.InAppBilling;

public enum ItemType
{
    InAppPurchase,
    Subscription
}

public enum PurchaseState
{
    Unknown,
    Purchased,
    Canceled,
    Pending
}

public class InAppBillingPurchase
{
    public string ProductId { get; set; }
    public string TransactionIdentifier { get; set; }
    public PurchaseState State { get; set; }
}

public class InAppBillingProduct
{
    public string LocalizedPrice { get; set; }
    public string CurrencyCode { get; set; }
}

public interface IInAppBilling
{
    Task<bool> ConnectAsync(bool throwException = false);
    Task DisconnectAsync();
    Task<InAppBillingPurchase> PurchaseAsync(string productId, ItemType itemType, string obfuscatedAccountId = null);
    Task<IEnumerable<InAppBillingPurchase>> GetPurchasesAsync(ItemType itemType);
    Task<IEnumerable<InAppBillingProduct>> GetProductInfoAsync(ItemType itemType, params string[] productIds);
    Task<bool> FinalizePurchaseAsync(params string[] transactionIdentifier);
}

public static class CrossInAppBilling
{
    public static IInAppBilling Current { get; set; } = new UnpaidBilling();
}

public class UnpaidBilling : IInAppBilling
{
    public Task<bool> ConnectAsync(bool throwException = false) => Task.FromResult(true);

    public Task DisconnectAsync() => Task.CompletedTask;

    public Task<InAppBillingPurchase> PurchaseAsync(string productId, ItemType itemType, string obfuscatedAccountId = null)
        => Task.FromResult<InAppBillingPurchase>(null);

    public Task<IEnumerable<InAppBillingPurchase>> GetPurchasesAsync(ItemType itemType)
        => Task.FromResult(Enumerable.Empty<InAppBillingPurchase>());

    public Task<IEnumerable<InAppBillingProduct>> GetProductInfoAsync(ItemType itemType, params string[] productIds)
        => Task.FromResult(Enumerable.Empty<InAppBillingProduct>());

    public Task<bool> FinalizePurchaseAsync(params string[] transactionIdentifier) => Task.FromResult(false);
}
