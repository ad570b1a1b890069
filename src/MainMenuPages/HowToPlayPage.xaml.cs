/*
 * Displays the how-to-play page, with its XAML bindings resolved against the supplied view model.
 */
using Pinocchio.ViewModel;

namespace Pinocchio.MainMenuPages;

public partial class HowToPlayPage : ContentPage
{
    public HowToPlayPage(HowToPlayViewModel vm)
    {
        InitializeComponent();
        BindingContext = vm;
    }
}
