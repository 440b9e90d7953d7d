/*
 * Builds the take-away cart page entirely in code: InitializeComponent lays out a top bar, a
 * product list, a bottom fade overlay and a checkout button, all bound to the page's binding
 * context. Each list row is created on demand through a CartItemTemplate loader that calls
 * LoadCartItemTemplate. Rows reach view-model commands through the list's or the page's
 * BindingContext and pass their own item as the argument. Style and colour lookups try the page
 * resources before the application resources.
 */
using JalsaLio.Extensions;
using JalsaLio.Services.Payment.Entities;
using Syncfusion.ListView.XForms;
using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.Graphics;
using Galdadex.Components;
using Galdadex.Components.TakeAway;
using Galdadex.Converters;
using Galdadex.Mvvm.TakeAway;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdadex.Pages.TakeAway
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CartTakeAwayPage : BasePage
    {
	    [global::System.CodeDom.Compiler.GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
		private BasePage BasePage;

	    [global::System.CodeDom.Compiler.GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
		private Galdadex.Components.GenericListView ProductsListView;

        /// <summary>
        /// Set from BindingContext in the constructor; a null context leaves it null, and a context
        /// of another type makes the cast throw InvalidCastException.
        /// </summary>
        private CartTakeAwayViewModel cartTakeAwayViewModel;
        public CartTakeAwayPage()
        {
            InitializeComponent();

            // InitializeComponent must run first, because it switches on AutoWireViewModelProperty
            // and sets up every binding.
            cartTakeAwayViewModel = (CartTakeAwayViewModel)BindingContext;
        }

        /// <summary>
        /// Runs once per realised row; the row's BindingContext is one cart item, so the relative
        /// paths below resolve against that item.
        /// </summary>
        private object LoadCartItemTemplate()
        {
            var grid = new Grid
            {
                RowSpacing = 0,
                Padding = new Thickness(10, 10, 10, 0)
            };
            // A 7:3 star split gives the left column 70% of the width and the right column 30%.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(7, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            // Rows 0–3 size to content, and row 4 is a fixed one-unit line for the separator.
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });

            var tapArea = new BoxView { BackgroundColor = Color.Transparent };
            // The transparent box covers rows 0–2 of the left column and is added first, so it
            // sits beneath the other children and catches taps on the empty space between them.
            Grid.SetRowSpan(tapArea, 3);
            // Each element gets its own new recognizer from CreateOpenItemDetailTap.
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
            Grid.SetRow(priceLabel, 3);
            Grid.SetColumnSpan(priceLabel, 2);
            // The "N" format uses the current culture with two decimals, so 1234.5 shows as
            // "1,234.50€" under en-US.
            priceLabel.SetBinding(Label.TextProperty, new Binding("Article.Price", stringFormat: "{0:N}€"));
            grid.Children.Add(priceLabel);

            // It shares row 3 with the price label: the quantity control aligns to the start and
            // the price to the end.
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
            // The command argument is the cart item itself, so the add and remove commands know
            // which line to change.
            quantityView.SetBinding(NumericUpDownView.CommandArgumentProperty, new Binding("."));
            // The row's own context is the item, so the commands come from the list's context.
            // ProductsListView is assigned in InitializeComponent before any row can load.
            quantityView.SetBinding(NumericUpDownView.AddCommandProperty, new Binding("BindingContext.ArticleAdd", source: ProductsListView));
            quantityView.SetBinding(NumericUpDownView.RemoveCommandProperty, new Binding("BindingContext.ArticleRemove", source: ProductsListView));
            // The displayed quantity follows the item's Quantity property.
            quantityView.SetBinding(NumericUpDownView.ValueProperty, new Binding("Quantity"));
            grid.Children.Add(quantityView);

            var separator = new BoxView { BackgroundColor = Color.LightGray };
            Grid.SetRow(separator, 4);
            Grid.SetColumnSpan(separator, 2);
            grid.Children.Add(separator);

            return grid;
        }

        private TapGestureRecognizer CreateOpenItemDetailTap()
        {
            var tap = new TapGestureRecognizer();
            // Binds to the page's view model, not the row item, so every tappable part of a row
            // runs the same OpenItemDetail command.
            tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.OpenItemDetail", source: this));
            // "." passes the row's cart item as the command parameter.
            tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            return tap;
        }

        private object GetResource(string key)
        {
            // A page-level entry overrides an application entry with the same key. A key missing
            // from both makes the application indexer throw.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;

            return Application.Current.Resources[key];
        }

        // The list row is built by LoadCartItemTemplate; the loader keeps the objects the row
        // was created under, as the page's builder hands them over.
        private sealed class CartItemTemplate
        {
            /// <summary>
            /// Holds the template, list view, root grid and page as they were when the loader was
            /// wired up.
            /// </summary>
            internal object[] parentValues;
            internal CartTakeAwayPage root;

            /// <summary>
            /// Builds a fresh row tree on every call.
            /// </summary>
            internal object LoadDataTemplate() => root.LoadCartItemTemplate();
        }

        /// <summary>
        /// Makes a new DataTemplate and runs it immediately, returning one Label for each entry in
        /// OrderedItemDetails.
        /// </summary>
        private object LoadItemDetailTemplate() => CreateItemDetailTemplate().CreateContent();

        // Template for one line of an ordered item's details.
        private DataTemplate CreateItemDetailTemplate()
        {
            return new DataTemplate(() =>
            {
                object style = null;
                // The != true check covers both a null Resources and a missing key. If neither
                // dictionary has the style, it stays null and the label keeps its defaults instead
                // of throwing.
                if (Resources?.TryGetValue("LabelStyle", out style) != true)
                    Application.Current?.Resources?.TryGetValue("LabelStyle", out style);

                var label = new Label
                {
                    Style = style as Style,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    FontSize = 13,
                    TextColor = Color.LightGray
                };
                // Shows the Description of each ItemDetail in the bound collection.
                label.SetBinding(Label.TextProperty, new Binding(nameof(ItemDetail.Description)));
                return label;
            });
        }

        /// <summary>
        /// The page grid has three rows: the top bar sizes to content, the list takes the remaining
        /// space, and the footer sizes to content. The 100-unit gradient view is placed in the
        /// list's row at its bottom, fading from the transparent background colour to the solid
        /// one. The checkout button is disabled while IsLoading is true through the inverse
        /// converter, and its text fills the translated format string with the session total.
        /// </summary>
        private void InitializeComponent()
        {
            BasePage = this;

            BackgroundColor = (Color)Application.Current.Resources["PageBackgroundColor"];
            SetValue(AutoWireViewModelProperty, true);
            SetBinding(IsLoadingVisibleProperty, new Binding("IsLoading"));
            Title = (string)new Translate { Value = "TAKEAWAY_TITLE" }.ProvideValue(null);

            var grid = new Grid { RowSpacing = 0 };
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var topBar = new TopBar
            {
                Title = (string)new Translate { Value = "TAKEAWAY_CART_TITLE" }.ProvideValue(null)
            };
            var badgeConverter = (IValueConverter)new CartBadgeConverter().ProvideValue(null);
            topBar.SetBinding(TopBar.BadgeProperty, new Binding("TakeAwaySession.CartCounter", converter: badgeConverter));
            grid.Children.Add(topBar);

            ProductsListView = new GenericListView
            {
                Margin = new Thickness(0, 0, 0, 2),
                AutoFitMode = AutoFitMode.DynamicHeight,
                NoItemsText = (string)new Translate { Value = "TAKEAWAY_NO_ITEMS" }.ProvideValue(null),
                SelectionMode = Syncfusion.ListView.XForms.SelectionMode.Multiple,
                ItemSpacing = new Thickness(0)
            };
            Grid.SetRow(ProductsListView, 1);
            ProductsListView.SetBinding(GenericListView.IsNoItemsVisibleProperty, new Binding("NoItems"));
            ProductsListView.SetBinding(SfListView.ItemsSourceProperty, new Binding("Items"));

            var itemTemplate = new DataTemplate();
            var itemTemplateLoader = new CartItemTemplate
            {
                parentValues = new object[] { itemTemplate, ProductsListView, grid, this },
                root = this
            };
            ((Xamarin.Forms.Internals.IDataTemplate)itemTemplate).LoadTemplate = itemTemplateLoader.LoadDataTemplate;
            ProductsListView.SetValue(SfListView.ItemTemplateProperty, itemTemplate);
            grid.Children.Add(ProductsListView);

            var fadeBrush = new SfLinearGradientBrush
            {
                StartPoint = new Point(0, 0),
                EndPoint = new Point(0, 1)
            };
            fadeBrush.GradientStops.Add(new SfGradientStop
            {
                Color = (Color)Application.Current.Resources["PageBackgroundColorTransparent"],
                Offset = 0
            });
            fadeBrush.GradientStops.Add(new SfGradientStop
            {
                Color = (Color)Application.Current.Resources["PageBackgroundColor"],
                Offset = 1
            });

            var fadeView = new SfGradientView
            {
                VerticalOptions = LayoutOptions.End,
                HeightRequest = 100,
                IsEnabled = false,
                BackgroundBrush = fadeBrush
            };
            Grid.SetRow(fadeView, 1);
            grid.Children.Add(fadeView);

            var footer = new Grid { Margin = new Thickness(0, 0, 0, 50) };
            Grid.SetRow(footer, 2);
            footer.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            footer.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(7, GridUnitType.Star) });

            var checkoutButton = new SfButton
            {
                Style = (Style)Application.Current.Resources["ButtonRightStyle"]
            };
            Grid.SetColumn(checkoutButton, 1);
            checkoutButton.SetBinding(SfButton.CommandProperty, new Binding("OpenCheckout"));
            var inverseBoolConverter = (IValueConverter)new InverseBoolConverter().ProvideValue(null);
            checkoutButton.SetBinding(IsEnabledProperty, new Binding("IsLoading", converter: inverseBoolConverter));
            var totalFormat = (string)new Translate { Value = "TAKEAWAY_CART_BUTTON" }.ProvideValue(null);
            checkoutButton.SetBinding(SfButton.TextProperty, new Binding("TakeAwaySession.Transaction.Total", stringFormat: totalFormat));
            footer.Children.Add(checkoutButton);

            grid.Children.Add(footer);

            Content = grid;
        }
    }
}
