using CommunityToolkit.Maui.Behaviors;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Extensions.DependencyInjection;
using Pinocchio.CustomControl;
using Pinocchio.Enums;
using Pinocchio.Model;
using Pinocchio.Services;
using Pinocchio.Services.StoreManager;
using Pinocchio.ViewModel;

namespace Pinocchio.MainMenuPages;

public partial class GameSettingsPage : ContentPage
{
    private List<BubbleColorer> bubbleColorData;

    public GameSettingsPage()
    {
        InitializeComponent();

        this.bindingContext = new GameSettingsPageModel(this);
        this.BindingContext = bindingContext;

        this.bubbleColorData = new List<BubbleColorer>();

        storeReviewService.OnRestorePurchaseSucceeded += (sender, e) => {
            isValidAcceptableList = true;
        };

        LocalizationManager.LanguageChanged += OnLanguageChanged;
    }

    #region bubbleColor
    void Button_AddButtonClicked(object sender, EventArgs e)
    {
        if (sender is Button button)
        {
            BubbleColorer item = new BubbleColorer($"#{GameResources.Instance.RandomColor.ToHex().Substring(3)}", $"#{GameResources.Instance.ButtonBaseColor.ToHex().Substring(3)}");

            bindingContext.BubbleColorerCollection.Add(item);
            bindingContext.IsEditableBubbleColor = true;
        }
    }

    async void Button_RemoveClicked(object sender, EventArgs e)
    {
        const string StartDataAnalysisActivity = nameof(StartDataAnalysisActivity);

        if (sender is Button button && button.CommandParameter is string name)
        {
            WeakReferenceMessenger.Default.Register<string>(this, StartDataAnalysisActivity, (recipient, msg) =>
            {
                BubbleColorer pm = bindingContext.BubbleColorerCollection.FirstOrDefault(status => status.Name == name);
                if (pm != null)
                {
                    bindingContext.BubbleColorerCollection.Remove(pm);
                    bindingContext.IsEditableBubbleColor = true;
                }

                WeakReferenceMessenger.Default.Unregister<string>(this, StartDataAnalysisActivity);
            });

            string message = string.Format(GameResources.Instance.Message_RemoveBubbleColor, name);
            await DisplayActionSheet(LocalizationManager.GetResource("Preparing"), default, default, StartDataAnalysisActivity, message);
        }
    }
    #endregion

    #region Collection
    async void ToggledBubbleCollectionIsShining(object sender, ToggledEventArgs e)
    {
        if (VersionTracking.Default.IsFirstLaunchEver == true)
        {
            await ServiceHelper.GetService<IrevokableRewardManager>().GrantAllColorPacks();
        }

        if (e.Value == true)
        {
            if(isValidAcceptableList == false)
            {
                (sender as Switch).IsToggled = false;
                return;
            }
        }

        switch (BubbleCollection.FirstOrDefault(x => x.IsSelected == true).Id)
        {
            case 0:
                GameResources.Instance.LiteralBubbleCollection = Pinocchio.Resources.Strings.BubbleCollections.NumberCollection;
                break;
            case 1:
                GameResources.Instance.LiteralBubbleCollection = Pinocchio.Resources.Strings.BubbleCollections.Giant;
                break;
        }
    }
    #endregion

    #region normal button events
    async void OnAddButtonClicked(object sender, EventArgs e)
    {
        (sender as Button).Margin = new Thickness(0, 10, 0, 0);

        if (bindingContext.IsEditableBubbleColor == true)
        {
            await SaveBubbleColor();
            (sender as Button).Margin = new Thickness(0, 0, 0, 0);
        }
    }

    private static  void OnLanguageChanged(object? sender, EventArgs e)
    {
        GameResources.Instance.refreshLanguage();
    }
    #endregion

    #region templates
    private DataTemplate CreateBubbleColorItemTemplate()
    {
        return new DataTemplate(() =>
        {
            Label label = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(5, 0, 5, 0),
                HeightRequest = 50
            };
            label.SetBinding(Label.TextProperty, ".");
            Grid.SetColumnSpan(label, 2);

            Button button = new Button
            {
                Text = "X",
                Background = Brush.Transparent,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Start,
                Margin = new Thickness(5, 0, 0, 0),
                HeightRequest = 50,
                WidthRequest = 50
            };
            Grid.SetColumn(button, 1);
            button.SetValue(Button.TextColorProperty, FindStaticResource("OrangeRedDark"));
            button.Clicked += Button_RemoveClicked;
            button.SetBinding(Button.CommandParameterProperty, ".");

            Grid grid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition(GridLength.Star),
                    new ColumnDefinition(GridLength.Star)
                }
            };
            grid.SetValue(VisualElement.BackgroundProperty, FindStaticResource("PurpleElement1"));
            grid.Children.Add(label);
            grid.Children.Add(button);

