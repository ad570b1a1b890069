/*
 * Shows CommunityToolkit popups on the Shell's current page, either without waiting or awaiting
 * until the popup closes.
 */
using CommunityToolkit.Maui.Views;

namespace Pinocchio.Services
{
    public class PopupService : IPopupService
    {
        public void ShowPopup(CommunityToolkit.Maui.Views.Popup popup)
        {
            Shell.Current.CurrentPage.ShowPopup(popup);
        }

        public async Task ShowPopupAsync(CommunityToolkit.Maui.Views.Popup popup)
        {
            await Shell.Current.CurrentPage.ShowPopupAsync(popup);
        }
    }
}
