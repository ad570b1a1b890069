/*
 * Plays the app's sound effects from packaged WAV files through Plugin.Maui.Audio. Each effect
 * gets one player, which is created on first use and cached in _activePlayer under the effect's
 * name, so later calls replay it without loading the file again. The starting volume comes from
 * preferences and is forced to 0 when sound is off. SetVolume pushes a new level to every cached
 * player.
 */
using Plugin.Maui.Audio;


namespace Pinocchio.Services
{
    public class RecordingPlayer : IRecordingPlayer
    {
        private readonly IAudioManager _audioManager;
        /// <summary>
        /// Maps an effect name to its player. Entries are never removed.
        /// </summary>
        private readonly Dictionary<string, IAudioPlayer> _activePlayer;
        public double Volume { get; private set; }

        public RecordingPlayer(IAudioManager audioManager)
        {
            var isSoundOn = Preferences.Get("SoundOn", true);
            // With SoundOn false, Volume is 0 whatever "Volume" holds. Otherwise it defaults to
            // 0.5.
            Volume = isSoundOn ? Preferences.Get("Volume", 0.5d) : 0d;
            _audioManager = audioManager;
            _activePlayer = new Dictionary<string, IAudioPlayer>();
        }

        /// <summary>
        /// Because this is async void, callers cannot await it. On the first call, playback starts
        /// only after the file has loaded.
        /// </summary>
        public async void ClickButton()
        {
            if (!_activePlayer.ContainsKey("ClickButton"))
            {
                _activePlayer["ClickButton"] = _audioManager.CreatePlayer(await FileSystem.OpenAppPackageFileAsync("button.wav"));
                _activePlayer["ClickButton"].Volume = Volume;
            }
            _activePlayer["ClickButton"].Play();
        }

        public async void ShowAnswer()
        {
            if (!_activePlayer.ContainsKey("ShowAnswer"))
            {
                _activePlayer["ShowAnswer"] = _audioManager.CreatePlayer(await FileSystem.OpenAppPackageFileAsync("start.wav"));
                _activePlayer["ShowAnswer"].Volume = Volume;
            }
            _activePlayer["ShowAnswer"].Play();
        }

        public async void AddPoint()
        {
            if (!_activePlayer.ContainsKey("AddPoint"))
            {
                _activePlayer["AddPoint"] = _audioManager.CreatePlayer(await FileSystem.OpenAppPackageFileAsync("point.wav"));
                _activePlayer["AddPoint"].Volume = Volume;
            }
            // If a point is awarded while the sound is still playing, the sound is stopped before
            // it plays again.
            if (_activePlayer["AddPoint"].IsPlaying)
            {
                _activePlayer["AddPoint"].Stop();
            }
            _activePlayer["AddPoint"].Play();
        }

        public async void ShowRanking()
        {
            if (!_activePlayer.ContainsKey("ShowRanking"))
            {
                _activePlayer["ShowRanking"] = _audioManager.CreatePlayer(await FileSystem.OpenAppPackageFileAsync("ranking.wav"));
                _activePlayer["ShowRanking"].Volume = Volume;
            }
            _activePlayer["ShowRanking"].Play();
        }

        public async void EndTour()
        {
            if (!_activePlayer.ContainsKey("EndTour"))
            {
                _activePlayer["EndTour"] = _audioManager.CreatePlayer(await FileSystem.OpenAppPackageFileAsync("time_end.wav"));
                _activePlayer["EndTour"].Volume = Volume;
            }
            _activePlayer["EndTour"].Play();
        }

        public async void VolumeTest(double volume)
        {
            if (!_activePlayer.ContainsKey("VolumeTest"))
            {
                _activePlayer["VolumeTest"] = _audioManager.CreatePlayer(await FileSystem.OpenAppPackageFileAsync("start.wav"));
            }
            // The volume is set from the argument on every call, not from Volume, so a level can
            // be heard without changing Volume.
            _activePlayer["VolumeTest"].Volume = volume;
            _activePlayer["VolumeTest"].Play();
        }

        public void SetVolume(double volume)
        {
            Volume = volume;
            // Only players that already exist are updated, and players created later read Volume
            // when they are made. This loop also overwrites the test player's last level.
            foreach (var item in _activePlayer.Values)
            {
                item.Volume = Volume;
            }
        }
    }
}
