/*
 * Shows a 300-wide popup with a title, a message and one or two buttons, and stores the tapped
 * button's text in Result before closing.
 */
using CommunityToolkit.Maui.Views;
using System;

namespace Pinocchio.Popup;

public partial class DialogPopup : CommunityToolkit.Maui.Views.Popup
{
	public string Result { get; private set; } = default!;

	public DialogPopup(int height, string title, string message, string accept, string cancel = "")
	{
		InitializeComponent();

		Size = new Size(300, height);
		Title.Text = title;
		Message.Text = message;
		Accept.Text = accept;
		Cancel.Text = cancel;
		
		// An empty cancel label hides the cancel button and stretches accept across both grid
		// columns.
		if (cancel == "")
		{
			Grid.SetColumnSpan(AcceptFrame, 2);
			Grid.SetColumn(AcceptFrame, 0);
			CancelFrame.IsVisible = false;
		}
	}

	private void Accept_Clicked(object sender, EventArgs e)
	{
		Result = Accept.Text;
		Close();
	}

	private void Cancel_Clicked(object sender, EventArgs e)
	{
		Result = Cancel.Text;
		Close();
	}
}