            Frame frame = new Frame
            {
                Margin = new Thickness(5),
                CornerRadius = 7,
                Content = grid
            };
            frame.SetValue(Frame.BorderColorProperty, FindStaticResource("PurpleElement1"));
            frame.SetValue(VisualElement.BackgroundProperty, FindStaticResource("PurpleElement1"));

            Grid container = new Grid();
            container.Children.Add(frame);

            return new ViewCell { View = container };
        });
    }

    private object FindStaticResource(string key)
    {
        if (Resources.TryGetValue(key, out object value))
        {
            return value;
        }

        if (Application.Current?.Resources.TryGetValue(key, out value) == true)
        {
            return value;
        }

        return null;
    }
    #endregion

    #region methods
    private async Task SaveBubbleColor()
    {
        if (bindingContext.IsEditableBubbleColor == false) { return; }

        foreach (BubbleColorer collection in bindingContext.BubbleColorerCollection)
        {
            GameResources.Instance.BubbleColorDictionary[collection.Name] = collection.Value;
            GameResources.Instance.BubbleColorDictionary["ButtonBack"] = collection.Button;
        }

        await GrantBubbleColorReward();

        bindingContext.IsEditableBubbleColor = false;

        GameResources.Instance.NotifyPropertyChanged(nameof(GameResources.Instance.MyBallFillColor));
        GameResources.Instance.NotifyPropertyChanged(nameof(GameResources.Instance.MyButtonBackgroundColor));
        GameResources.Instance.NotifyPropertyChanged(nameof(GameResources.Instance.LevelIconBackgroundColor));

        await FileSystemHelper.WriteData(Constants.DataPaths.BubbleColorData, bindingContext.BubbleColorerCollection, SerializeMode.Binary);

        WeakReferenceMessenger.Default.Send(string.Empty, nameof(LocalisationDataTemplate));
        WeakReferenceMessenger.Default.Send(string.Empty, nameof(GameResources));
    }

    private async Task GrantBubbleColorReward()
    {
        ushort id = 0;
        Type type = typeof(GameResources.ACustomColorPack);

        if (bindingContext.BubbleColorerCollection.RemoveAll(target => target.Name.StartsWith(type.ToString()) == true) == 0)
        {
            return;
        }

        await ServiceHelper.GetService<IrevokableRewardManager>()
            .GrantColorPack
            (
                GameResources.Instance.CustomColorPackList.FirstOrDefault(target => target.Id.Equals(++id))?.ProductId ?? default,
                GameResources.Instance.CustomColorPackList.FirstOrDefault(target => target.Id.Equals(++id))?.ProductId ?? default,
                GameResources.Instance.CustomColorPackList.FirstOrDefault(target => target.Id.Equals(++id))?.ProductId ?? default,
                GameResources.Instance.CustomColorPackList.FirstOrDefault(target => target.Id.Equals(++id))?.ProductId ?? default,
                GameResources.Instance.CustomColorPackList.FirstOrDefault(target => target.Id.Equals(++id))?.ProductId ?? default,
                GameResources.Instance.CustomColorPackList.FirstOrDefault(target => target.Id.Equals(++id))?.ProductId ?? default,
                GameResources.Instance.CustomColorPackList.FirstOrDefault(target => target.Id.Equals(++id))?.ProductId ?? default,
                GameResources.Instance.CustomColorPackList.FirstOrDefault(target => target.Id.Equals(++id))?.ProductId ?? default,
                GameResources.Instance.CustomColorPackList.FirstOrDefault(target => target.Id.Equals(++id))?.ProductId ?? default,
                GameResources.Instance.CustomColorPackList.FirstOrDefault(target => target.Id.Equals(++id))?.ProductId ?? default,
                GameResources.Instance.CustomColorPackList.FirstOrDefault(target => target.Id.Equals(++id))?.ProductId
            );
    }
    #endregion
}
