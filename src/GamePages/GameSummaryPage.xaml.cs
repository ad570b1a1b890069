using Pinocchio.ViewModel;

namespace Pinocchio.GamePages;

public partial class GameSummaryPage : ContentPage
{
    private readonly GameSummaryViewModel _gameSummaryViewModel;

    public GameSummaryPage(GameSummaryViewModel vm)
    {
        InitializeComponent();
        BindingContext = vm;
        _gameSummaryViewModel = vm;
    }

    /// <summary>
    /// The device back button asks before leaving the game, like the back button on the page.
    /// </summary>
    protected override bool OnBackButtonPressed()
    {
        Dispatcher.Dispatch(async () => await _gameSummaryViewModel.Back());
        return true;
    }
}
