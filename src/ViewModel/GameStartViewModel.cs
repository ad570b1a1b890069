using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Pinocchio.Dialogs;
using Pinocchio.GamePages;
using Pinocchio.GameLogic;
using Pinocchio.Services;

namespace Pinocchio.ViewModel
{
    /// <summary>
    /// Passing the phone: shows who takes it next, and a tap goes on to that player's page.
    /// </summary>
    public partial class GameStartViewModel : ObservableObject
    {
        private readonly IRecordingPlayer _recordingPlayer;
        private readonly GameSettings _gameSettings;

        private string _nextPlayer;
        public string NextPlayer
        {
            get => _nextPlayer;
            set
            {
                _nextPlayer = value;
                OnPropertyChanged(nameof(NextPlayer));
            }
        }

        public GameStartViewModel(IRecordingPlayer recordingPlayer, GameSettings gameSettings)
        {
            _recordingPlayer = recordingPlayer;
            _gameSettings = gameSettings;
        }

        [RelayCommand]
        private async Task Confirm()
        {
            _recordingPlayer.ClickButton();
            // The question page sets the flag, so the storyteller's turn comes after it.
            await Shell.Current.GoToAsync(_gameSettings.IsNextStorytellerPlayer ? nameof(GameAnswerPage) : nameof(GameQuestionPage), false);
        }

        public async Task Back()
        {
            _recordingPlayer.ClickButton();
            await Dialog.ShowDialogBackToMenu();
        }
    }
}
