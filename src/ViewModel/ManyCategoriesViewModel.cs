/*
 * Backs a page where the player picks several game categories from ten toggles and starts a mixed
 * game. Category availability is read once from the purchased-items service at construction.
 * Starting requires at least two selected categories, or else a warning popup is shown. If any of
 * three flagged categories is selected, a confirmation popup must return Yes. After that, the
 * selected indices become GameType values stored in the game settings, and the Shell moves to the
 * game-start page.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Pinocchio.Enums;
using Pinocchio.GameLogic;
using Pinocchio.Popup;
using Pinocchio.Resources;
using Pinocchio.Services;
using System.Linq;
using System.Threading.Tasks;

namespace Pinocchio.ViewModel
{
    public partial class ManyCategoriesViewModel : ObservableObject
    {
        private readonly IRecordingPlayer _recordingPlayer;
        private readonly GameSettings _gameSettings;
        private readonly IPopupService _popupService;

        /// <summary>
        /// Ten flags indexed by the numeric value of GameType, since SetGameAndMoveToNextGame casts
        /// each true flag's index to GameType.
        /// </summary>
        public bool[] SelectedCategories { get; set; }
        private bool[] _isAvailableCategories;
        public bool[] IsAvailableCategories
        {
            get => _isAvailableCategories;
            set
            {
                _isAvailableCategories = value;
                OnPropertyChanged(nameof(IsAvailableCategories));
            }
        }

        public ManyCategoriesViewModel(IRecordingPlayer recordingPlayer, GameSettings gameSettings, IPopupService popupService, PurchasedItemsService purchasedItemsService)
        {
            _recordingPlayer = recordingPlayer;
            SelectedCategories = new bool[10];
            _gameSettings = gameSettings;
            _popupService = popupService;
            IsAvailableCategories = purchasedItemsService.IsAvailableCategories;
        }

        [RelayCommand]
        async Task Back()
        {
            _recordingPlayer.ClickButton();
            await Shell.Current.GoToAsync("..");
        }

        [RelayCommand]
        async Task StartGame()
        {
            _recordingPlayer.ClickButton();

            // Zero or one selected category leads to the warning; two true flags give a count of 2
            // and pass.
            if (SelectedCategories.Where(x => x).Count() > 1)
            {
                // Selecting Age18, Party or What you can say needs an extra confirmation. Answering
                // No leaves the player on this page with the selection unchanged.
                if (SelectedCategories[(int)GameType.Age18] || SelectedCategories[(int)GameType.Party] || SelectedCategories[(int)GameType.WhatYouCanSay])
                {
                    DialogPopup popup = new(200, AppRes.Warning, AppRes.Category_warning, AppRes.Yes, AppRes.No);

                    await _popupService.ShowPopupAsync(popup);
                    if (popup.Result == AppRes.Yes)
                    {
                        await SetGameAndMoveToNextGame();
                    }
                }
                else
                {
                    await SetGameAndMoveToNextGame();
                }
            }
            else
            {
                // The popup's result is not read; the player stays on this page to change the
                // selection.
                DialogPopup popup = new(200, AppRes.Warning, AppRes.Min_2_categories, AppRes.Ok, "");

                await _popupService.ShowPopupAsync(popup);
            }
        }

        private async Task SetGameAndMoveToNextGame()
        {
            // Pairs each flag with its index, keeps the true ones and casts the index; flags true
            // at 0, 3 and 7 yield GameType values 0, 3 and 7 in that order.
            var selectedGameTypes = SelectedCategories
                        .Select((x, i) => (x, i))
                        .Where(y => y.x)
                        .Select(z => (GameType)z.i)
                        .ToList();
            // The game types are set before navigation so they are in place when the game-start
            // page loads.
            _gameSettings.InitGameType(selectedGameTypes, false);
            await Shell.Current.GoToAsync("GameStartPage");
        }
    }
}
