/*
 * Page that binds a game answer view model, disables its end action on creation and again when the
 * lock button is clicked, and hands the back button to it.
 */
using Pinocchio.ViewModel;

namespace Pinocchio.GamePages;

public partial class GameAnswerPage : ContentPage
{
    readonly GameAnswerViewModel _gameAnswerViewModel;
    public GameAnswerPage(GameAnswerViewModel vm)
	{
		InitializeComponent();
        BindingContext = vm;
        _gameAnswerViewModel = vm;
        vm.IsEndEnabled = false;
    }

    protected override bool OnBackButtonPressed()
    {
        // Returning true cancels the default back navigation, so only the view model's Back runs.
        Dispatcher.Dispatch(async () => await _gameAnswerViewModel.Back());
        return true;
    }

    /// <summary>
    /// Hiding the button after it is clicked.
    /// </summary>
    private void Button_Clicked(object sender, EventArgs e)
    {
        (sender as Button).IsVisible = false;
    }
    private void LockButton_Clicked(object sender, EventArgs e)
    {
        _gameAnswerViewModel.IsEndEnabled = false;
    }
}
