/*
 * Settings screen whose bindings all resolve against the SettingsViewModel it is given.
 */
using Pinocchio.ViewModel;

namespace Pinocchio.MainMenuPages;

public partial class SettingsPage : ContentPage
{
    public SettingsPage(SettingsViewModel vm)
    {
        InitializeComponent();
        BindingContext = vm;
    }
}
