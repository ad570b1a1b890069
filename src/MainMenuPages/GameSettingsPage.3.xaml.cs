using Pinocchio.ViewModel;

namespace Pinocchio.MainMenuPages;

public partial class GameSettingsPage : ContentPage
{
}
