using Microsoft.Extensions.Logging;
using Pinocchio.GameLogic;
using Pinocchio.ViewModel;
using Plugin.Maui.Audio;

namespace Pinocchio.GamePages;

/// <summary>
/// Page shown when the turn passes to the next player.
/// </summary>
public partial class GameStartPage : ContentPage
{
    // Fields
    private readonly GameStartViewModel _gameStartViewModel;
    private readonly GameSettings _gameSettings;

    /// <summary>
    /// Constructor
    /// </summary>
    public GameStartPage(GameStartViewModel vm, GameSettings gameSettings)
    {
        InitializeComponent();
        BindingContext = vm;
        // Kept alongside BindingContext so the typed view model can be used without a cast.
        _gameStartViewModel = vm;
        _gameSettings = gameSettings;
    }

    /// <summary>
    /// Sets the name shown on the page
    /// </summary>
    protected override void OnNavigatedTo(NavigatedToEventArgs args)
    {
        // Reads IsNextStorytellerPlayer to pick which index into Players is shown. It runs on
        // every navigation to this page, so the name is refreshed each turn.
        _gameStartViewModel.NextPlayer = _gameSettings.Players[_gameSettings.IsNextStorytellerPlayer ? _gameSettings.StorytellerPlayer : _gameSettings.AnsweringPlayer];
    }

    /// <summary>
    /// Navigates back if the hardware back button is pressed
    /// </summary>
    protected override bool OnBackButtonPressed()
    {
        // Returning true stops the platform from closing the app or popping the page itself.
        // Back() is async but this override must return synchronously, so it is dispatched and not
        // awaited.
        Dispatcher.Dispatch(async () =>
        {
            await _gameStartViewModel.Back();
        });
        return true;
    }
}
