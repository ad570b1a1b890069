using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Pinocchio.Dialogs;
using Pinocchio.Enums;
using Pinocchio.GameLogic;
using Pinocchio.Models;
using Pinocchio.Services;

namespace Pinocchio.ViewModel
{
    /// <summary>
    /// The ranking at the end of each cycle, with a party challenge when Party is played.
    /// </summary>
    public partial class GameSummaryViewModel : ObservableObject
    {
        private readonly IRecordingPlayer _recordingPlayer;
        private readonly GameSettings _gameSettings;

        public List<PlayerPoints> PlayersPoints { get; }
        public bool IsChallengeVisible { get; }
        public string ChallengeTitle { get; }
        public string ChallengeDescription { get; }

        public GameSummaryViewModel(IRecordingPlayer recordingPlayer, GameSettings gameSettings, PartyService partyService)
        {
            _recordingPlayer = recordingPlayer;
            _gameSettings = gameSettings;

            _recordingPlayer.ShowRanking();
            PlayersPoints = gameSettings.PlayersPoints.OrderByDescending(x => x.Points).ToList();
            IsChallengeVisible = gameSettings.SelectedGameTypes.Contains(GameType.Party);
            if (IsChallengeVisible)
            {
                (ChallengeTitle, ChallengeDescription) = partyService.ReturnChallenge();
            }
        }

        /// <summary>
        /// The pages of the last turn, the question page and the summary lie above the first
        /// pass-the-phone page of the game; the points page is one more when points are counted.
        /// </summary>
        private string PagesAboveGameStart => _gameSettings.IsCountPoint ? "../../../../.." : "../../../..";

        [RelayCommand]
        private async Task KeepPlaying()
        {
            _recordingPlayer.ClickButton();
            _gameSettings.ClearRoundPoints();
            _gameSettings.GeneratePlayerOrderList();
            _gameSettings.AssignPlayersForNextRound();
            await Shell.Current.GoToAsync(PagesAboveGameStart, false);
        }

        [RelayCommand]
        private async Task ChangeCategories()
        {
            _recordingPlayer.ClickButton();
            await Shell.Current.GoToAsync("../" + PagesAboveGameStart, false);
        }

        [RelayCommand]
        public async Task Back()
        {
            _recordingPlayer.ClickButton();
            await Dialog.ShowDialogBackToMenu();
        }
    }
}
