/*
 * Backs the screen offered for a category the player does not own. Shell passes the category
 * number as the GameTypeValue query string, and that value sets the displayed name, image and
 * description. The WatchAd and BuyCategory paths both give the shared GameSettings only this
 * category and then open GameStartPage. InitGameType gets true on the WatchAd path and false on
 * the purchase path. BuyVip only records the purchase, and Back returns to the previous page.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Pinocchio.Enums;
using Pinocchio.GamePages;
using Pinocchio.GameLogic;
using Pinocchio.MainMenuPages;
using Pinocchio.Resources;
using Pinocchio.Services;
using Pinocchio.Popup;

namespace Pinocchio.ViewModel;

[QueryProperty("GameTypeValue", "GameTypeValue")]
public partial class BuyCategoryViewModel : ObservableObject
{
	private readonly IRecordingPlayer _recordingPlayer;
	private readonly GameTypeConverter _gameTypeConverter;
	private readonly GameSettings _gameSettings;
	private readonly PurchasedItemsService _purchasedItemsService;
	private readonly PurchasService _purchasAndroid;
	private readonly IPopupService _popupService;

	public string GameTypeValue
	{
		set
		{
			// The query value must be the enum's integer as text: for example, "3" becomes
			// (GameType)3, and a non-numeric value makes int.Parse throw. The converter then
			// supplies the three display strings for that category.
			GameType gameType = (GameType)int.Parse(value);
			GameType = gameType;
			CategoryName = _gameTypeConverter.GetNameByGameType(gameType);
			CategoryImagePath = _gameTypeConverter.GetPhotoByGameType(gameType);
			CategoryDescription = _gameTypeConverter.GetDescriptionByGameType(gameType);
		}
	}

	private string _categoryImagePath;
	public string CategoryImagePath
	{
		get => _categoryImagePath;
		set
		{
			_categoryImagePath = value;
			OnPropertyChanged(nameof(CategoryImagePath));
		}
	}
	private string _categoryName;
	public string CategoryName
	{
		get => _categoryName;
		set
		{
			_categoryName = value;
			OnPropertyChanged(nameof(CategoryName));
		}
	}

	private string _categoryDescription;
	public string CategoryDescription
	{
		get => _categoryDescription;
		set
		{
			_categoryDescription = value;
			OnPropertyChanged(nameof(CategoryDescription));
		}
	}

	private GameType _gameType;
	/// <summary>
	/// Unlike the display properties, this setter raises no change notification.
	/// </summary>
	public GameType GameType
	{
		get => _gameType;
		set
		{
			_gameType = value;
		}
	}

	public BuyCategoryViewModel(IRecordingPlayer recordingPlayer, GameTypeConverter gameTypeConverter, GameSettings gameSettings, PurchasedItemsService purchasedItemsService, PurchasService purchasAndroid, IPopupService popupService)
	{
		_recordingPlayer = recordingPlayer;
		_gameTypeConverter = gameTypeConverter;
		_gameSettings = gameSettings;
		_purchasedItemsService = purchasedItemsService;
		_purchasAndroid = purchasAndroid;
		_popupService = popupService;
	}

	[RelayCommand]
	public async void WatchAd()
	{
		// These three categories first ask for confirmation in a warning popup. Any result other
		// than the Yes text cancels, and GameSettings is left untouched.
		if (GameType == GameType.Age18 || GameType == GameType.Party || GameType == GameType.WhatYouCanSay)
		{
			DialogPopup popup = new(200, AppRes.Warning, AppRes.Category_warning, AppRes.Yes, AppRes.No);
			await _popupService.ShowPopupAsync(popup);
			if (popup.Result != AppRes.Yes)
				return;
		}

		_gameSettings.InitGameType([GameType], true);
		await Shell.Current.GoToAsync(nameof(GameStartPage), animate: false);
	}

	[RelayCommand]
	public async void BuyCategory()
	{
		// The product id is "category_" plus the enum number, for example category_3. Nothing
		// happens when StartShopping returns false.
		if (await _purchasAndroid.StartShopping("category_" + (int)GameType))
		{
			_purchasedItemsService.AddCategorie(GameType);
			// This page is popped before GameStartPage is pushed, so the start page takes this
			// page's place in the navigation stack.
			await Shell.Current.GoToAsync("..", animate: false);
			_gameSettings.InitGameType([GameType], false);
			await Shell.Current.GoToAsync(nameof(GameStartPage), animate: false);
		}
	}

	[RelayCommand]
	public async void BuyVip()
	{
		if (await _purchasAndroid.StartShopping("vip"))
		{
			// Only the VIP purchase is recorded. The page stays open and no game is started.
			_purchasedItemsService.AddVip();
		}
	}

	[RelayCommand]
	public async Task Back()
	{
		_recordingPlayer.ClickButton();

		await Shell.Current.GoToAsync("..", animate: false);
	}
}
