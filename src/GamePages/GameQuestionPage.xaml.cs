/*
 * Page that shares one view model as binding context and field, forwarding arrival and hardware
 * back presses to it and turning off confirmation when the lock button is clicked.
 */
using Pinocchio.ViewModel;

namespace Pinocchio.GamePages;

public partial class GameQuestionPage : ContentPage
{
    private readonly GameQuestionViewModel _gameQuestionViewModel;

    public GameQuestionPage(GameQuestionViewModel vm)
    {
        InitializeComponent();
        BindingContext = vm;
        _gameQuestionViewModel = vm;
    }

    protected override void OnNavigatedTo(NavigatedToEventArgs args)
    {
        _gameQuestionViewModel.OnNavigatedTo();
    }

    protected override bool OnBackButtonPressed()
    {
        // Returning true cancels the default back navigation; the view model's async Back runs
        // afterwards on the dispatcher, since this override cannot await.
        Dispatcher.Dispatch(async () => await _gameQuestionViewModel.Back());
        return true;
    }

    private void LockButton_Clicked(object sender, EventArgs e)
    {
        _gameQuestionViewModel.IsConfirmEnabled = false;
    }
}
