/*
 * Backs the start screen: each command plays the click sound through the recording player, then
 * navigates the Shell to a registered route for settings, how-to-play or game settings.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Pinocchio.Enums;
using Pinocchio.GameLogic;
using Pinocchio.Services;
using System.Threading.Tasks;

namespace Pinocchio.ViewModel
{
    public partial class MainViewModel : ObservableObject
    {
        private readonly IRecordingPlayer _recordingPlayer;
        private string _logoTextSource;
        public string LogoTextSource
        {
            get => _logoTextSource;
            set
            {
                _logoTextSource = value;
                OnPropertyChanged(nameof(LogoTextSource));
            }
        }

        public MainViewModel(IRecordingPlayer recordingPlayer, LanguageService languageService)
        {
            _recordingPlayer = recordingPlayer;
        }

        /// <summary>
        /// Settings and HowToPlay are async void, so their generated commands finish at the first
        /// await, unlike FastGame, whose Task the command can await.
        /// </summary>
        [RelayCommand]
        async void Settings()
        {
            _recordingPlayer.ClickButton();
            await Shell.Current.GoToAsync("SettingsPage");
        }

        [RelayCommand]
        async void HowToPlay()
        {
            _recordingPlayer.ClickButton();
            await Shell.Current.GoToAsync("HowToPlayPage");
        }

        [RelayCommand]
        async Task FastGame()
        {
            _recordingPlayer.ClickButton();
            await Shell.Current.GoToAsync("GameSettingsPage");
        }
    }
}
