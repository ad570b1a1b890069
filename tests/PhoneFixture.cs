using System.Text.RegularExpressions;
using PhoneStandIn;
using Plugin.InAppBilling;

namespace Pinocchio.Tests;

[CollectionDefinition("Phone")]
public class PhoneCollection : ICollectionFixture<PhoneFixture>;

/// <summary>
/// The app starts once per test process, as PurchasedItemsService sets itself up once per process.
/// The start begins from a second launch, and the store restores Party (category_7) at first run.
/// </summary>
public sealed class PhoneFixture
{
    readonly StringWriter output = new();

    public Phone Phone { get; }
    public TestBilling Billing { get; } = new();

    public PhoneFixture()
    {
        Console.SetOut(TextWriter.Synchronized(output));
        var data = Directory.CreateTempSubdirectory("phone").FullName;
        File.WriteAllText(Path.Combine(data, "preferences.json"), """{"Launch":2}""");
        Billing.Owned.Add("category_7");
        CrossInAppBilling.Current = Billing;
        Phone = Phone.Start(MauiProgram.CreateMauiApp, data);
        SpinWait.SpinUntil(() => !Preferences.Get("FirstRunApp", true), TimeSpan.FromSeconds(10));
        StartOutput = output.ToString();
    }

    public string StartOutput { get; }

    public T Get<T>() => (T)Phone.Services.GetService(typeof(T));

    public string Output => output.ToString();

    /// <summary>
    /// Each test begins on the main page with no popup open, and reads only the output after this.
    /// </summary>
    public Phone Home()
    {
        Phone.Screen();
        while (Phone.OpenPopup != null)
            Phone.Back();
        Phone.Shell.Navigation.PopToRootAsync(false);
        Assert.StartsWith("MainPage", Phone.Screen());
        output.GetStringBuilder().Clear();
        return Phone;
    }
}

/// <summary>
/// A store whose answers only the tests give: what is owned, and whether a purchase goes through.
/// </summary>
public sealed class TestBilling : IInAppBilling
{
    public List<string> Owned { get; } = new();
    public bool Pays { get; set; }

    public Task<bool> ConnectAsync(bool throwException = false) => Task.FromResult(true);

    public Task DisconnectAsync() => Task.CompletedTask;

    public Task<InAppBillingPurchase> PurchaseAsync(string productId, ItemType itemType, string obfuscatedAccountId = null) =>
        Task.FromResult(Pays ? new InAppBillingPurchase { ProductId = productId, TransactionIdentifier = "t-" + productId, State = PurchaseState.Purchased } : null);

    public Task<IEnumerable<InAppBillingPurchase>> GetPurchasesAsync(ItemType itemType) =>
        Task.FromResult(Owned.Select(id => new InAppBillingPurchase { ProductId = id, State = PurchaseState.Purchased }));

    public Task<IEnumerable<InAppBillingProduct>> GetProductInfoAsync(ItemType itemType, params string[] productIds) =>
        Task.FromResult(Enumerable.Empty<InAppBillingProduct>());

    public Task<bool> FinalizePurchaseAsync(params string[] transactionIdentifier) => Task.FromResult(true);
}

/// <summary>
/// Finds a control on the screen by what it shows, as a person would.
/// </summary>
public static class ScreenReading
{
    public static int Find(this Phone phone, string name)
    {
        var screen = phone.Screen();
        foreach (Match match in Regex.Matches(screen, @"^\[(\d+)\] (.*?)(?: \(disabled\))?$", RegexOptions.Multiline))
        {
            var shown = match.Groups[2].Value;
            if (shown == name || shown.StartsWith(name + " ") || shown.StartsWith(name + ":"))
                return int.Parse(match.Groups[1].Value);
        }
        throw new Xunit.Sdk.XunitException($"no [{name}] on the screen:\n{screen}");
    }

    public static void Tap(this Phone phone, string name) => phone.Tap(phone.Find(name));

    public static void Type(this Phone phone, string name, string text) => phone.Type(phone.Find(name), text);

    public static void Toggle(this Phone phone, string name) => phone.Toggle(phone.Find(name));

    /// <summary>
    /// The control beside the label that names a row: the one before it, or with offset 1 the one after.
    /// </summary>
    public static int Row(this Phone phone, string label, int offset = -1)
    {
        var lines = phone.Screen().Split('\n').Select(line => line.TrimEnd('\r')).ToList();
        var row = lines.FindIndex(line => line == label);
        return int.Parse(Regex.Match(lines[row + offset], @"^\[(\d+)\]").Groups[1].Value);
    }

    public static bool Shows(this Phone phone, string text) =>
        phone.Screen().Split('\n').Any(line => line.TrimEnd('\r') == text || line.TrimEnd('\r').EndsWith("] " + text));

    public static void AddPlayers(this Phone phone, params string[] names)
    {
        foreach (var name in names)
        {
            phone.Type("editor (Player name)", name);
            phone.Tap("Add player");
        }
    }

    /// <summary>
    /// From the main page to the category page, with these players and these switches turned on.
    /// </summary>
    public static void NewGame(this Phone phone, string[] players, params string[] switches)
    {
        phone.Tap("Fast Game");
        phone.AddPlayers(players);
        foreach (var name in switches)
            phone.Toggle(name);
        phone.Tap("Play");
    }

    /// <summary>
    /// From the question page: the honest answer, the phone passed on, the answer checked, the turn ended.
    /// </summary>
    public static void PlayTurn(this Phone phone, string answer = "yes")
    {
        phone.Type("editor (Your honest answer...)", answer);
        phone.Tap("Confirm");
        phone.Tap("button");
        phone.Tap("Check answer");
        phone.Tap("End the turn");
    }
}
