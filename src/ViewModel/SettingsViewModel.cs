/*
 * Backs the settings page: a sound switch, an integer volume percentage and a language choice,
 * loaded from preferences and the language service at construction. Volume is stored in
 * preferences as a fraction, so it is multiplied by 100 on load and divided by 100 for testing and
 * saving. Choosing a language from the picker popup only updates the displayed name and index.
 * Save then writes the preferences, sets the player's volume and language, and rebuilds the Shell.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Pinocchio.Enums;
using Pinocchio.Popup;
using Pinocchio.Resources;
using Pinocchio.Services;
using System.Threading.Tasks;

namespace Pinocchio.ViewModel
{
    public partial class SettingsViewModel : ObservableObject
    {
        private readonly IRecordingPlayer _recordingPlayer;
        private readonly LanguageService _languageService;
        private readonly IPopupService _popupService;
        private bool _soundOn;
        public bool SoundOn
        {
            get => _soundOn;
            set
            {
                _soundOn = value;
                OnPropertyChanged(nameof(SoundOn));
            }
        }
        public int Volume { get; set; }

        private string _selectedLanguage;
        public string SelectedLanguage
        {
            get => _selectedLanguage;
            set
            {
                _selectedLanguage = value;
                OnPropertyChanged(nameof(SelectedLanguage));
            }
        }
        public int SelectedIndex { get; set; }
        public string SelectedLanuage { get; set; }

        public SettingsViewModel(IRecordingPlayer recordingPlayer, LanguageService languageService, IPopupService popupService)
        {
            _recordingPlayer = recordingPlayer;
            SoundOn = Preferences.Get("SoundOn", true);
            // The stored fraction is scaled and truncated, so the default 0.5 becomes 50 and 0.333
            // becomes 33.
            Volume = (int)(100 * Preferences.Get("Volume", 0.5));
            _languageService = languageService;
            _popupService = popupService;
            SelectedLanguage = _languageService.GetCurrentLanguageName();
            SelectedIndex = _languageService.GetCurrentLanguage();
        }

        [RelayCommand]
        async Task Back()
        {
            _recordingPlayer.ClickButton();
            await Shell.Current.GoToAsync("..");
        }

        [RelayCommand]
        void RunVolumeTest()
        {
            // Plays at the slider's current value without saving it; 50 is passed as 0.5.
            _recordingPlayer.VolumeTest(Volume / 100d);
        }

        [RelayCommand]
        void Save()
        {
            _recordingPlayer.ClickButton();

            Preferences.Set("SoundOn", SoundOn);
            Preferences.Set("Volume", Volume / 100d);

            // With sound off the player gets volume 0 while the chosen percentage stays saved, so
            // turning sound back on restores it.
            _recordingPlayer.SetVolume(SoundOn ? Volume / 100d : 0);
            // The language is set before the Shell is replaced, so the rebuilt pages are created
            // under the new language.
            _languageService.SetLanguage((LanguageType)SelectedIndex);
            (Application.Current as App).MainPage = new AppShell();
        }

        [RelayCommand]
        async void ChangeLanguage()
        {
            var languages = new string[] { AppRes.English, AppRes.Polish };
            PickerPopup popup = new(300, AppRes.Select_laguage, AppRes.Cancel, languages);

            await _popupService.ShowPopupAsync(popup);

            var result = popup.Result;

            // Choosing Cancel returns the Cancel text, which leaves the current selection
            // untouched.
            if (result != AppRes.Cancel)
            {
                SelectedLanguage = result;
                // The index is the position in the local array, English 0 and Polish 1, and Save
                // casts it to LanguageType, so this order must match that enum's values.
                SelectedIndex = Array.IndexOf(languages, result);
            }
        }
    }
}
