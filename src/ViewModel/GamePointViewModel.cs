/*
 * Builds the point-assignment list shown after a round and turns taps into score changes. The
 * storyteller comes first with a starting total, the answering player second, then every other
 * player in index order. Tapping another player toggles one point for them and moves the
 * storyteller's total the opposite way. The marked player ids in _playerIdPoints are shared
 * between AddPoint and Confirm. Confirm hands those ids to GameSettings, advances the round, and
 * navigates either back for another round or to the summary.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Pinocchio.Dialogs;
using Pinocchio.GameLogic;
using Pinocchio.Models;
using Pinocchio.Popup;
using Pinocchio.Resources;
using Pinocchio.Services;

namespace Pinocchio.ViewModel
{
    public partial class GamePointViewModel : ObservableObject
    {
        private readonly IRecordingPlayer _recordingPlayer;
        private readonly GameSettings _gameSettings;
        private readonly IPopupService _popupService;

        private List<PlayerPoints> _playerPoints;
        public List<PlayerPoints> PlayerPoints
        {
            get => _playerPoints;
            set
            {
                _playerPoints = value;
                OnPropertyChanged(nameof(PlayerPoints));
            }
        }
        public string Name { get; set; }
        public int MyProperty { get; set; }
        public int Points { get; set; }
        public Microsoft.Maui.Graphics.Color Color { get; set; }
        public int ClassId { get; set; }
        public int IsEnabled { get; set; }
        /// <summary>
        /// ClassIds of the players currently marked; AddPoint only adds an id that is absent, so it
        /// holds no duplicates.
        /// </summary>
        private readonly List<int> _playerIdPoints;

        public GamePointViewModel(IRecordingPlayer recordingPlayer, GameSettings gameSettings, IPopupService popupService)
        {
            _recordingPlayer = recordingPlayer;
            _gameSettings = gameSettings;
            _popupService = popupService;

            _playerIdPoints = new List<int>();
            AssingPlayer();

        }

        private void AssingPlayer()
        {
            // Storyteller's starting total, clamped at zero, e.g. 5 players and MinusPointsForTime
            // 0 give 5 - 2 + 0 = 3.
            int minus = _gameSettings.PlayerCount - 2 + _gameSettings.MinusPointsForTime;
            List<PlayerPoints> playerPoints =
            [
                new PlayerPoints(_gameSettings.Players[_gameSettings.StorytellerPlayer], minus > 0 ? minus : 0, Microsoft.Maui.Graphics.Color.FromArgb("#a2a3e5"), _gameSettings.StorytellerPlayer, false),
                new PlayerPoints(_gameSettings.Players[_gameSettings.AnsweringPlayer], 0, Microsoft.Maui.Graphics.Color.FromArgb("#a2a3e5"), _gameSettings.AnsweringPlayer, false),
            ];
            // Each remaining player's ClassId is their index in Players, which is what AddPoint
            // and UpdateScore later receive; only these entries get true as the last argument.
            for (int i = 0; i < _gameSettings.PlayerCount; i++)
            {
                if (i != _gameSettings.StorytellerPlayer && i != _gameSettings.AnsweringPlayer)
                {
                    playerPoints.Add(new PlayerPoints(_gameSettings.Players[i], 0, Microsoft.Maui.Graphics.Color.FromArgb("#4243b0"), i, true));
                }
            }
            PlayerPoints = playerPoints;
        }

        [RelayCommand]
        public void AddPoint(int classId)
        {
            // A second tap on a marked player unmarks them.
            if (_playerIdPoints.Any(x => x == classId))
            {
                _playerIdPoints.Remove(classId);
                // First throws InvalidOperationException if no entry has this ClassId.
                var playerPointsAny = PlayerPoints.First(x => x.ClassId == classId);
                playerPointsAny.Color = Microsoft.Maui.Graphics.Color.FromArgb("#4243b0");
                playerPointsAny.Points = 0;
                var storytellerPoints = PlayerPoints.First(x => x.ClassId == _gameSettings.StorytellerPlayer);
                // The point is returned only while the players still marked are fewer than the
                // starting total, so the score stays that total less one per mark, never below zero.
                if (_playerIdPoints.Count < _gameSettings.PlayerCount - 2 + _gameSettings.MinusPointsForTime)
                {
                    storytellerPoints.Points++;
                }


            }
            else
            {
                // Marking takes one point from the storyteller, but never below zero. Example with
                // a starting total of 3: marking four players gives 2, 1, 0, 0. Unmarking one
                // leaves three marks, which is not below 3, so the total stays 0. Unmarking
                // another leaves two marks, and the total returns to 1.
                _recordingPlayer.AddPoint();
                _playerIdPoints.Add(classId);
                var playerPoints = PlayerPoints.First(x => x.ClassId == classId);
                playerPoints.Color = Microsoft.Maui.Graphics.Color.FromArgb("#1c1c4a");
                playerPoints.Points = 1;
                var storytellerPoints = PlayerPoints.First(x => x.ClassId == _gameSettings.StorytellerPlayer);
                if (storytellerPoints.Points - 1 >= 0)
                {
                    storytellerPoints.Points--;
                }
            }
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
            // The score is updated before NextRound, so the marks count toward the round just
            // played; LastRound is checked after advancing.
            _gameSettings.UpdateScore(_playerIdPoints);
            _gameSettings.NextRound();
            if (!_gameSettings.LastRound())
            {
                _gameSettings.AssignPlayersForNextRound();
                // Pops three pages off the navigation stack to start the next round with the newly
                // assigned players.
                await Shell.Current.GoToAsync("../../..", false);
            }
            else
            {
                //Game summary page
                await Shell.Current.GoToAsync("GameSummaryPage", false);
            }
        }
        [RelayCommand]
        public void ShowDescription()
        {
            // The second button label is empty.
            var popup = new DialogPopup(200, AppRes.Information, AppRes.Description_assign_points, AppRes.Ok, "");
            _popupService.ShowPopup(popup);
        }
    }
}
