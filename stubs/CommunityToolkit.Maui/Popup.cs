// Stand-in for CommunityToolkit.Maui's popups (the package is not served here): a popup is a view
// shown over the current page until it closes. The open popups are kept in Popup.Open, newest last,
// where the phone stand-in (stubs/Phone) shows the newest one and sends taps to it.
namespace CommunityToolkit.Maui
{
    public static class AppBuilderExtensions
    {
        public static MauiAppBuilder UseMauiCommunityToolkit(this MauiAppBuilder builder) => builder;
    }
}

namespace CommunityToolkit.Maui.Views
{
    public class Popup : ContentView
    {
        static readonly List<Popup> open = new();
        readonly TaskCompletionSource closed = new();

        public static IReadOnlyList<Popup> Open => open;

        public Size Size { get; set; }

        public Color Color { get; set; }

        public Task Closed => closed.Task;

        internal void Show(Page page)
        {
            Parent = page;
            open.Add(this);
        }

        public void Close()
        {
            if (open.Remove(this))
                closed.TrySetResult();
        }
    }

    public static class PopupExtensions
    {
        public static void ShowPopup(this Page page, Popup popup) => popup.Show(page);

        public static Task ShowPopupAsync(this Page page, Popup popup)
        {
            popup.Show(page);
            return popup.Closed;
        }
    }
}
