/*
 * Drives the question screen for the answering player. OnNavigatedTo must run on each arrival: it
 * resets both buttons, fills the category, player and round labels, and fetches a question from
 * GameSettings. The Answer setter keeps Confirm enabled only while the text is non-empty. Confirm
 * stores the answer in GameSettings.LastAnswer, moves to GameStartPage, then clears the field.
 * ChangeQuestion swaps the question at most once per visit, because it disables itself and only
 * OnNavigatedTo re-enables it.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Pinocchio.Dialogs;
using Pinocchio.Enums;
using Pinocchio.GameLogic;
using Pinocchio.Resources;
using Pinocchio.Services;

namespace Pinocchio.ViewModel
{
    public partial class GameQuestionViewModel : ObservableObject
    {
        private readonly IRecordingPlayer _recordingPlayer;
        private readonly GameSettings _gameSettings;
        private readonly IPopupService _popupService;
        private readonly GameTypeConverter _gameTypeConverter;

        private string _question;
        public string Question
        {
            get => _question;
            set
            {
                _question = value;
                OnPropertyChanged(nameof(Question));
            }
        }

        private string _answer;
        public string Answer
        {
            get => _answer;
            set
            {
                _answer = value;
                OnPropertyChanged(nameof(Answer));
                // Runs on every assignment, so the clears in Confirm and ChangeQuestion also
                // disable Confirm.
                SetConfirmButtonEnabled();

            }
        }

        private bool _isChangingQuestionVisable;
        public bool IsChangingQuestionVisable
        {
            get => _isChangingQuestionVisable;
            set
            {
                _isChangingQuestionVisable = value;
                OnPropertyChanged(nameof(IsChangingQuestionVisable));
            }
        }

        private bool _isChangingQuestionEnable;
        public bool IsChangingQuestionEnable
        {
            get => _isChangingQuestionEnable;
            set
            {
                _isChangingQuestionEnable = value;
                OnPropertyChanged(nameof(IsChangingQuestionEnable));
            }
        }

        private bool _isConfirmEnabled;
        public bool IsConfirmEnabled
        {
            get => _isConfirmEnabled;
            set
            {
                _isConfirmEnabled = value;
                OnPropertyChanged(nameof(IsConfirmEnabled));
            }
        }

        private string _category;
        public string Category
        {
            get => _category;
            set
            {
                _category = value;
                OnPropertyChanged(nameof(Category));
            }
        }

        private string _playerName;
        public string PlayerName
        {
            get => _playerName;
            set
            {
                _playerName = value;
                OnPropertyChanged(nameof(PlayerName));
            }
        }

        private string _round;
        public string Round
        {
            get => _round;
            set
            {
                _round = value;
                OnPropertyChanged(nameof(Round));
            }
        }

        public GameQuestionViewModel(IRecordingPlayer recordingPlayer, GameSettings gameSettings, IPopupService popupService, GameTypeConverter gameTypeConverter)
        {
            _gameTypeConverter = gameTypeConverter;
            _recordingPlayer = recordingPlayer;
            _gameSettings = gameSettings;
            _popupService = popupService;
            // Visibility of the change-question button is read once here; OnNavigatedTo does not
            // refresh it, so later changes to the setting are not seen by this instance.
            IsChangingQuestionVisable = gameSettings.IsChangingQuestion;
        }
        public void OnNavigatedTo()
        {
            IsConfirmEnabled = false;
            IsChangingQuestionEnable = true;
            Category = $"{AppRes.Category}: {_gameTypeConverter.GetNameByGameType(_gameSettings.GameType)}";
            PlayerName = _gameSettings.Players[_gameSettings.AnsweringPlayer];
            // Shows the position within the current cycle of players, e.g. Round 7 with 3 players
            // gives 7 % 3 + 1 = 2, shown as "2/3". A PlayerCount of zero throws
            // DivideByZeroException.
            Round = $"{_gameSettings.Round % _gameSettings.PlayerCount + 1}/{_gameSettings.PlayerCount}";
            Question = _gameSettings.GetQuestion();
            // This flag is set to true on every arrival at this screen.
            _gameSettings.IsNextStorytellerPlayer = true;
        }

        private void SetConfirmButtonEnabled()
        {
            // Null and empty text both leave Confirm disabled.
            if(_answer is not null && _answer.Length > 0)
            {
                IsConfirmEnabled = true;
                return;
            }
            IsConfirmEnabled = false;

        }
        [RelayCommand]
        public async Task Back()
        {
            _recordingPlayer.ClickButton();
            await Dialog.ShowDialogBackToMenu();

        }

        [RelayCommand]
        private async Task Confirm()
        {
            _recordingPlayer.ClickButton();
            // An empty answer does nothing beyond the click sound, even if the command is invoked
            // while the button is disabled.
            if (!string.IsNullOrEmpty(Answer))
            {
                _gameSettings.LastAnswer = Answer;
                await Shell.Current.GoToAsync("GameStartPage", false);
                // Clearing after the awaited navigation leaves the field empty and Confirm
                // disabled for the next visit.
                Answer = "";
            }

        }

        [RelayCommand]
        private void ChangeQuestion()
        {
            // Disabled before fetching, so only one change is allowed until the next
            // OnNavigatedTo.
            IsChangingQuestionEnable = false;
            // Any typed answer belonged to the old question, so it is discarded.
            Answer = "";
            Question = _gameSettings.ChangeQuestion();
        }

    }
}
