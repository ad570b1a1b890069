/*
 * Starts the app by bumping a stored launch counter, fixing the light theme and showing the shell.
 */
using Microsoft.Maui.Controls;
using Pinocchio.Dialogs;
using Pinocchio.Services;
using Microsoft.Maui.Storage;

namespace Pinocchio
{
    public partial class App : Application
    {
        public App(LanguageService languageService, Dialog dialog)
        {
            // On first launch this reads the default 0 and stores 1.
            int launches = Preferences.Get("Launch", 0);
            Preferences.Set("Launch", launches + 1);
            Application.Current.UserAppTheme = AppTheme.Light;
            
            InitializeComponent();

            MainPage = new AppShell();
        }
    }
}
