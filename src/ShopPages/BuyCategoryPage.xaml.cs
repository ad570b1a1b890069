/*
 * Builds the page's XAML layout and binds it to the supplied view model.
 */
using Pinocchio.ViewModel;

namespace Pinocchio.ShopPages;

public partial class BuyCategoryPage : ContentPage
{
	public BuyCategoryPage( BuyCategoryViewModel vm)
	{
		InitializeComponent();
        // XAML bindings resolve against this view model.
        BindingContext = vm;
	}
}
