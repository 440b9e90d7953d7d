using JalsaLio.Entities;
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
    public partial class CartTakeAwayPage : BasePage
    {
        /// <summary>
        /// Builds the cart page in code: top bar with item-count badge, product list in the middle
        /// row, checkout footer below.
        /// </summary>
        private void InitializeComponent()
        {
            BasePage = this;

            BackgroundColor = (Color)Application.Current.Resources["PageBackgroundColor"];
            SetValue(AutoWireViewModelProperty, true);
            SetBinding(IsLoadingVisibleProperty, new Binding("IsLoading"));
            Title = (string)((IMarkupExtension)new Translate { Value = "TAKEAWAY_TITLE" }).ProvideValue(null);

            var grid = new Grid { RowSpacing = 0 };
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var topBar = new TopBar
            {
                Title = (string)((IMarkupExtension)new Translate { Value = "TAKEAWAY_CART_TITLE" }).ProvideValue(null)
            };
            var badgeConverter = (IValueConverter)((IMarkupExtension)new CartBadgeConverter()).ProvideValue(null);
            topBar.SetBinding(TopBar.BadgeProperty, new Binding("TakeAwaySession.CartCounter", converter: badgeConverter));
            grid.Children.Add(topBar);

            ProductsListView = new GenericListView
            {
                Margin = new Thickness(0, 0, 0, 2),
                AutoFitMode = AutoFitMode.DynamicHeight,
                NoItemsText = (string)((IMarkupExtension)new Translate { Value = "TAKEAWAY_NO_ITEMS" }).ProvideValue(null),
                SelectionMode = Syncfusion.ListView.XForms.SelectionMode.Multiple,
                ItemSpacing = new Thickness(0)
            };
            Grid.SetRow(ProductsListView, 1);
            ProductsListView.SetValue(Grid.RowSpacingProperty, 0d);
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
            var inverseBoolConverter = (IValueConverter)((IMarkupExtension)new InverseBoolConverter()).ProvideValue(null);
            checkoutButton.SetBinding(IsEnabledProperty, new Binding("IsLoading", converter: inverseBoolConverter));
            var totalFormat = (string)((IMarkupExtension)new Translate { Value = "TAKEAWAY_CART_BUTTON" }).ProvideValue(null);
            checkoutButton.SetBinding(SfButton.TextProperty, new Binding("TakeAwaySession.Transaction.Total", stringFormat: totalFormat));
            footer.Children.Add(checkoutButton);

            grid.Children.Add(footer);

            Content = grid;
        }
    }
}
