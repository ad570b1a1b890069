/*
 * Runs the category selection screen. Each command first plays the click sound, except the buy and
 * many-categories commands. Starting a category may first ask for confirmation in a yes/no popup,
 * then stores that single category in the shared GameSettings and navigates to GameStartPage. The
 * other commands navigate to the buy page, to the many-categories page, or show the lose-score
 * warning dialog.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Pinocchio.Dialogs;
using Pinocchio.Enums;
using Pinocchio.GameLogic;
using Pinocchio.Models;
using Pinocchio.Popup;
using Pinocchio.Resources;
using Pinocchio.Services;

namespace Pinocchio.ViewModel
{
    public partial class GameCategoryViewModel : ObservableObject
    {
        private readonly IRecordingPlayer _recordingPlayer;
        private readonly GameSettings _gameSettings;
        private readonly IPopupService _popupService;

        /// <summary>
        /// Nine flags, one per slot on the screen; the constructor allocates them all false.
        /// </summary>
        private bool[] _isNotAvailableCategories;
        /// <summary>
        /// Change notification fires only when a whole new array is assigned; writing a single
        /// element in place raises nothing.
        /// </summary>
        public bool[] IsNotAvailableCategories
        {
            get => _isNotAvailableCategories;
            set
            {
                _isNotAvailableCategories = value;
                OnPropertyChanged(nameof(IsNotAvailableCategories));
            }
        }


        public bool MyProperty { get; set; }

        public GameCategoryViewModel(IRecordingPlayer recordingPlayer, GameSettings gameSettings, IPopupService popupService)
        {
            IsNotAvailableCategories = new bool[9];
            _recordingPlayer = recordingPlayer;
            _gameSettings = gameSettings;
            _popupService = popupService;
        }

        [RelayCommand]
        private async Task Back()
        {
            _recordingPlayer.ClickButton();
            await Dialog.ShowDialogWarrningLoseScore();
        }

        [RelayCommand]
        private async Task StartGame(string value)
        {
            _recordingPlayer.ClickButton();

            // categories with a warning

            if (int.Parse(value) == (int)GameType.Age18 ||
               int.Parse(value) == (int)GameType.Party ||
               int.Parse(value) == (int)GameType.WhatYouCanSay)
            {                
                // Only the Yes button lets the game start; No, or any other result such as closing
                // the popup, returns without changing settings.
                var popup = new DialogPopup(200, AppRes.Warning, AppRes.Category_warning, AppRes.Yes, AppRes.No);
                await _popupService.ShowPopupAsync(popup);
                if (popup.Result != AppRes.Yes)
                {
                    return;
                }
            }
            // The command parameter must be an integer string matching a GameType value, otherwise
            // int.Parse throws FormatException.
            await SetGameAndMoveToNextGame(int.Parse(value));
        }

        private async Task SetGameAndMoveToNextGame(int id)
        {
            // The settings receive a one-element list, so a game started here always has exactly
            // one category.
            _gameSettings.InitGameType(new List<GameType> { (GameType)id }, false);
            await Shell.Current.GoToAsync("GameStartPage", false);
        }

        [RelayCommand]
        private async Task BuyCategory(string value)
        {
            // The command parameter is passed through unchanged as the GameTypeValue query value.
            await Shell.Current.GoToAsync($"BuyCategoryPage?GameTypeValue={value}", false);
        }

        [RelayCommand]
        private async Task ManyCategories()
        {
            await Shell.Current.GoToAsync("ManyCategoriesPage", false);

        }

    }
}
