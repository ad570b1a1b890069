/*
 * Drives the answer screen of a round. The constructor copies the storyteller, answering player,
 * round counter, question and last answer from the shared GameSettings, then clears that last
 * answer there. Show reveals the answer and starts a one-second countdown from TimeforReadAnswer.
 * Each time the countdown runs past zero it restarts, and one more penalty point is recorded.
 * EndTour stops the countdown and stores the penalty in GameSettings. It then opens the point page
 * or, when points are not counted, advances the round and either goes two pages back or opens the
 * summary.
 */
using Microsoft.Maui;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Pinocchio.Dialogs;
using Pinocchio.Enums;
using Pinocchio.GamePages;
using Pinocchio.GameLogic;
using Pinocchio.Popup;
using Pinocchio.Resources;
using Pinocchio.Services;

namespace Pinocchio.ViewModel;

public partial class GameAnswerViewModel : ObservableObject
{
	private readonly IRecordingPlayer _recordingPlayer;
	private readonly GameSettings _gameSettings;
	private readonly IPopupService _popupService;

	private bool _isVisableShow;
	public bool IsVisableShow
	{
		get => _isVisableShow;
		set
		{
			_isVisableShow = value;
			OnPropertyChanged(nameof(IsVisableShow));
		}
	}
	private bool _isEndEnabled;
	public bool IsEndEnabled
	{
		get => _isEndEnabled;
		set
		{
			_isEndEnabled = value;
			OnPropertyChanged(nameof(IsEndEnabled));
		}
	}

	private int? _countdown;
	public int? Countdown
	{
		get => _countdown;
		set
		{
			_countdown = value;
			OnPropertyChanged(nameof(Countdown));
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

	private string _answeringPlayer;
	public string AnsweringPlayer
	{
		get => _answeringPlayer;
		set
		{
			_answeringPlayer = value;
			OnPropertyChanged(nameof(AnsweringPlayer));
		}
	}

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
		}
	}
	/// <summary>
	/// Starts at 0 and only goes down, by one for each full countdown that runs out.
	/// </summary>
	public int MinusPointsForTime { get; set; }

	private bool _stopTimer;
	/// <summary>
	/// Stays true until the timer callback actually returns false, which happens one tick after
	/// _stopTimer is set.
	/// </summary>
	private bool _isTimerRunning;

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

	public GameAnswerViewModel(IRecordingPlayer recordingPlayer, GameTypeConverter gameTypeConverter, GameSettings gameSettings, IPopupService popupService)
	{
		_recordingPlayer = recordingPlayer;
		_gameSettings = gameSettings;
		_popupService = popupService;

		IsVisableShow = true;
		Countdown = _gameSettings.TimeforReadAnswer;
		Category = AppRes.Category + ": " + gameTypeConverter.GetNameByGameType(_gameSettings.GameType);
		AnsweringPlayer = AppRes.Player_response + " " + _gameSettings.Players[_gameSettings.AnsweringPlayer] + ":";
		MinusPointsForTime = 0;
		PlayerName = gameSettings.Players[gameSettings.StorytellerPlayer];
		// The counter wraps per player: with 3 players and Round 4, it shows 4 % 3 + 1 = 2, giving
		// "2/3".
		Round = (gameSettings.Round % gameSettings.PlayerCount + 1).ToString() + "/" + gameSettings.PlayerCount.ToString();
		Question = gameSettings.GetQuestion();
		Answer = gameSettings.LastAnswer;
		// LastAnswer is cleared once it has been copied, so the shared settings no longer hold it.
		gameSettings.LastAnswer = "";
		gameSettings.IsNextStorytellerPlayer = false;
	}

	[RelayCommand]
	public async Task Back()
	{
		// The countdown pauses while the exit question is open. The timer only checks this flag on
		// its next tick, so up to one more decrement can still happen.
		_stopTimer = true;

		_recordingPlayer.ClickButton();
		await Dialog.ShowDialogBackToMenu();
		// Staying on the page lets the countdown run on.
		if (IsEndEnabled && Shell.Current.CurrentPage is GameAnswerPage)
		{
			StartTimer();
		}
	}

	[RelayCommand]
	[Obsolete]
	private void Show()
	{
		_recordingPlayer.ShowAnswer();
		// Hides the reveal button and enables ending the round. Back restarts the timer only after
		// this flag is set.
		IsVisableShow = false;
		IsEndEnabled = true;
		StartTimer();
	}

	[Obsolete]
	private void StartTimer()
	{
		// A null countdown leaves the answer screen without any timer.
		if (Countdown == null)
			return;

		_stopTimer = false;
		// A timer stopped by Back that has not ticked since then runs on.
		if (_isTimerRunning)
			return;

		_isTimerRunning = true;
		Device.StartTimer(TimeSpan.FromSeconds(1), () =>
		{
			Countdown--;
			if (_stopTimer)
			{
				_isTimerRunning = false;
				return false;
			}

			// With TimeforReadAnswer = 10, EndTour on the player is called at 3, after seven
			// ticks. The value reaches -1 on the eleventh tick, which costs one point and resets
			// it to 10, so each lap lasts eleven seconds.
			if (Countdown == 3)
			{
				_recordingPlayer.EndTour();
			}
			if (Countdown == -1)
			{
				MinusPointsForTime--;
				Countdown = _gameSettings.TimeforReadAnswer;
			}

			return true;
		});
	}

	[RelayCommand]
	private async Task EndTour()
	{
		_stopTimer = true;
		// The penalty is copied into the shared settings before navigation, so the next page can
		// read it there.
		_gameSettings.MinusPointsForTime = MinusPointsForTime;

		_recordingPlayer.ClickButton();

		// For general knowledge, the correct answer is shown in a popup, and navigation waits for
		// the awaited popup call.
		if (_gameSettings.GameType == GameType.GeneralKnowledge)
		{
			DialogPopup dialog = new(200, AppRes.Answer, AppRes.Correct_answer + ":\n" + _gameSettings.GetCorrectAnswer(), AppRes.Ok, "");
			await _popupService.ShowPopupAsync(dialog);
		}

		if(_gameSettings.IsCountPoint)
		{
			await Shell.Current.GoToAsync(nameof(GamePointPage), false);
		}
		else
		{
			// Without point counting, the round is advanced here. LastRound is checked after the
			// advance: "../.." pops two pages to reach the earlier game page for the next round,
			// otherwise the summary opens.
			_gameSettings.NextRound();
			if (!_gameSettings.LastRound())
			{
				_gameSettings.AssignPlayersForNextRound();
				await Shell.Current.GoToAsync("../..", animate: false);
			}
			else
			{
				await Shell.Current.GoToAsync(nameof(GameSummaryPage), animate: false);
			}
		}
	}
}
