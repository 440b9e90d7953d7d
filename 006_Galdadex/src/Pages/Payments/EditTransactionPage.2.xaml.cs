using System;
using JalsaLio.Extensions;
using JalsaLio.Services.Payment.Entities;
using Syncfusion.ListView.XForms;
using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.Graphics;
using Galdadex.Mvvm.Payments;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdadex.Pages.Payments
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditTransactionPage : BasePage
    {
        /// <summary>
        /// Builds the whole view in code; the page's binding context comes from the view model
        /// wired by AutoWireViewModelProperty, so every binding path here depends on that view
        /// model.
        /// </summary>
        public EditTransactionPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Throws if the key is missing or holds another type.
        /// </summary>
        private static T Resource<T>(string key)
        {
            return (T)Application.Current.Resources[key];
        }

        private static string Localize(string key)
        {
            return (string)((IMarkupExtension)new Translate { Value = key }).ProvideValue(null);
        }

        private void InitializeComponent()
        {
            SetBinding(IsLoadingVisibleProperty, new Binding("IsLoading"));
            BackgroundColor = Resource<Color>("PageBackgroundColor");
            SetValue(AutoWireViewModelProperty, true);
            SetBinding(TitleProperty, new Binding("PaymentSession.Transaction.Pin", stringFormat: Localize("EDIT_TRANSACTION_TITLE")));

            var layout = new Grid { RowSpacing = 0 };
            layout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            layout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(2) });
            layout.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            layout.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            layout.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            layout.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var itemsList = new SfListView
            {
                Margin = new Thickness(0, 0, 0, 2),
                SelectionBackgroundColor = Resource<Color>("PrimaryColor"),
                HeaderSize = 20,
                FooterSize = 80,
                ItemSize = 50,
                HeaderTemplate = new DataTemplate(LoadHeaderTemplate),
                FooterTemplate = new DataTemplate(LoadFooterTemplate),
                ItemTemplate = new DataTemplate(LoadItemTemplate)
            };
            itemsList.SetBinding(SfListView.SelectionChangedCommandProperty, new Binding("SelectionChanged"));
            itemsList.SetBinding(SfListView.SelectedItemProperty, new Binding("SelectedItem", BindingMode.TwoWay));
            itemsList.SetBinding(SfListView.TapCommandProperty, new Binding("Select"));
            itemsList.SetBinding(SfListView.ItemsSourceProperty, new Binding("PaymentSession.Transaction.Items"));
            layout.Children.Add(itemsList);

            var fadeBrush = new SfLinearGradientBrush
            {
                StartPoint = new Point(0, 0),
                EndPoint = new Point(0, 1)
            };
            fadeBrush.GradientStops.Add(new SfGradientStop { Color = Resource<Color>("PageBackgroundColorTransparent"), Offset = 0 });
            fadeBrush.GradientStops.Add(new SfGradientStop { Color = Resource<Color>("PageBackgroundColor"), Offset = 0.8 });
            fadeBrush.GradientStops.Add(new SfGradientStop { Color = Resource<Color>("PageBackgroundColor"), Offset = 1 });
            var fade = new SfGradientView
            {
                VerticalOptions = LayoutOptions.End,
                HeightRequest = 100,
                IsEnabled = false,
                BackgroundBrush = fadeBrush
            };
            Grid.SetRow(fade, 0);
            layout.Children.Add(fade);

            var separator = new BoxView
            {
                Margin = new Thickness(50, 0),
                BackgroundColor = Resource<Color>("PrimaryColor")
            };
            Grid.SetRow(separator, 1);
            layout.Children.Add(separator);

            var remainAmount = new Span
            {
                FontFamily = Resource<string>("SchulbuchNord-Bold"),
                FontSize = 21
            };
            remainAmount.SetBinding(Span.TextProperty, new Binding("PaymentSession.Transaction.TotalRemain", stringFormat: Localize("EDIT_TRANSACTION_REMAIN_2")));
            var remainText = new FormattedString();
            remainText.Spans.Add(new Span { Text = Localize("EDIT_TRANSACTION_REMAIN") });
            remainText.Spans.Add(remainAmount);
            var remainLabel = new Label
            {
                Margin = new Thickness(0, 20, 0, 20),
                Style = Resource<Style>("LabelStyle"),
                HorizontalTextAlignment = TextAlignment.Center,
                FontSize = 19,
                FormattedText = remainText
            };
            Grid.SetRow(remainLabel, 2);
            layout.Children.Add(remainLabel);

            var payGrid = new Grid { Margin = new Thickness(0, 20, 0, 0) };
            payGrid.SetBinding(IsVisibleProperty, new Binding("HaveSplitPayment"));
            payGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(7, GridUnitType.Star) });
            payGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            var payButton = new SfButton
            {
                Style = Resource<Style>("ButtonLeftStyle"),
                Text = Localize("EDIT_TRANSACTION_PAY")
            };
            payButton.SetBinding(SfButton.CommandProperty, new Binding("Pay"));
            payGrid.Children.Add(payButton);
            Grid.SetRow(payGrid, 3);
            layout.Children.Add(payGrid);

            var payAllGrid = new Grid { Margin = new Thickness(0, 20, 0, 20) };
            payAllGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            payAllGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            var payAllButton = new SfButton
            {
                Style = Resource<Style>("ButtonRightStyle"),
                Text = Localize("EDIT_TRANSACTION_PAY_ALL")
            };
            payAllButton.SetBinding(SfButton.CommandProperty, new Binding("PayAll"));
            Grid.SetColumn(payAllButton, 1);
            payAllGrid.Children.Add(payAllButton);
            Grid.SetRow(payAllGrid, 4);
            layout.Children.Add(payAllGrid);

            var warningText = new FormattedString();
            warningText.Spans.Add(new Span { Text = Localize("EDIT_TRANSACTION_WARNING"), FontAttributes = FontAttributes.Bold, FontSize = 16 });
            warningText.Spans.Add(new Span { Text = ": ", FontAttributes = FontAttributes.Bold, FontSize = 16 });
            warningText.Spans.Add(new Span { Text = Localize("EDIT_TRANSACTION_DISCOUNT_MESSAGE"), FontSize = 16 });
            var warningLabel = new Label
            {
                Margin = new Thickness(20, 0, 20, 30),
                Style = Resource<Style>("LabelStyle"),
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Resource<Color>("TextGrayColor"),
                FormattedText = warningText
            };
            Grid.SetRow(warningLabel, 5);
            layout.Children.Add(warningLabel);

            Content = layout;
        }
    }
}
