/*
 * Builds the game-settings page entirely in code as a ten-row, two-column grid, from the header
 * buttons through the player list and option rows to the play button. Most controls get their
 * text, enabled state and command from bindings by property name, which resolve against whatever
 * BindingContext the page is given. The constructor runs InitializeComponent, which relies on the
 * static helpers for option rows, tip buttons, switches and accessibility names. Remove and play
 * clicks also go to the Button_RemoveClicked and LockButton_Clicked handlers.
 */
using System.Diagnostics.CodeAnalysis;
using CommunityToolkit.Mvvm.Messaging;
using CommunityToolkit.Mvvm.Messaging.Messages;
using Pinocchio.Models;
using Pinocchio.Resources;

namespace Pinocchio.MainMenuPages;

public partial class GameSettingsPage : ContentPage
{
        Color LightColor = Color.FromArgb("#514060");
        Color DarkColor = Color.FromArgb("#bdabdd");
        bool isAddPlayer = false;
        bool isCounter = true;
        Grid LayoutRoot;
        ListView PlayerList;
        public GameSettingsPage()
	    {
            InitializeComponent();
	    }

        /// <summary>
        /// The attribute tells the compiler both fields are assigned once this returns, so the
        /// constructor compiles without null warnings. The grid rows run from the header (0),
        /// labels (1), star-sized list (2) and add row (3) to the options (4–7), play (8) and a
        /// bottom spacer (9).
        /// </summary>
        [MemberNotNull(nameof(LayoutRoot), nameof(PlayerList))]
        void InitializeComponent()
        {
            Title = "GameSettingsPage";

            LayoutRoot = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition(new GridLength(2, GridUnitType.Star)),
                    new ColumnDefinition(GridLength.Star)
                },
                RowDefinitions =
                {
                    new RowDefinition(new GridLength(65)),
                    new RowDefinition(new GridLength(50)),
                    new RowDefinition(GridLength.Star),
                    new RowDefinition(new GridLength(65)),
                    new RowDefinition(new GridLength(50)),
                    new RowDefinition(new GridLength(50)),
                    new RowDefinition(new GridLength(50)),
                    new RowDefinition(new GridLength(50)),
                    new RowDefinition(new GridLength(100)),
                    new RowDefinition(new GridLength(20))
                }
            };
            LayoutRoot.SetValue(VisualElement.BackgroundProperty, AppResource("PurpleBackground"));

            var backButton = new Button
            {
                ImageSource = ImageSource.FromFile("Menu/back.png"),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                HeightRequest = 50,
                WidthRequest = 50,
                Margin = new Thickness(10),
                Padding = new Thickness(10),
                CornerRadius = 7,
                AutomationId = "1007"
            };
            backButton.SetBinding(Button.CommandProperty, "BackCommand");
            backButton.SetValue(VisualElement.BackgroundProperty, AppResource("PurpleLight"));
            SetDescription(backButton, "Back to previous page");
            LayoutRoot.Add(backButton, 0, 0);

            var groupButton = new ImageButton
            {
                Source = ImageSource.FromFile("Menu/group.png"),
                Aspect = Aspect.AspectFit,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Start,
                HeightRequest = 50,
                WidthRequest = 50,
                Margin = new Thickness(10),
                Padding = new Thickness(10),
                CornerRadius = 7,
                AutomationId = "1008"
            };
            groupButton.SetBinding(ImageButton.CommandProperty, "SelectionGroupDialogCommand");
            groupButton.SetValue(VisualElement.BackgroundProperty, AppResource("PurpleLight"));
            SetDescription(groupButton, "Select group");
            LayoutRoot.Add(groupButton, 1, 0);

            var titleLabel = new Label
            {
                Text = AppRes.Create_new_game,
                HorizontalOptions = LayoutOptions.Center
            };
            LayoutRoot.Add(titleLabel, 0, 0);
            Grid.SetColumnSpan(titleLabel, 2);

            var playerListLabel = new Label
            {
                Text = AppRes.Player_list,
                FontSize = 15,
                Margin = new Thickness(15, 0, 0, 5),
                VerticalOptions = LayoutOptions.End
            };
            LayoutRoot.Add(playerListLabel, 0, 1);

            var groupNameEditor = new Editor
            {
                FontSize = 15,
                Placeholder = AppRes.Group_name,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                MaxLength = 10,
                Margin = new Thickness(5, 0, 0, 0),
                MinimumHeightRequest = 48,
                MinimumWidthRequest = 130
            };
            groupNameEditor.SetBinding(Editor.TextProperty, "GroupName");
            var groupNameFrame = new Frame
            {
                Margin = new Thickness(125, 1, 0, 1),
                BorderColor = Colors.Transparent,
                CornerRadius = 7,
                WidthRequest = 120,
                HorizontalOptions = LayoutOptions.Start,
                Content = groupNameEditor
            };
            groupNameFrame.SetAppTheme(VisualElement.BackgroundProperty, AppResource("White"), AppResource("White"));
            LayoutRoot.Add(groupNameFrame, 0, 1);
            Grid.SetColumnSpan(groupNameFrame, 1);

            var playerCountLabel = new Label
            {
                FontSize = 18,
                Margin = new Thickness(0, 0, 15, 5),
                VerticalOptions = LayoutOptions.End,
                HorizontalOptions = LayoutOptions.End
            };
            playerCountLabel.SetBinding(Label.TextProperty, "PlayerCount");
            playerCountLabel.SetBinding(Label.TextColorProperty, "PlayerCountColor");
            LayoutRoot.Add(playerCountLabel, 1, 1);

            PlayerList = new ListView
            {
                Margin = new Thickness(10, 0, 10, 0),
                HasUnevenRows = true,
                SelectionMode = ListViewSelectionMode.None,
                ItemTemplate = new DataTemplate(CreatePlayerItem)
            };
            PlayerList.SetBinding(ItemsView<Cell>.ItemsSourceProperty, "Players");
            LayoutRoot.Add(PlayerList, 0, 2);
            Grid.SetColumnSpan(PlayerList, 2);

            var playerNameEditor = new Editor
            {
                Placeholder = AppRes.Player_name,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                MaxLength = 12,
                Margin = new Thickness(15, 0, 0, 0),
                MinimumHeightRequest = 48,
                MinimumWidthRequest = 220
            };
            playerNameEditor.SetBinding(Editor.TextProperty, "PlayerName");
            playerNameEditor.SetBinding(VisualElement.IsEnabledProperty, "IsAddEnabled");
            var playerNameFrame = new Frame
            {
                Margin = new Thickness(15, 6, 0, 6),
                BorderColor = Colors.Transparent,
                CornerRadius = 7,
                Content = playerNameEditor
            };
            playerNameFrame.SetAppTheme(VisualElement.BackgroundProperty, AppResource("White"), AppResource("White"));
            LayoutRoot.Add(playerNameFrame, 0, 3);

            var addPlayerButton = new Button
            {
                Text = AppRes.Add_player,
                Margin = new Thickness(5, 8, 15, 8),
                CornerRadius = 7,
                FontSize = 17
            };
            addPlayerButton.SetBinding(Button.CommandProperty, "AddPlayerCommand");
            addPlayerButton.SetBinding(VisualElement.IsEnabledProperty, "IsAddEnabled");
            addPlayerButton.SetValue(VisualElement.BackgroundProperty, AppResource("PurpleDark"));
            LayoutRoot.Add(addPlayerButton, 1, 3);

            var randomOrderRow = CreateOptionRow(4, AppRes.Random_order);
            var randomOrderTip = CreateTipButton(AppRes.Description_random_order, "Tip random order", "5000");
            randomOrderTip.Background = Brush.Transparent;
            randomOrderRow.Add(randomOrderTip);
            randomOrderRow.Add(CreateOptionSwitch("IsRandomOrder", "Random order", "5500"));
            LayoutRoot.Add(randomOrderRow);

            var countPointRow = CreateOptionRow(5, AppRes.Counting_points);
            var countPointTip = CreateTipButton(AppRes.Description_count_point, "Tip count point", "5001");
            countPointTip.Background = Brush.Transparent;
            countPointRow.Add(countPointTip);
            countPointRow.Add(CreateOptionSwitch("IsCountPoint", "Count point", "5501"));
            LayoutRoot.Add(countPointRow);

            var changeQuestionRow = CreateOptionRow(6, AppRes.Changing_the_question);
            var changeQuestionTip = CreateTipButton(AppRes.Description_changing_the_question, "Tip change question", "5002");
            changeQuestionTip.Background = Brush.Transparent;
            changeQuestionRow.Add(changeQuestionTip);
            changeQuestionRow.Add(CreateOptionSwitch("IsChangingQuestion", "Changing question", "5502"));
            LayoutRoot.Add(changeQuestionRow);

            var answerTimeRow = CreateOptionRow(7, AppRes.Time_for_an_answer);
            answerTimeRow.Add(CreateTipButton(AppRes.Description_time_for_an_answer, "Tip time for answer", "Tip 4"));
            var timeButton = new Button
            {
                HorizontalOptions = LayoutOptions.End,
                Margin = new Thickness(0),
                MinimumWidthRequest = 100,
                MinimumHeightRequest = 50,
                FontSize = 15
            };
            timeButton.SetBinding(Button.TextProperty, "SelectedTime");
            timeButton.SetValue(VisualElement.BackgroundProperty, AppResource("PurpleLight"));
            timeButton.SetBinding(Button.CommandProperty, "ChangeTimeDialogCommand");
            answerTimeRow.Add(timeButton);
            LayoutRoot.Add(answerTimeRow);

            var playButton = new Button
            {
                Text = AppRes.Play
            };
            playButton.SetBinding(Button.CommandProperty, "PlayCommand");
            playButton.SetBinding(VisualElement.IsEnabledProperty, "IsPlayEnabled");
            playButton.Clicked += LockButton_Clicked;
            var playFrame = new Frame
            {
                Content = playButton
            };
            playFrame.SetValue(Microsoft.Maui.Controls.Frame.BorderColorProperty, AppResource("OrangeDark"));
            playFrame.SetBinding(VisualElement.IsEnabledProperty, "IsPlayEnabled");
            LayoutRoot.Add(playFrame, 0, 8);
            Grid.SetColumnSpan(playFrame, 2);

            Content = LayoutRoot;
        }

        /// <summary>
        /// One row of the player list: the name, and an "X" that hands the name to
        /// Button_RemoveClicked.
        /// </summary>
        ViewCell CreatePlayerItem()
        {
            var nameLabel = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(10, 0, 0, 0)
            };
            // The "." path binds the list item itself, so each entry in Players is shown through
            // its string form.
            nameLabel.SetBinding(Label.TextProperty, ".");

            var removeButton = new Button
            {
                Text = "X",
                Background = Brush.Transparent,
                HorizontalOptions = LayoutOptions.End,
                HeightRequest = 50,
                WidthRequest = 50
            };
            // Binding the item as CommandParameter lets the click handler learn from the sender
            // which player to remove.
            removeButton.SetBinding(Button.CommandParameterProperty, ".");
            removeButton.Clicked += Button_RemoveClicked;
            SetDescription(removeButton, "Remove player");

            var row = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition(GridLength.Star),
                    new ColumnDefinition(GridLength.Auto)
                }
            };
            row.SetValue(VisualElement.BackgroundProperty, AppResource("PurpleDark"));
            row.Add(nameLabel, 0, 0);
            row.Add(removeButton, 1, 0);

            var frame = new Frame
            {
                Margin = new Thickness(5),
                CornerRadius = 7,
                Padding = new Thickness(0),
                Content = row
            };
            frame.SetValue(Microsoft.Maui.Controls.Frame.BorderColorProperty, AppResource("PurpleDark"));
            return new ViewCell { View = frame };
        }

        /// <summary>
        /// This needs a running Application, and the key must exist in its resources.
        /// </summary>
        static object AppResource(string key) => Application.Current!.Resources[key];

        /// <summary>
        /// One text serves as both the screen-reader description and the automation name.
        /// </summary>
        static void SetDescription(BindableObject element, string description)
        {
            SemanticProperties.SetDescription(element, description);
            element.SetValue(AutomationProperties.NameProperty, description);
        }

        /// <summary>
        /// The grid position is set on the row before it is returned, so callers add it to
        /// LayoutRoot without coordinates, and it spans both columns.
        /// </summary>
        static StackLayout CreateOptionRow(int row, string title)
        {
            var stack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(15, 0, 15, 0)
            };
            Grid.SetRow(stack, row);
            Grid.SetColumn(stack, 0);
            Grid.SetColumnSpan(stack, 2);
            stack.Add(new Label
            {
                Text = title,
                FontSize = 14,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start
            });
            return stack;
        }

        /// <summary>
        /// StartAndExpand takes the spare width and pushes the next control in the row to the right
        /// edge. The tip text travels as CommandParameter.
        /// </summary>
        static ImageButton CreateTipButton(string tip, string description, string automationId)
        {
            var tipButton = new ImageButton
            {
                Source = ImageSource.FromFile("Menu/question_mark.png"),
                Aspect = Aspect.AspectFit,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                CornerRadius = 0,
                HeightRequest = 50,
                WidthRequest = 50,
                Margin = new Thickness(5, 0, 0, 5),
                CommandParameter = tip,
                AutomationId = automationId
            };
            tipButton.SetBinding(ImageButton.CommandProperty, "ShowDescriptionCommand");
            SetDescription(tipButton, description);
            return tipButton;
        }

        static Switch CreateOptionSwitch(string path, string description, string automationId)
        {
            var optionSwitch = new Switch
            {
                HorizontalOptions = LayoutOptions.End,
                AutomationId = automationId
            };
            // Switch.IsToggled binds two-way by default, so flipping the switch writes back to the
            // named property.
            optionSwitch.SetBinding(Switch.IsToggledProperty, path);
            SetDescription(optionSwitch, description);
            return optionSwitch;
        }
}
