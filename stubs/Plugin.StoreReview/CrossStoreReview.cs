// Stand-in for Plugin.StoreReview (not served here). It stands in for the app store's review prompt:
// a request writes "[store review] requested" to standard output.
namespace Plugin.StoreReview;

public interface IStoreReview
{
    Task RequestReview(bool testMode);
}

public static class CrossStoreReview
{
    public static IStoreReview Current { get; } = new StoreReviewPrompt();
}

class StoreReviewPrompt : IStoreReview
{
    public Task RequestReview(bool testMode)
    {
        Console.WriteLine("[store review] requested");
        return Task.CompletedTask;
    }
}
