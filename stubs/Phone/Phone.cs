// Stand-in for the phone that hosts the app: Android with MAUI's platform layer can't run here.
// The calling thread becomes the UI thread, with a dispatcher, timers on a clock that only Wait moves,
// preferences kept as JSON in a data folder, the app package's files beside the app's assembly, and a
// browser that prints the address it opens. The screen is text: Screen() lists what a person would see,
// and Tap, Type, Toggle, Slide and Back stand in for fingers and the device's back button.
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using Microsoft.Maui.Handlers;

namespace PhoneStandIn;

public sealed class Phone
{
    Thread uiThread;
    CultureInfo culture, uiCulture;
    readonly Queue<Action> queue = new();
    readonly List<(TimeSpan due, long order, Action action)> delayed = new();
    long delayedCount;
    TimeSpan clock;
    MauiContext context;

    public IServiceProvider Services { get; private set; }
    public Window Window { get; private set; }

    public static Phone Start(Func<MauiApp> createApp, string dataDirectory)
    {
        Directory.CreateDirectory(dataDirectory);
        var phone = new Phone();
        DispatcherProvider.SetCurrent(new UiDispatcherProvider(phone));
        phone.Enter();
        SetInternal(typeof(Preferences), "SetDefault", new JsonPreferences(Path.Combine(dataDirectory, "preferences.json")));
        SetInternal(typeof(FileSystem), "SetCurrent", new PackageFileSystem(dataDirectory));
        SetInternal(typeof(Browser), "SetDefault", new PrintingBrowser());

        var mauiApp = createApp();
        phone.Services = mauiApp.Services;
        phone.context = new MauiContext(mauiApp.Services);
        var app = mauiApp.Services.GetRequiredService<IApplication>();
        app.Handler = new StandInElementHandler(phone.context);
        phone.Window = (Window)app.CreateWindow(new ActivationState(phone.context));
        ((IElement)phone.Window).Handler = new StandInElementHandler(phone.context);
        phone.Run();
        return phone;
    }

    static void SetInternal(Type type, string setter, object value) =>
        type.GetMethod(setter, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, [value]);

