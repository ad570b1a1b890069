/*
 * Shows a titled popup of string options and keeps the user's pick in Result, which stays the
 * cancel text unless an option button is clicked.
 */
using CommunityToolkit.Maui.Views;

namespace Pinocchio.Popup;

public partial class PickerPopup : CommunityToolkit.Maui.Views.Popup
{
	public string Result { get; private set; }

	public PickerPopup(int height, string title, string cancel, string[] options)
	{
		InitializeComponent();

		Size = new(300, height);

		Title.Text = title;
		Cancel.Text = cancel;
		Options.ItemsSource = options;

		// Default, so a close without any button click still reports the cancel text.
		Result = cancel;
	}

	private void Select_Clicked(object sender, EventArgs e)
	{
		Result = (sender as Button).Text;
		Close();
	}

	private void Cancel_Clicked(object sender, EventArgs e)
	{
		Result = Cancel.Text;
		Close();
	}
}
