/*
 * Sets up the app's navigation shell and registers routes so game, main-menu and shop pages can be
 * reached by name. Each route key is the page class name via nameof, so a navigation string like
 * GameAnswerPage maps to that type, which Shell creates on navigation.
 */
using Microsoft.Maui.Controls;
using Pinocchio.GamePages;
using Pinocchio.MainMenuPages;
using Pinocchio.ShopPages;

namespace Pinocchio
{
    public partial class AppShell : Shell
    {
        public AppShell()
        {
            InitializeComponent();
            // Registering in the constructor makes every route available before the shell's first
            // navigation.
            Routing.RegisterRoute(nameof(GameAnswerPage), typeof(GameAnswerPage));
            Routing.RegisterRoute(nameof(GamePointPage), typeof(GamePointPage));
            Routing.RegisterRoute(nameof(GameQuestionPage), typeof(GameQuestionPage));
            Routing.RegisterRoute(nameof(GameSummaryPage), typeof(GameSummaryPage));
            Routing.RegisterRoute(nameof(GameCategoryPage), typeof(GameCategoryPage));
            Routing.RegisterRoute(nameof(GameSettingsPage), typeof(GameSettingsPage));
            Routing.RegisterRoute(nameof(GamePointPage), typeof(GamePointPage));
            Routing.RegisterRoute(nameof(HowToPlayPage), typeof(HowToPlayPage));
            Routing.RegisterRoute(nameof(SettingsPage), typeof(SettingsPage));
            Routing.RegisterRoute(nameof(GameStartPage), typeof(GameStartPage));
            Routing.RegisterRoute(nameof(BuyCategoryPage), typeof(BuyCategoryPage));
            Routing.RegisterRoute(nameof(ManyCategoriesPage), typeof(ManyCategoriesPage));
        }
    }
}
