/*
 * Collects the players and options for a new game. Names typed in one at a time, or a saved
 * group's players, go into Players, and every change to that list calls CheckPlayerCount.
 * CheckPlayerCount recomputes the counter text, its color, and whether Play and Add are enabled.
 * The time and group pickers open a popup, wait for it to close, and act only when the result is
 * one of the offered choices. Play passes the group name and list on when GroupName is set, hands
 * the list and switches to the shared GameSettings, then opens the category page.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Pinocchio.GameLogic;
using Pinocchio.MainMenuPages;
using Pinocchio.Popup;
using Pinocchio.Resources;
using Pinocchio.Services;

namespace Pinocchio.ViewModel
{
    public partial class GameSettingsViewModel : ObservableObject
    {
        /// <summary>
        /// Below this count Play stays disabled and the counter uses the orange color.
        /// </summary>
        private const int MinPlayers = 3;
        private const int MaxPlayers = 10;

        private readonly IRecordingPlayer _recordingPlayer;
        private readonly GameSettings _gameSettings;
        private readonly IGroupReader _groupReader;
        private readonly IPopupService _popupService;
        /// <summary>
        /// Round time limit in seconds, or null for none; only ChangeTimeDialog sets it, and Play
        /// passes it to InitGameSettings.
        /// </summary>
        private int? _time;

        public ObservableCollection<string> Players { get; }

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

        private string _groupName;
        public string GroupName
        {
            get => _groupName;
            set
            {
                _groupName = value;
                OnPropertyChanged(nameof(GroupName));
            }
        }

        private string _playerCount;
        public string PlayerCount
        {
            get => _playerCount;
            set
            {
                _playerCount = value;
                OnPropertyChanged(nameof(PlayerCount));
            }
        }

        private Color _playerCountColor;
        public Color PlayerCountColor
        {
            get => _playerCountColor;
            set
            {
                _playerCountColor = value;
                OnPropertyChanged(nameof(PlayerCountColor));
            }
        }

        private bool _isPlayEnabled;
        public bool IsPlayEnabled
        {
            get => _isPlayEnabled;
            set
            {
                _isPlayEnabled = value;
                OnPropertyChanged(nameof(IsPlayEnabled));
            }
        }

        private bool _isAddEnabled;
        public bool IsAddEnabled
        {
            get => _isAddEnabled;
            set
            {
                _isAddEnabled = value;
                OnPropertyChanged(nameof(IsAddEnabled));
            }
        }

        /// <summary>
        /// These raise no change notification; their values are read once, when Play runs.
        /// </summary>
        public bool IsRandomOrder { get; set; }
        public bool IsCountPoint { get; set; }
        public bool IsChangingQuestion { get; set; }

        private string _selectedTime;
        public string SelectedTime
        {
            get => _selectedTime;
            set
            {
                _selectedTime = value;
                OnPropertyChanged(nameof(SelectedTime));
            }
        }

        public GameSettingsViewModel(IRecordingPlayer recordingPlayer, GameSettings gameSettings, IGroupReader groupReader, IPopupService popupService)
        {
            _recordingPlayer = recordingPlayer;
            _gameSettings = gameSettings;
            _groupReader = groupReader;
            _popupService = popupService;
            Players = new ObservableCollection<string>();
            // Shows the no-limit label, matching _time's starting value of null.
            SelectedTime = AppRes.None;
            // With an empty list this gives "0/10", the orange color, Play disabled and Add
            // enabled.
            CheckPlayerCount();
        }

        /// <summary>
        /// A game needs a storyteller, an answering player and at least one guesser, and the list
        /// takes at most ten players.
        /// </summary>
        public void CheckPlayerCount()
        {
            PlayerCount = $"{Players.Count}/{MaxPlayers}";
            // With 2 players the count is below 3, so the OrangeDark resource is used; at 3 or
            // more, White.
            PlayerCountColor = (Color)Application.Current.Resources[Players.Count < MinPlayers ? "OrangeDark" : "White"];
            IsPlayEnabled = Players.Count >= MinPlayers;
            // With 10 players the counter reads "10/10", Add turns off and Play stays on.
            IsAddEnabled = Players.Count < MaxPlayers;
        }

        [RelayCommand]
        private async Task AddPlayer()
        {
            _recordingPlayer.ClickButton();
            // GameSettings.UpdateScore matches players by name, so a name must be unique.
            if (string.IsNullOrWhiteSpace(PlayerName) || Players.Contains(PlayerName))
            {
                // A blank name, or one already in the list (compared case-sensitively), only shows
                // this warning; the entry keeps its text.
                await _popupService.ShowPopupAsync(new DialogPopup(200, AppRes.Warning, AppRes.PlayerNameRules, AppRes.Ok));
                return;
            }
            Players.Add(PlayerName);
            // Empties the bound entry for the next name.
            PlayerName = "";
            CheckPlayerCount();
        }

        /// <summary>
        /// Takes the name directly rather than through a generated command; a name not in the list
        /// leaves Players unchanged, and the count is still recomputed.
        /// </summary>
        public void RemovePlayer(string name)
        {
            _recordingPlayer.ClickButton();
            Players.Remove(name);
            CheckPlayerCount();
        }

        [RelayCommand]
        private async Task ChangeTimeDialog()
        {
            _recordingPlayer.ClickButton();
            // options and times are parallel arrays: the picked label's index selects the seconds,
            // so index 2 gives 60.
            string[] options = [AppRes.None, "30 " + AppRes.Seconds, "1 " + AppRes.Minute, "2 " + AppRes.Minutes];
            int?[] times = [null, 30, 60, 120];
            PickerPopup popup = new(400, AppRes.Select_time, AppRes.Cancel, options);

            await _popupService.ShowPopupAsync(popup);

            // A Result that is not one of the labels gives -1, and both _time and SelectedTime
            // keep their earlier values.
            var index = Array.IndexOf(options, popup.Result);
            if (index >= 0)
            {
                _time = times[index];
                SelectedTime = popup.Result;
            }
        }

        [RelayCommand]
        private void ShowDescription(string tip)
        {
            _recordingPlayer.ClickButton();
            // Not awaited, since nothing here depends on when the tip closes.
            _popupService.ShowPopup(new DialogPopup(300, AppRes.Information, tip, AppRes.Ok));
        }

        [RelayCommand]
        private async Task SelectionGroupDialog()
        {
            _recordingPlayer.ClickButton();
            PickerPopup popup = new(400, AppRes.Select_group, AppRes.Cancel, _groupReader.Groups);

            await _popupService.ShowPopupAsync(popup);

            // Only a result that names a known group replaces the list; anything else leaves
            // Players and GroupName unchanged.
            if (_groupReader.Groups.Contains(popup.Result))
            {
                // Clearing first makes the group's players replace the current ones instead of
                // being appended.
                Players.Clear();
                _groupReader.GetPlayers(popup.Result).ForEach(Players.Add);
                GroupName = popup.Result;
                CheckPlayerCount();
            }
        }

        [RelayCommand]
        private async Task Play()
        {
            _recordingPlayer.ClickButton();
            if (!string.IsNullOrEmpty(GroupName))
            {
                // Passes the list as it is now, including names added or removed after the group
                // was loaded.
                _groupReader.AddGroups(GroupName, Players.ToList());
            }
            // ToList hands GameSettings a separate list, so later edits to Players do not reach
            // the running game.
            _gameSettings.InitGameSettings(Players.ToList(), IsRandomOrder, IsCountPoint, IsChangingQuestion, _time);
            // The false argument turns off the navigation animation.
            await Shell.Current.GoToAsync(nameof(GameCategoryPage), false);
        }

        [RelayCommand]
        private async Task Back()
        {
            _recordingPlayer.ClickButton();
            // Goes back one page on the Shell navigation stack.
            await Shell.Current.GoToAsync("..");
        }
    }
}
