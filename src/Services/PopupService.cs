using CommunityToolkit.Maui.Views;

namespace Pinocchio.Services
{
    public class PopupService : IPopupService
    {
        public void ShowPopup(Popup popup)
        {
            Shell.Current.CurrentPage.ShowPopup(popup);
        }

        public async Task ShowPopupAsync(Popup popup)
        {
            await Shell.Current.CurrentPage.ShowPopupAsync(popup);
        }
    }
}
