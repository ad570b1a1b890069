using Pinocchio.Models;
using Pinocchio.Services;
using Pinocchio.ViewModel;
 
namespace Pinocchio.MainMenuPages;
 
public partial class GameCategoryPage : ContentPage
{
    private readonly GameCategoryViewModel _gameCategoryViewModel;
    private readonly PurchasedItemsService _purchasedItemsService; 
 
 
 
    /// <summary>
    /// The same view model serves as the binding context and is kept in a field so OnNavigatedTo
    /// can update what the page binds to.
    /// </summary>
    public GameCategoryPage(GameCategoryViewModel vm, PurchasedItemsService purchasedItemsService)
    {
        InitializeComponent();
        BindingContext = vm;
        _gameCategoryViewModel = vm;
        _purchasedItemsService = purchasedItemsService;
    }
 
    protected override void OnNavigatedTo(NavigatedToEventArgs args)
    {
        // Runs on every navigation to this page, not only at construction, so the view model gets
        // the service's current value each time the page is shown.
        _gameCategoryViewModel.IsNotAvailableCategories = _purchasedItemsService.IsNotAvailableCategories;
    }
}
