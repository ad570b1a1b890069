/*
 * Binds the page to its view model, forwards back presses and point-button taps to it, and
 * disables the confirm controls when the lock button is clicked.
 */
using Pinocchio.Resources;
using Pinocchio.ViewModel;

namespace Pinocchio.GamePages;

public partial class GamePointPage : ContentPage
{
    private readonly GamePointViewModel _gamePointViewModel;
    public GamePointPage(GamePointViewModel vm)
    {
        InitializeComponent();
        BindingContext = vm;
        _gamePointViewModel = vm;
    }
    
    protected override bool OnBackButtonPressed()
    {
        Dispatcher.Dispatch(async () =>
        {
            await _gamePointViewModel.Back();
        });
        
        // Returning true cancels the default back navigation, leaving it to the view model's Back.
        return true;
    }

    private void AddPoint_Clicked(object sender, EventArgs e)
    {
        // Each point button's ClassId must hold an integer; int.Parse throws otherwise.
        var id = ((Button)sender).ClassId;
        _gamePointViewModel.AddPoint(int.Parse(id));
    }

    private void LockButton_Clicked(object sender, EventArgs e)
    {
        ConfirmButton.IsEnabled = false;
        FrameButton.IsEnabled = false;
    }
}
