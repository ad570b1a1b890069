/*
 * Main menu page. The constructor binds the view model and queues a store-review prompt. Each
 * navigation to the page picks the logo text for the current language and re-enables three
 * controls, which the click handler disables until the next navigation.
 */
using Pinocchio.Resources;
using Plugin.StoreReview;
using Pinocchio.ViewModel;
using Pinocchio.Services;
using Pinocchio;

namespace Pinocchio
{

    public partial class MainPage : ContentPage
    {
        private readonly MainViewModel _mainViewModel;
        private readonly LanguageService _languageService;

        public MainPage(MainViewModel vm, LanguageService languageService, PurchasedItemsService purchasedItemsService)
        {
            InitializeComponent();
            BindingContext = vm;
            _mainViewModel = vm;
            _languageService = languageService;
            
            // Dispatch queues the async review check to run after the constructor returns, because
            // a constructor cannot await.
            Dispatcher.Dispatch(async () =>
            {
                await ShowNotificationRateApp();
            });
        }

        protected override void OnNavigatedTo(NavigatedToEventArgs args)
        {
            // Any language other than English gets the Polish logo.
            _mainViewModel.LogoTextSource = _languageService.GetCurrentLanguage() == (int)Enums.LanguageType.en ? "pinocchio_logo_text_en" : "pinocchio_logo_text_pl";
            HowButton.IsEnabled = true;
            GameButton.IsEnabled = true;
            GameFrame.IsEnabled = true;
        }
        private void LockButton_Clicked(object sender, EventArgs e)
        {
            HowButton.IsEnabled = false;
            GameButton.IsEnabled = false;
            GameFrame.IsEnabled = false;
        }
        

        public async Task ShowNotificationRateApp()
        {
            int launchCount = Preferences.Get("Launch", 0);
            
            // A stored count of 0, or a missing key, also triggers a review, since 0 % 5 is 0.
            // Counts 3, 5, 10 and 15 trigger it too.
            if (launchCount == 3 || launchCount % 5 == 0)
            {
                await CrossStoreReview.Current.RequestReview(false);
            }

        }
    }
}
