/*
 * Shows yes/no confirmation popups; on Yes, one returns to the root page and the other goes back
 * one page. The popup service comes in through the constructor but is kept in a static field, so a
 * Dialog must be constructed before either static method runs.
 */
using Pinocchio.Popup;
using Pinocchio.Resources;
using Pinocchio.Services;

namespace Pinocchio.Dialogs;

public class Dialog
{
    private static IPopupService _popupService;
    public Dialog(IPopupService popupService)
    {
        _popupService = popupService;
    }
    public static async Task ShowDialogBackToMenu()
    {
        var popup = new DialogPopup(200, AppRes.Return, AppRes.Do_you_want_to_exit_to_the_menu, AppRes.Yes, AppRes.No);
        await _popupService.ShowPopupAsync(popup);
        // Only a Result equal to the Yes label text navigates; any other Result leaves the page as
        // it is.
        if (popup.Result== AppRes.Yes)
        {
            await Shell.Current.Navigation.PopToRootAsync();
        }
    }
    
    public static async Task ShowDialogWarrningLoseScore()
    {
        var popup = new DialogPopup(200, AppRes.Return, AppRes.Do_you_wyou_want_back_to_setting_page, AppRes.Yes, AppRes.No);
        await _popupService.ShowPopupAsync(popup);
        if (popup.Result== AppRes.Yes)
        {
            await Shell.Current.GoToAsync("..", false);
        }
    }
}
