/*
 * Shows a page whose XAML bindings read from the view model passed in.
 */
using Pinocchio.ViewModel;

namespace Pinocchio.MainMenuPages;

public partial class ManyCategoriesPage : ContentPage
{
	public ManyCategoriesPage(ManyCategoriesViewModel vm)
	{
		InitializeComponent();
		BindingContext = vm;
	}
}
