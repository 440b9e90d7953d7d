using JalsaLio;
using JalsaLio.Services.Payment.Entities;
using Galdadex.Components;
using Galdadex.Converters;
using Galdadex.Mvvm.TakeAway;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdadex.Pages.TakeAway
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CartTakeAwayPage : BasePage
    {
        private CartTakeAwayViewModel cartTakeAwayViewModel;
        public CartTakeAwayPage()
        {
            InitializeComponent();

            // Reads the view model that InitializeComponent assigned from the XAML. That is why
            // this line must come after it.
            cartTakeAwayViewModel = (CartTakeAwayViewModel)BindingContext;
        }

        /// <summary>
        /// Builds the row for one cart entry. Each row's BindingContext is the ordered item, so
        /// relative bindings like "Article.Name" and "Quantity" resolve against that item.
        /// </summary>
        private object LoadCartItemTemplate()
        {
            var grid = new Grid
            {
                RowSpacing = 0,
                Padding = new Thickness(10, 10, 10, 0)
            };
            // The 7:3 star split keeps the text within the left 70% of the width. The price and
            // stepper span both columns.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(7, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            // A one-unit row for the separator line. Rows 0 to 3 size themselves to their content.
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });

            // A transparent box spanning the first three rows catches taps that fall between the
            // labels, so any tap in the text area opens the item detail.
            var tapArea = new BoxView { BackgroundColor = Color.Transparent };
            Grid.SetRowSpan(tapArea, 3);
            // Each tappable element gets its own recognizer instance, because a gesture recognizer
            // belongs to a single view.
            tapArea.GestureRecognizers.Add(CreateOpenItemDetailTap());
            grid.Children.Add(tapArea);

            var nameLayout = new StackLayout
            {
                Spacing = 0,
                Margin = new Thickness(0, 0, 0, 6),
                HorizontalOptions = LayoutOptions.Start
            };
            Grid.SetRow(nameLayout, 0);
            nameLayout.GestureRecognizers.Add(CreateOpenItemDetailTap());

            var nameLabel = new Label
            {
                Style = (Style)GetResource("LabelBoldStyle"),
                MaxLines = 1,
                LineBreakMode = LineBreakMode.TailTruncation,
                FontSize = 14
            };
            nameLabel.SetBinding(Label.TextProperty, new Binding("Article.Name", converter: new LowerCaseStringConverter()));
            nameLayout.Children.Add(nameLabel);

            var nameUnderline = new BoxView
            {
                HeightRequest = 1,
                BackgroundColor = (Color)GetResource("PrimaryColor")
            };
            nameLayout.Children.Add(nameUnderline);
            grid.Children.Add(nameLayout);

            var descriptionLabel = new Label
            {
                Style = (Style)GetResource("LabelStyle"),
                Margin = new Thickness(0, 0, 0, 6),
                MaxLines = 2,
                LineBreakMode = LineBreakMode.TailTruncation,
                FontSize = 13
            };
            Grid.SetRow(descriptionLabel, 1);
            descriptionLabel.SetBinding(Label.TextProperty, new Binding("Article.ShortDescription", converter: new LowerCaseStringConverter()));
            descriptionLabel.GestureRecognizers.Add(CreateOpenItemDetailTap());
            grid.Children.Add(descriptionLabel);

            var detailsLayout = new StackLayout { Margin = new Thickness(0, 0, 0, 6) };
            detailsLayout.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("OrderedItemDetails"));
            // Hides the options list when there is nothing to show, so its bottom margin does not
            // leave an empty gap.
            detailsLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("HaveItemDetails"));
            Grid.SetRow(detailsLayout, 2);
            BindableLayout.SetItemTemplate(detailsLayout, new DataTemplate(LoadItemDetailTemplate));
            detailsLayout.GestureRecognizers.Add(CreateOpenItemDetailTap());
            grid.Children.Add(detailsLayout);

            var priceLabel = new Label
            {
                Style = (Style)GetResource("LabelBoldStyle"),
                LineBreakMode = LineBreakMode.TailTruncation,
                FontSize = 14,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center
            };
            // Price and stepper share row 3. End versus Start alignment keeps them at opposite
            // sides of the row.
            Grid.SetRow(priceLabel, 3);
            Grid.SetColumnSpan(priceLabel, 2);
            priceLabel.SetBinding(Label.TextProperty, new Binding("Article.Price", stringFormat: "{0:N}€"));
            grid.Children.Add(priceLabel);

            var quantityView = new NumericUpDownView
            {
                Margin = new Thickness(0, 6, 0, 16),
                WidthRequest = 80,
                HeightRequest = 20,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.End
            };
            Grid.SetRow(quantityView, 3);
            Grid.SetColumnSpan(quantityView, 2);
            quantityView.SetValue(NumericUpDownView.ValueFontSizeProperty, 14d);
            quantityView.SetValue(NumericUpDownView.ButtonFontSizeProperty, 16d);
            quantityView.SetValue(NumericUpDownView.ButtonSizeProperty, 20);
            quantityView.SetBinding(NumericUpDownView.CommandArgumentProperty, new Binding("."));
            // The row's own context is the item, so the page-level commands are reached through
            // the list view's BindingContext. Binding "." as the argument tells the command which
            // item to change.
            quantityView.SetBinding(NumericUpDownView.AddCommandProperty, new Binding("BindingContext.ArticleAdd", source: ProductsListView));
            quantityView.SetBinding(NumericUpDownView.RemoveCommandProperty, new Binding("BindingContext.ArticleRemove", source: ProductsListView));
            quantityView.SetBinding(NumericUpDownView.ValueProperty, new Binding("Quantity"));
            grid.Children.Add(quantityView);

            var separator = new BoxView { BackgroundColor = Color.LightGray };
            Grid.SetRow(separator, 4);
            Grid.SetColumnSpan(separator, 2);
            grid.Children.Add(separator);

            return grid;
        }

        /// <summary>
        /// Creates a fresh tap recognizer every time it is called. Sharing one instance across
        /// several views is not supported.
        /// </summary>
        private TapGestureRecognizer CreateOpenItemDetailTap()
        {
            var tap = new TapGestureRecognizer();
            // Bound to the page rather than the row, because OpenItemDetail lives on the page view
            // model. The item itself goes in as the parameter.
            tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.OpenItemDetail", source: this));
            tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            return tap;
        }

        private object GetResource(string key)
        {
            // Looks in page-level resources first, then falls back to application resources. A key
            // missing from both makes the application lookup throw.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;

            return Application.Current.Resources[key];
        }

    }
}
