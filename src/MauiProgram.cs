/*
 * Builds the MAUI app: it registers the App root and the community toolkit, gives five font files
 * their aliases, then fills the service container. Pages and their view models are transient, so
 * each resolution builds a fresh instance, except MainViewModel, which is a singleton. Game state,
 * audio, question and group reading, purchase and popup services are singletons shared by every
 * view model that asks for them. That sharing is how choices made on one page reach the next.
 */
using CommunityToolkit.Maui;
using Pinocchio.Dialogs;
using Pinocchio.Enums;
using Pinocchio.GamePages;
using Pinocchio.GameLogic;
using Pinocchio.MainMenuPages;
using Pinocchio.Services;
using Pinocchio.ShopPages;
using Pinocchio.ViewModel;
using Plugin.InAppBilling;
using Plugin.Maui.Audio;
using Plugin.StoreReview;

namespace Pinocchio;

public static class MauiProgram
{
	public static MauiApp CreateMauiApp()
	{
		var builder = MauiApp.CreateBuilder();
		builder
			.UseMauiApp<App>()
			.UseMauiCommunityToolkit()
			.ConfigureFonts(fonts =>
			{
				// The second argument is the alias that XAML uses as FontFamily. The Main300,
				// Main500 and Main700 aliases map weights of the Poppins family.
				fonts.AddFont("OpenSans-Regular.ttf", "OpenSansRegular");
				fonts.AddFont("OpenSans-Semibold.ttf", "OpenSansSemibold");
				fonts.AddFont("Poppins-Bold-700.ttf", "Main700");
				fonts.AddFont("Poppins-Light-300.ttf", "Main300");
				fonts.AddFont("Poppins-Medium-500.ttf", "Main500");
			});

		#region Dependancy injection

		// Dialog is registered as a singleton, although GameAnswerViewModel calls its static
		// ShowDialogBackToMenu directly.
		builder.Services.AddSingleton<Dialog>();

		builder.Services.AddTransient<MainPage>();
		builder.Services.AddTransient<GameAnswerPage>();
		builder.Services.AddTransient<GamePointPage>();
		builder.Services.AddTransient<GameQuestionPage>();
		builder.Services.AddTransient<GameSummaryPage>();
		builder.Services.AddTransient<GameCategoryPage>();
		builder.Services.AddTransient<GameSettingsPage>();
		builder.Services.AddTransient<HowToPlayPage>();
		builder.Services.AddTransient<SettingsPage>();
		builder.Services.AddTransient<GameStartPage>();
		builder.Services.AddTransient<BuyCategoryPage>();
		builder.Services.AddTransient<ManyCategoriesPage>();

		builder.Services.AddSingleton<MainViewModel>();
		builder.Services.AddTransient<GameAnswerViewModel>();
		builder.Services.AddTransient<GamePointViewModel>();
		builder.Services.AddTransient<GameQuestionViewModel>();
		builder.Services.AddTransient<GameSummaryViewModel>();
		builder.Services.AddTransient<GameCategoryViewModel>();
		builder.Services.AddTransient<GameSettingsViewModel>();
		builder.Services.AddTransient<HowToPlayViewModel>();
		builder.Services.AddTransient<SettingsViewModel>();
		builder.Services.AddTransient<GameStartViewModel>();
		builder.Services.AddTransient<BuyCategoryViewModel>();
		builder.Services.AddTransient<ManyCategoriesViewModel>();

		// AudioManager.Current is registered as an existing instance, so the container hands out
		// that same object instead of constructing one.
		builder.Services.AddSingleton(AudioManager.Current);
		builder.Services.AddSingleton<IRecordingPlayer, RecordingPlayer>();

		builder.Services.AddSingleton<GameTypeConverter>();
		builder.Services.AddSingleton<LanguageService>();

		builder.Services.AddSingleton<IGroupReader, GroupReader>();
		builder.Services.AddSingleton<IRoundGenerator, RoundGenerator>();
		builder.Services.AddSingleton<IQuestionReader, QuestionReader>();
		builder.Services.AddSingleton<IQuestionMenager, QuestionMenager>();
		// GameSettings holds the running game's state. As a singleton, it is the one object that
		// the game view models read and change as the player moves between pages.
		builder.Services.AddSingleton<GameSettings>();

		builder.Services.AddSingleton<PurchasedItemsService>();
		builder.Services.AddSingleton<PurchasService>();
		builder.Services.AddSingleton<PartyService>();
		builder.Services.AddSingleton<Services.IPopupService, Services.PopupService>();

		#endregion Dependancy injection

		// After Build the container is fixed, so every registration must happen above this line.
		return builder.Build();
	}
}
