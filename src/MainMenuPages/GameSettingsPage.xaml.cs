using Pinocchio.ViewModel;

namespace Pinocchio.MainMenuPages;

/// <summary>
/// The page for setting the various settings for the game before starting
/// provides an overview of the current players to play the game
/// and allows you to add and remove players as well as to further edit the existing players
/// </summary>
public partial class GameSettingsPage : ContentPage {

    readonly GameSettingsViewModel _gameSettingsViewModel;

    /// <summary>
    /// constructor for the GameSettingsPage
    /// </summary>
    /// <param name="vm">viewmodel for the GameSettingsPage</param>
    public GameSettingsPage(GameSettingsViewModel vm) {
        InitializeComponent();
        BindingContext = vm;
        // Kept in a field so handlers need not cast BindingContext back.
        _gameSettingsViewModel = vm;
    }

    /// <summary>
    /// checks the player count when navigated to in order to determine if the play button can be enabled
    /// </summary>
    /// <param name="args">mandatory argument</param>
    protected override void OnNavigatedTo(NavigatedToEventArgs args) {
        // Re-evaluated on every navigation so the play button reflects players changed on other
        // pages.
        _gameSettingsViewModel.CheckPlayerCount();
    }

    /// <summary>
    /// removes the selected player
    /// </summary>
    private void Button_RemoveClicked(object sender, EventArgs e) {
        // Casting to Button assumes the handler is only wired to buttons; a null CommandParameter
        // throws here rather than passing null to RemovePlayer.
        string? name = ((Button)sender).CommandParameter.ToString();
        _gameSettingsViewModel.RemovePlayer(name);
    }

    /// <summary>
    /// locks the play button (after clicking it)
    /// </summary>
    private void LockButton_Clicked(object sender, EventArgs e) {
        // Disabling right after the press keeps a second tap from starting the game twice.
        _gameSettingsViewModel.IsPlayEnabled = false;
    }
}
