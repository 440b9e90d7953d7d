using Galdadex.Lib;
using Galdadex.Mvvm.TakeAway;
using Xamarin.Essentials;
using JalsaLio.Services.Article.Interface;
using Galdadex.Lib.StatusBase;
using JalsaLio.Services.Article.Enums;
using JalsaLio.Services.Article.Entities;
using JalsaLio.Data;
using JalsaLio.Services.Article.Input;
using Galdadex.Lib.CacheImage;
using JalsaLio;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace Galdadex.Pages.TakeAway
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ArticleTakeAwayPage : BasePage
	{
        public ArticleTakeAwayPage ()
		{
			InitializeComponent ();
        }

        private DataTemplate CreateArticleLineTemplate()
        {
            return new DataTemplate(() =>
            {
                var grid = new Grid();
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(36) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                // A 1-unit row holds the divider line under the description.
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });

                var tap = new TapGestureRecognizer();
                // The command is looked up on the page's binding context, not the row's, because
                // each row's context is its own item; FindByName("BasePage") needs an element of
                // that x:Name in the page XAML, or the binding has no source and taps do nothing.
                tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.TapArticleLine", source: FindByName("BasePage")));
                // Passes the row's own item as the parameter, so the command learns which dish was
                // tapped.
                tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                grid.GestureRecognizers.Add(tap);

                var checkbox = new Image
                {
                    HeightRequest = 30,
                    WidthRequest = 22,
                    Aspect = Aspect.Fill,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Start,
                    Source = "round_checkbox.png"
                };
                // Spanning all three rows keeps the checkbox in the 36-unit column beside name,
                // description and divider, so the row height follows the text.
                Grid.SetRowSpan(checkbox, 3);
                grid.Children.Add(checkbox);

                var checkmark = new Image
                {
                    Margin = new Thickness(8, 6, 0, 3),
                    WidthRequest = 16,
                    HeightRequest = 12,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Start,
                    IsVisible = false,
                    Source = "checkmark.png"
                };
                // The checkmark is laid over the checkbox in the same cell; its 8,6 margin places
                // the 16x12 mark inside the 22x30 box, and it must be added after the checkbox to
                // draw on top.
                Grid.SetRowSpan(checkmark, 3);
                // The trigger compares against the string "True", which matches a bool IsSelected
                // through value conversion; while IsSelected is false the checkmark keeps its
                // default IsVisible false.
                var selectedTrigger = new DataTrigger(typeof(Image))
                {
                    Binding = new Binding("IsSelected"),
                    Value = "True"
                };
                selectedTrigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = true });
                checkmark.Triggers.Add(selectedTrigger);
                grid.Children.Add(checkmark);

                var nameLabel = new Label();
                Grid.SetColumn(nameLabel, 1);
                nameLabel.SetBinding(Label.TextProperty, new Binding("Article.Name"));
                nameLabel.Style = FindStyle("LabelStyle");
                nameLabel.FontSize = 15;
                grid.Children.Add(nameLabel);

                var descriptionLabel = new Label();
                Grid.SetColumn(descriptionLabel, 1);
                Grid.SetRow(descriptionLabel, 1);
                descriptionLabel.SetBinding(Label.TextProperty, new Binding("Article.Description"));
                descriptionLabel.Style = FindStyle("LabelStyle");
                descriptionLabel.FontSize = 14;
                descriptionLabel.TextColor = Color.LightGray;
                grid.Children.Add(descriptionLabel);

                var divider = new BoxView { BackgroundColor = Color.LightGray };
                Grid.SetColumn(divider, 1);
                Grid.SetRow(divider, 2);
                grid.Children.Add(divider);

                return grid;
            });
        }

        /// <summary>
        /// Page resources win over application resources; returns null when the key is absent or
        /// not a Style, which leaves the label with its default style.
        /// </summary>
        private Style FindStyle(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var localStyle))
                return localStyle as Style;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out var appStyle))
                return appStyle as Style;
            return null;
        }
	}
}