    /// <summary>
    /// Reads commands from standard input, one to a line, and prints the screen after each.
    /// </summary>
    public static void RunConsole(Func<MauiApp> createApp)
    {
        var phone = Start(createApp, Environment.GetEnvironmentVariable("APP_DATA") ?? "appdata");
        Console.WriteLine(phone.Screen());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith('#'))
                continue;
            Console.WriteLine("> " + line);
            var words = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            int Number() => int.Parse(words[1], CultureInfo.InvariantCulture);
            try
            {
                switch (words[0])
                {
                    case "quit": return;
                    case "tap": phone.Tap(Number()); break;
                    case "type": phone.Type(Number(), words.Length > 2 ? words[2] : ""); break;
                    case "toggle": phone.Toggle(Number()); break;
                    case "slide": phone.Slide(Number(), double.Parse(words[2], CultureInfo.InvariantCulture)); break;
                    case "back": phone.Back(); break;
                    case "wait": phone.Wait(TimeSpan.FromSeconds(double.Parse(words[1], CultureInfo.InvariantCulture))); break;
                    default: throw new NoSuchControlException("commands: tap N, type N TEXT, toggle N, slide N VALUE, back, wait SECONDS, quit");
                }
            }
            catch (Exception e) when (e is NoSuchControlException or FormatException or IndexOutOfRangeException)
            {
                Console.WriteLine(e.Message);
                continue;
            }
            Console.WriteLine(phone.Screen());
        }
    }

    public Shell Shell => Window.Page as Shell;

    public Page CurrentPage => Shell?.CurrentPage ?? Window.Page;

    public CommunityToolkit.Maui.Views.Popup OpenPopup => CommunityToolkit.Maui.Views.Popup.Open.LastOrDefault();

    public string Screen()
    {
        Enter();
        Run();
        var text = new StringBuilder(CurrentPage?.GetType().Name);
        var popup = OpenPopup;
        if (popup != null)
            text.Append(" + ").Append(popup.GetType().Name);
        text.AppendLine();
        var number = 0;
        foreach (var (element, reached) in Visible(popup ?? (Element)CurrentPage))
        {
            var line = Describe(element, out var control);
            if (control && reached)
                line = $"[{++number}] {line}";
            if (line != null)
                text.AppendLine(element is VisualElement view && !IsEnabled(view) ? line + " (disabled)" : line);
        }
        return text.ToString().TrimEnd();
    }

    public void Tap(int n) => Use<IButton>(n, button =>
    {
        button.Pressed();
        button.Released();
        button.Clicked();
    });

    public void Type(int n, string text) => Use<InputView>(n, input => input.Text = text);

    public void Toggle(int n) => Use<VisualElement>(n, control =>
    {
        switch (control)
        {
            case Switch toggle: toggle.IsToggled = !toggle.IsToggled; break;
            case CheckBox box: box.IsChecked = !box.IsChecked; break;
            default: throw new NoSuchControlException($"[{n}] is not a switch");
        }
    });

    public void Slide(int n, double value) => Use<Slider>(n, slider => slider.Value = value);

    /// <summary>
    /// A finger on control [n]; a disabled control does not answer.
    /// </summary>
    void Use<T>(int n, Action<T> use)
    {
        Enter();
        var control = Control<T>(n);
        if (!IsEnabled((VisualElement)(object)control))
        {
            Console.WriteLine($"[phone] [{n}] is disabled");
            return;
        }
        use(control);
        Run();
    }

    /// <summary>
    /// The device's back button: it closes an open popup with no result, or else goes to the window.
    /// </summary>
    public void Back()
    {
        Enter();
        if (OpenPopup is { } popup)
            popup.Close();
        else
            ((IWindow)Window).BackButtonClicked();
        Run();
    }

    /// <summary>
    /// Moves the phone's clock on, running what falls due on the way.
    /// </summary>
    public void Wait(TimeSpan time)
    {
        Enter();
        var end = clock + time;
        Run();
        while (true)
        {
            (TimeSpan due, long order, Action action) next;
            lock (queue)
            {
                if (delayed.Count == 0 || delayed.Min().due > end)
                    break;
                next = delayed.Min();
                delayed.Remove(next);
            }
            clock = next.due;
            next.action();
            Run();
        }
        clock = end;
    }

    /// <summary>
    /// The thread that works the phone is its UI thread; a test runner may hand each test another one.
    /// </summary>
    void Enter()
    {
        uiThread = Thread.CurrentThread;
        SynchronizationContext.SetSynchronizationContext(new UiSynchronizationContext(this));
        if (culture != null)
            (CultureInfo.CurrentCulture, CultureInfo.CurrentUICulture) = (culture, uiCulture);
    }

    /// <summary>
    /// Runs the UI queue until nothing is left to run. An exception that the app leaves unhandled
    /// ends the run, as it would crash the app on the phone.
    /// </summary>
    void Run()
    {
        while (true)
        {
            Action next;
            lock (queue)
                queue.TryDequeue(out next);
            if (next != null)
                next();
            else if (!AttachNewShell())
                break;
        }
        (culture, uiCulture) = (CultureInfo.CurrentCulture, CultureInfo.CurrentUICulture);
    }

    /// <summary>
    /// A Shell creates its pages from the app's services through its handler's context, so a Shell
    /// that the app puts in gets a handler, and its first page is made.
    /// </summary>
    bool AttachNewShell()
    {
        if (Shell is not { Handler: null } shell)
            return false;
        shell.Handler = new StandInViewHandler(context);
        ((IShellContentController)shell.CurrentItem.CurrentItem.CurrentItem).GetOrCreateContent();
        return true;
    }

    void Post(Action action)
    {
        lock (queue)
            queue.Enqueue(action);
    }

    void PostDelayed(TimeSpan delay, Action action)
    {
        lock (queue)
            delayed.Add((clock + delay, delayedCount++, action));
    }

    T Control<T>(int n)
    {
        Run();
        var number = 0;
        foreach (var (element, reached) in Visible(OpenPopup ?? (Element)CurrentPage))
        {
            Describe(element, out var isControl);
            if (isControl && reached && ++number == n)
                return element is T control ? control : throw new NoSuchControlException($"[{n}] is not a {typeof(T).Name}");
        }
        throw new NoSuchControlException($"no control [{n}] on the screen");
    }

    public sealed class NoSuchControlException(string message) : Exception(message);

    static bool IsEnabled(VisualElement view)
    {
        for (Element element = view; element != null; element = element.Parent)
            if (element is VisualElement { IsEnabled: false })
                return false;
        return true;
    }

    /// <summary>
    /// The elements that can be seen, in order, and whether a finger reaches them; a ListView shows the
    /// rows made from its template. In a Grid, a later visible sibling that spans and fills all of an
    /// earlier child's cells covers it: a Button or an ImageButton takes its taps, and a background hides it.
    /// </summary>
    static IEnumerable<(Element element, bool reached)> Visible(Element element, bool reached = true)
    {
        if (element is null || element is VisualElement { IsVisible: false })
            yield break;
        yield return (element, reached);
        IEnumerable<Element> children = element switch
        {
            ListView list => ((ITemplatedItemsView<Cell>)list).TemplatedItems.OfType<ViewCell>().Select(cell => (Element)cell.View),
            _ => ((IVisualTreeElement)element).GetVisualChildren().OfType<Element>()
        };
        var siblings = children.ToList();
        for (var i = 0; i < siblings.Count; i++)
        {
            var covers = element is Grid grid && siblings[i] is View under
                ? siblings.Skip(i + 1).OfType<View>().Where(over => over.IsVisible && Covers(grid, over, under)).ToList()
                : [];
            if (covers.Any(HasBackground))
                continue;
            foreach (var visible in Visible(siblings[i], reached && !covers.Any(over => over is Button or ImageButton)))
                yield return visible;
        }
    }

    static bool Covers(Grid grid, View over, View under) =>
        over.HorizontalOptions.Alignment == LayoutAlignment.Fill && over.VerticalOptions.Alignment == LayoutAlignment.Fill
        && Spans(over, under, Grid.GetRow, Grid.GetRowSpan, grid.RowDefinitions.Count)
        && Spans(over, under, Grid.GetColumn, Grid.GetColumnSpan, grid.ColumnDefinitions.Count);

    /// <summary>
    /// Whether over's cells on one axis hold all of under's; a grid lays what lies past its last cell in it.
    /// </summary>
    static bool Spans(View over, View under, Func<BindableObject, int> start, Func<BindableObject, int> span, int cells)
    {
        var last = Math.Max(cells, 1) - 1;
        int First(View view) => Math.Min(start(view), last);
        int Last(View view) => Math.Min(start(view) + span(view) - 1, last);
        return First(over) <= First(under) && Last(under) <= Last(over);
    }

    static bool HasBackground(View view) =>
        view.BackgroundColor is { Alpha: > 0 } || view.Background is not (null or SolidColorBrush { Color: null or { Alpha: 0 } });

    /// <summary>
    /// What an element shows, and whether it is a control that a finger can use.
    /// </summary>
    static string Describe(Element element, out bool control)
    {
        control = element is Button or ImageButton or InputView or Switch or CheckBox or Slider;
        switch (element)
        {
            case Label label:
                var text = label.FormattedText?.ToString() ?? label.Text;
                return string.IsNullOrEmpty(text) ? null : text;
            case Button button:
                return Name(button, button.Text, button.ImageSource);
            case ImageButton imageButton:
                return Name(imageButton, null, imageButton.Source);
            case InputView input:
                return $"{input.GetType().Name.ToLowerInvariant()} ({input.Placeholder}): {input.Text}";
            case Switch toggle:
                return $"{Name(toggle, null, null)} {(toggle.IsToggled ? "on" : "off")}";
            case CheckBox box:
                return $"check box {(box.IsChecked ? "on" : "off")}";
            case Slider slider:
                return $"{Name(slider, null, null)} {slider.Value.ToString(CultureInfo.InvariantCulture)}";
            case Image image:
                return $"image {Source(image.Source)}";
            case WebView web:
                return $"web view {(web.Source as UrlWebViewSource)?.Url}";
            default:
                return null;
        }
    }

    static string Name(VisualElement control, string text, ImageSource image)
    {
        if (!string.IsNullOrEmpty(text))
            return text;
        var name = AutomationProperties.GetName(control);
        if (string.IsNullOrEmpty(name))
            name = SemanticProperties.GetDescription(control);
        if (string.IsNullOrEmpty(name))
            name = Source(image);
        return string.IsNullOrEmpty(name) ? control.GetType().Name.ToLowerInvariant() : name;
    }

    static string Source(ImageSource source) => source switch
    {
        FileImageSource file => file.File,
        UriImageSource uri => uri.Uri?.ToString(),
        _ => ""
    };

    sealed class UiDispatcherProvider(Phone phone) : IDispatcherProvider
    {
        readonly UiDispatcher dispatcher = new(phone);

        public IDispatcher GetForCurrentThread() => dispatcher;
    }

    sealed class UiDispatcher(Phone phone) : IDispatcher
    {
        public bool IsDispatchRequired => Thread.CurrentThread != phone.uiThread;

        public bool Dispatch(Action action)
        {
            phone.Post(action);
            return true;
        }

        public bool DispatchDelayed(TimeSpan delay, Action action)
        {
            phone.PostDelayed(delay, action);
            return true;
        }

        public IDispatcherTimer CreateTimer() => new UiTimer(phone);
    }

    /// <summary>
    /// Ticks on the UI queue, at the phone clock's pace.
    /// </summary>
    sealed class UiTimer(Phone phone) : IDispatcherTimer
    {
        int generation;

        public TimeSpan Interval { get; set; }
        public bool IsRepeating { get; set; } = true;
        public bool IsRunning { get; private set; }
        public event EventHandler Tick;

        public void Start()
        {
            IsRunning = true;
            Schedule(++generation);
        }

        public void Stop()
        {
            IsRunning = false;
            generation++;
        }

        void Schedule(int started) => phone.PostDelayed(Interval, () =>
        {
            if (started != generation)
                return;
            if (!IsRepeating)
                IsRunning = false;
            Tick?.Invoke(this, EventArgs.Empty);
            if (IsRunning && started == generation)
                Schedule(started);
        });
    }

    sealed class UiSynchronizationContext(Phone phone) : SynchronizationContext
    {
        public override void Post(SendOrPostCallback callback, object state) => phone.Post(() => callback(state));

        public override SynchronizationContext CreateCopy() => this;
    }

    /// <summary>
    /// Preferences kept as JSON in one file, safe to use from any thread.
    /// </summary>
    sealed class JsonPreferences(string path) : IPreferences
    {
        readonly JsonObject values = File.Exists(path) ? JsonNode.Parse(File.ReadAllText(path)).AsObject() : new JsonObject();

        public bool ContainsKey(string key, string sharedName = null)
        {
            lock (values)
                return values.ContainsKey(key);
        }

        public void Remove(string key, string sharedName = null)
        {
            lock (values)
            {
                values.Remove(key);
                Save();
            }
        }

        public void Clear(string sharedName = null)
        {
            lock (values)
            {
                values.Clear();
                Save();
            }
        }

        public void Set<T>(string key, T value, string sharedName = null)
        {
            lock (values)
            {
                values[key] = JsonSerializer.SerializeToNode(value);
                Save();
            }
        }

        public T Get<T>(string key, T defaultValue, string sharedName = null)
        {
            lock (values)
                return values.TryGetPropertyValue(key, out var value) ? value.Deserialize<T>() : defaultValue;
        }

        void Save() => File.WriteAllText(path, values.ToJsonString());
    }

    /// <summary>
    /// The app package's files are those copied beside the app's assembly.
    /// </summary>
    sealed class PackageFileSystem(string dataDirectory) : IFileSystem
    {
        public string CacheDirectory => Path.Combine(dataDirectory, "cache");

        public string AppDataDirectory => dataDirectory;

        public Task<Stream> OpenAppPackageFileAsync(string filename) =>
            Task.FromResult<Stream>(File.OpenRead(Path.Combine(AppContext.BaseDirectory, filename)));

        public Task<bool> AppPackageFileExistsAsync(string filename) =>
            Task.FromResult(File.Exists(Path.Combine(AppContext.BaseDirectory, filename)));
    }

    sealed class PrintingBrowser : IBrowser
    {
        public Task<bool> OpenAsync(Uri uri, BrowserLaunchOptions options)
        {
            Console.WriteLine($"[browser] {uri}");
            return Task.FromResult(true);
        }
    }

    /// <summary>
    /// A handler carries the MauiContext through which Shell creates pages from the app's services;
    /// there is no platform view behind it.
    /// </summary>
    sealed class StandInElementHandler : ElementHandler<IElement, object>
    {
        public StandInElementHandler(IMauiContext context) : base(new PropertyMapper<IElement, StandInElementHandler>()) =>
            SetMauiContext(context);

        protected override object CreatePlatformElement() => new();
    }

    sealed class StandInViewHandler : ViewHandler<IView, object>
    {
        public StandInViewHandler(IMauiContext context) : base(new PropertyMapper<IView, StandInViewHandler>()) =>
            SetMauiContext(context);

        protected override object CreatePlatformView() => new();
    }
}
