/*
 * Shows a CommunityToolkit popup, in synchronous and Task-returning forms.
 */
namespace Pinocchio.Services;

public interface IPopupService
{
    public void ShowPopup(CommunityToolkit.Maui.Views.Popup popup);
    
    public Task ShowPopupAsync(CommunityToolkit.Maui.Views.Popup popup);
}
