/*
 * Backs a help page with five collapsible description sections and an embedded video whose source
 * depends on the stored "Language" preference. Toggling a section flips its visibility flag and
 * its arrow rotation together, then raises change notifications for both arrays. The video command
 * asks for confirmation through the popup service and, on Yes, opens the matching watch page in
 * the system browser.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Pinocchio.Popup;
using Pinocchio.Resources;
using Pinocchio.Services;
using System.Linq;
using System.Threading.Tasks;

namespace Pinocchio.ViewModel
{
    public partial class HowToPlayViewModel : ObservableObject
    {
        private readonly IRecordingPlayer _recordingPlayer;
        private readonly IPopupService _popupService;

        #region ANIMATION
        /// <summary>
        /// One flag per section, indexed by the command parameter; five entries, all false at
        /// start.
        /// </summary>
        public bool[] IsDescryptionVisable { get; set; }
        /// <summary>
        /// Arrow angle per section, kept in step with the flag: 0 when collapsed, 180 when
        /// expanded.
        /// </summary>
        public int[] ArrowsRotation { get; set; }
        #endregion

        #region YOUTUBE
        private string _youTubeSource;
        public string YouTubeSource
        {
            get => _youTubeSource;
            set
            {
                _youTubeSource = value;
                OnPropertyChanged(nameof(YouTubeSource));
            }
        }
        #endregion

        public HowToPlayViewModel(IRecordingPlayer recordingPlayer, IPopupService popupService)
        {
            // Any stored language other than "en" selects the second video.
            YouTubeSource = Preferences.Get("Language", "en") == "en" ?
                "https://www.youtube.com/embed/_yx0a4CHcMs" : "https://www.youtube.com/embed/M5pbe3LCP8U";
            _recordingPlayer = recordingPlayer;
            ArrowsRotation = Enumerable.Repeat(0, 5).ToArray();
            IsDescryptionVisable = new bool[5];
            _popupService = popupService;
        }

        [RelayCommand]
        async Task Back()
        {
            _recordingPlayer.ClickButton();
            await Shell.Current.GoToAsync("..");
        }

        [RelayCommand]
        void VisableDescryption(string descryptionNumber)
        {
            // The parameter arrives as text such as "3"; non-numeric text makes int.Parse throw,
            // and a value outside 0 to 4 throws when the arrays are indexed.
            int descryption = int.Parse(descryptionNumber);

            if (IsDescryptionVisable[descryption])
            {
                ArrowsRotation[descryption] = 0;
                IsDescryptionVisable[descryption] = false;
            }
            else
            {
                ArrowsRotation[descryption] = 180;
                IsDescryptionVisable[descryption] = true;
            }

            // Writing an array element notifies no binding, so both array properties are announced
            // as changed to make the view read them again.
            OnPropertyChanged(nameof(ArrowsRotation));
            OnPropertyChanged(nameof(IsDescryptionVisable));
        }

        [RelayCommand]
        async Task GoToYouTube()
        {
            DialogPopup popup = new(200, AppRes.Information, AppRes.Watch_on_yt, AppRes.Yes, AppRes.No);

            await _popupService.ShowPopupAsync(popup);

            // The popup reports the chosen button's text, so it is compared with the localized Yes
            // string.
            if (popup.Result == AppRes.Yes)
            {
                try
                {
                    Uri url = new(Preferences.Get("Language", "en") == "en" ?
                        "https://www.youtube.com/watch?v=_yx0a4CHcMs" : "https://www.youtube.com/watch?v=M5pbe3LCP8U");

                    // Any exception from building the URI or opening the browser is caught and
                    // ignored, leaving the user on this page.
                    await Browser.Default.OpenAsync(url);
                }
                catch (Exception)
                {
                }
            }
        }
    }
}
