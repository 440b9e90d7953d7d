/*
 * Builds the transaction-editing page in code. InitializeComponent lays out a six-row grid holding
 * an item list, a fade overlay, a separator, the remaining-amount line, the pay and pay-all
 * buttons and a discount warning. These controls are bound by property name to the view model that
 * AutoWireViewModel attaches. Each list row comes from LoadItemTemplate, which builds a
 * three-column cell from LoadDataTemplate. Converters set the cell's visibility, colours and text,
 * reading the row's item from the cell grid's BindingContext and, in two places, the current
 * transaction through the page. Resource and Localize supply the colours, styles, fonts and
 * translated strings.
 */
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
        public EditTransactionPage()
        {
            // Resolves to the page's own InitializeComponent below, which creates every control
            // and sets AutoWireViewModel so the bindings have a view model to read.
            InitializeComponent();
        }

        /// <summary>
        /// Throws if the key is missing or holds another type; a per-platform value gives this platform's.
        /// </summary>
        private static T Resource<T>(string key)
        {
            var value = Application.Current.Resources[key];
            // The OnPlatform cast uses that type's conversion to the current platform's value. Any
            // other resource is cast directly, so a colour key that holds a string fails here.
            return value is OnPlatform<T> onPlatform ? (T)onPlatform : (T)value;
        }

        private static string Localize(string key)
        {
            // ProvideValue gets no service provider, so the lookup rests only on the key. When the
            // result serves as a binding's stringFormat, String.Format inserts the bound value
            // into the translated text.
            return (string)new Translate { Value = key }.ProvideValue(null);
        }

        /// <summary>
        /// Row 0 is star-sized and holds both the list and the fade, so the fade overlays the
        /// list's bottom 100 units. Row 1 is a fixed 2-unit line and rows 2 to 5 size to their
        /// content. The fade runs from transparent to the page colour by 0.8 of its height and has
        /// IsEnabled false. The pay button takes 7 of 10 columns and its row shows only while
        /// HaveSplitPayment is true. The pay-all button sits in the right half of its own grid.
        /// SelectedItem is two-way, so the view model can clear or change the highlighted row.
        /// </summary>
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

        // The list's header and footer are plain spacers: the header keeps the first row off the
        // separator and the footer leaves room under the fade.
        private object LoadHeaderTemplate() => new StackLayout();

        private object LoadFooterTemplate() => new StackLayout();

        /// <summary>
        /// Calls CreateContent on the fresh DataTemplate, not the page's own CreateContent method.
        /// The list therefore receives the cell grid that LoadDataTemplate's factory builds, with a
        /// new template and new converters for each cell.
        /// </summary>
        private object LoadItemTemplate() => LoadDataTemplate().CreateContent();

        private View CreateContent()
        {
            this.SetBinding(IsBusyProperty, nameof(EditTransactionViewModel.IsLoading), BindingMode.TwoWay);

            var pinEntry = new Entry();
            pinEntry.SetBinding(Entry.TextProperty, "PaymentSession.Transaction.Pin", BindingMode.TwoWay);

            var itemTemplate = new DataTemplate(() =>
            {
                var itemLayout = new StackLayout();
                var tap = new TapGestureRecognizer();
                tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.Select", source: this));
                tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
                itemLayout.GestureRecognizers.Add(tap);
                return itemLayout;
            });

            var itemsView = new CollectionView
            {
                SelectionMode = Xamarin.Forms.SelectionMode.Single,
                HeaderTemplate = new DataTemplate(() => new StackLayout()),
                FooterTemplate = new DataTemplate(() => new StackLayout()),
                ItemTemplate = itemTemplate
            };
            itemsView.SetBinding(SelectableItemsView.SelectionChangedCommandProperty, nameof(EditTransactionViewModel.SelectionChanged));
            itemsView.SetBinding(SelectableItemsView.SelectedItemProperty, nameof(EditTransactionViewModel.SelectedItem), BindingMode.TwoWay);
            itemsView.SetBinding(ItemsView.ItemsSourceProperty, "PaymentSession.Transaction.Items");

            var totalRemainLabel = new Label();
            totalRemainLabel.SetBinding(Label.TextProperty, "PaymentSession.Transaction.TotalRemain");

            var payButton = new Button();
            payButton.SetBinding(VisualElement.IsVisibleProperty, nameof(EditTransactionViewModel.HaveSplitPayment));
            payButton.SetBinding(Button.CommandProperty, nameof(EditTransactionViewModel.Pay));

            var payAllButton = new Button();
            payAllButton.SetBinding(Button.CommandProperty, nameof(EditTransactionViewModel.PayAll));

            return new StackLayout
            {
                Children =
                {
                    pinEntry,
                    itemsView,
                    totalRemainLabel,
                    payButton,
                    payAllButton
                }
            };
        }

        private DataTemplate LoadDataTemplate() =>
            new DataTemplate(() =>
            {
                var cellGrid = new Grid()
                {
                    ColumnSpacing = 0,
                    Padding = new Thickness(10, 0),
                    StyleId = "CellGrid",
                };

                // Returns a new Binding on every call, so each converter gets its own instance.
                // Through it, each converter follows the cell's BindingContext, the list item, as
                // that context changes.
                Binding CellGridContext() => new Binding("BindingContext", source: cellGrid);
                // The page is the source, so converters see the view model's current transaction
                // even though the cell's own context is a single item.
                Binding SessionTransaction() => new Binding("BindingContext.PaymentSession.Transaction", source: this);

                //Binding for BackgroundColor
                var backgroundConverter = new Converters.PaymentItemBackgroundConverter();
                // This converter, like the other item converters below, takes the value binding on
                // CustomerId so it re-evaluates when that property changes. It reads the rest of
                // the item from its bound item property.
                backgroundConverter.SetBinding(Converters.PaymentItemBackgroundConverter.ItemProperty, CellGridContext());
                cellGrid.SetBinding(BackgroundColorProperty, new Binding("CustomerId", converter: backgroundConverter));

                // Parsed from invariant strings: "40" and "100" give absolute widths and "*" gives
                // one star. With a 360-wide cell and padding of 10 on each side, the middle column
                // gets 360 - 20 - 40 - 100 = 200.
                cellGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("40") });
                cellGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("*") });
                cellGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("100") });

                //UnChecked Image
                var uncheckedImage = new Image()
                {
                    Margin = new Thickness(0, 4, 0, 0),
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Start,
                    Source = (ImageSource)new ImageSourceConverter().ConvertFromInvariantString("round_checkbox2.png")
                };
                // The three state images share column 0 and overlap. Only their converter-driven
                // IsVisible values decide which ones show.
                Grid.SetColumn(uncheckedImage, 0);
                var checkableConverter = new Converters.PaymentItemCheckableConverter();
                checkableConverter.SetBinding(Converters.PaymentItemNotAvailableConverter.ItemProperty, CellGridContext());
                uncheckedImage.SetBinding(Image.IsVisibleProperty, new Binding("CustomerId", converter: checkableConverter));
                cellGrid.Children.Add(uncheckedImage);

                //Checked Image
                var checkedImage = new Image()
                {
                    Margin = new Thickness(9, 4, 0, 4),
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Start,
                    Source = (ImageSource)new ImageSourceConverter().ConvertFromInvariantString("checkmark2.png")
                };
                Grid.SetColumn(checkedImage, 0);
                var checkedConverter = new Converters.PaymentItemCheckedConverter();
                checkedConverter.SetBinding(Converters.PaymentItemCheckedConverter.ItemProperty, CellGridContext());
                checkedImage.SetBinding(Image.IsVisibleProperty, new Binding("CustomerId", converter: checkedConverter));
                cellGrid.Children.Add(checkedImage);

                //Not Available Image
                var notAvailableImage = new Image()
                {
                    Margin = new Thickness(6, 4, 0, 0),
                    WidthRequest = 16,
                    HeightRequest = 16,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Start,
                    Source = (ImageSource)new ImageSourceConverter().ConvertFromInvariantString("star.png")
                };
                // Fixed at 16 by 16, so this marker stays small inside the 40-wide column whatever
                // the image file's size.
                Grid.SetColumn(notAvailableImage, 0);
                var notAvailableConverter = new Converters.PaymentItemNotAvailableConverter();
                notAvailableConverter.SetBinding(Converters.PaymentItemNotAvailableConverter.ItemProperty, CellGridContext());
                notAvailableImage.SetBinding(Image.IsVisibleProperty, new Binding("CustomerId", converter: notAvailableConverter));
                cellGrid.Children.Add(notAvailableImage);


                var stackDescription = new StackLayout()
                {
                    VerticalOptions = LayoutOptions.Center,
                    Spacing = 0,
                };
                // The description stack fills the star column, so its labels take whatever width
                // the fixed columns leave.
                Grid.SetColumn(stackDescription, 1);

                //Description
                var descriptionLabel = new Label
                {
                    Style = (Style)Application.Current.Resources["LabelStyle"],
                    MaxLines = 1,
                    LineBreakMode = LineBreakMode.TailTruncation
                };
                // Binding to "." hands the whole item to the converter. With MaxLines 1 and tail
                // truncation, long descriptions end in an ellipsis instead of making the row
                // taller than the list's ItemSize of 50.
                descriptionLabel.SetBinding(Label.TextProperty, new Binding(".", converter: new Converters.TransactionDescriptionConverter()));
                var descriptionColorConverter = new Converters.PaymentItemNotAvailableColorConverter();
                descriptionColorConverter.SetBinding(Converters.PaymentItemNotAvailableConverter.ItemProperty, CellGridContext());
                descriptionLabel.SetBinding(Label.TextColorProperty, new Binding("CustomerId", converter: descriptionColorConverter));
                stackDescription.Children.Add(descriptionLabel);

                //Description - Payed From
                var payedFromLabel = new Label
                {
                    Style = (Style)Application.Current.Resources["LabelBoldStyle"],
                    Margin = new Thickness(0, 0, 30, 0),
                    FontSize = 11,
                    HorizontalTextAlignment = TextAlignment.Start
                };
                var selectedConverter = new Converters.PaymentItemSelectedConverter();
                selectedConverter.SetBinding(Converters.PaymentItemSelectedConverter.TransactionProperty, SessionTransaction());
                // Visibility depends on the page's transaction as well as the row, so the label
                // can appear or disappear when the session's transaction changes.
                payedFromLabel.SetBinding(Label.IsVisibleProperty, new Binding("CustomerId", converter: selectedConverter));
                var payedFromConverter = new Converters.PaymentItemPayedFromConverter();
                // The transaction goes through LowerCaseStringConverter before it reaches
                // TransactionProperty; that converter passes a value that is not text through
                // unchanged, so the paid-from converter receives the transaction object itself.
                payedFromConverter.SetBinding(Converters.PaymentItemPayedFromConverter.TransactionProperty, new Binding("BindingContext.PaymentSession.Transaction", converter: new Converters.LowerCaseStringConverter(), source: this));
                // The converter builds the paid-from text from CustomerId together with the
                // transaction it holds.
                payedFromLabel.SetBinding(Label.TextProperty, new Binding("CustomerId", converter: payedFromConverter));
                var payedFromColorConverter = new Converters.PaymentItemNotAvailableColorConverter();
                payedFromColorConverter.SetBinding(Converters.PaymentItemNotAvailableConverter.ItemProperty, CellGridContext());
                payedFromLabel.SetBinding(Label.TextColorProperty, new Binding("CustomerId", converter: payedFromColorConverter));
                stackDescription.Children.Add(payedFromLabel);

                var stackPrice = new StackLayout()
                {
                    VerticalOptions = LayoutOptions.Center,
                    Spacing = 0,
                    Orientation = StackOrientation.Vertical,
                };
                // The price stack sits in the fixed 100-wide column. Its labels use a right margin
                // of 20, leaving 80 units for the text.
                Grid.SetColumn(stackPrice, 2);

                //Price
                var stackPriceContainer = new Label
                {
                    Style = (Style)Application.Current.Resources["LabelStyle"],
                    Margin = new Thickness(0, 0, 20, 0),
                    HorizontalTextAlignment = TextAlignment.End,
                };

                // The binding applies the converter first and then the localized format, so the
                // formatted result is the converted Price placed into the translated text.
                stackPriceContainer.SetBinding(Label.TextProperty, new Binding("Price", converter: new Converters.LowerCaseStringConverter(), stringFormat: (string)new Translate { Value = "EDIT_TRANSACTION_PRICE" }.ProvideValue(null)));
                var priceColorConverter = new Converters.PaymentItemNotAvailableColorConverter();
                priceColorConverter.SetBinding(Converters.PaymentItemNotAvailableConverter.ItemProperty, CellGridContext());
                stackPriceContainer.SetBinding(Label.TextColorProperty, new Binding("CustomerId", converter: priceColorConverter));

                stackPrice.Children.Add(stackPriceContainer);

                //Price - Status
                var stackPriceStatus = new Label
                {
                    Style = (Style)Application.Current.Resources["LabelBoldStyle"],
                    Margin = new Thickness(0, 0, 20, 0),
                    FontSize = 11,
                    HorizontalTextAlignment = TextAlignment.End
                };

                // The label text is fixed and only visibility is bound, so changing ItemStatus
                // just shows or hides the paid marker.
                stackPriceStatus.SetBinding(Label.IsVisibleProperty, new Binding("ItemStatus", converter: new Converters.PaymentItemPayedConverter()));
                stackPriceStatus.Text = (string)new Translate { Value = "EDIT_TRANSACTION_PAYED" }.ProvideValue(null);
                var statusColorConverter = new Converters.PaymentItemNotAvailableColorConverter();
                statusColorConverter.SetBinding(Converters.PaymentItemNotAvailableConverter.ItemProperty, CellGridContext());
                stackPriceStatus.SetBinding(Label.TextColorProperty, new Binding("CustomerId", converter: statusColorConverter));

                stackPrice.Children.Add(stackPriceStatus);

                //Price - In Payment
                var stackPriceInPayment = new Label
                {
                    Style = (Style)Application.Current.Resources["LabelBoldStyle"],
                    Margin = new Thickness(0, 0, 20, 0),
                    FontSize = 11,
                    HorizontalTextAlignment = TextAlignment.End
                };

                stackPriceInPayment.Text = (string)new Translate { Value = "EDIT_TRANSACTION_IN_PAYMENT" }.ProvideValue(null);
                var inPaymentConverter = new Converters.PaymentItemInPaymentConverter();
                inPaymentConverter.SetBinding(Converters.PaymentItemInPaymentConverter.ItemProperty, CellGridContext());
                // Shown from the item's Locked value, with the converter also reading the item
                // through its bound item property.
                stackPriceInPayment.SetBinding(Label.IsVisibleProperty, new Binding("Locked", converter: inPaymentConverter));
                var inPaymentColorConverter = new Converters.PaymentItemNotAvailableColorConverter();
                inPaymentColorConverter.SetBinding(Converters.PaymentItemNotAvailableConverter.ItemProperty, CellGridContext());
                stackPriceInPayment.SetBinding(Label.TextColorProperty, new Binding("CustomerId", converter: inPaymentColorConverter));

                stackPrice.Children.Add(stackPriceInPayment);

                // The two stacks are added after their children are filled. Their columns come
                // from the Grid.SetColumn calls made earlier.
                cellGrid.Children.Add(stackDescription);
                cellGrid.Children.Add(stackPrice);

                //Separator
                var separator = new BoxView()
                {
                    Margin = new Thickness(40, 0, 20, 0),
                    VerticalOptions = LayoutOptions.End,
                    BackgroundColor = Color.White,
                    HeightRequest = 1
                };
                // Spans all three columns along the bottom edge. With cell padding of 10, the left
                // margin of 40 starts the line at 50 units, exactly where column 1 begins, so it
                // runs under the text but not under the check images.
                Grid.SetColumn(separator, 0);
                Grid.SetColumnSpan(separator, 3);
                cellGrid.Children.Add(separator);

                // The factory returns a new grid each time the template is used, with its own set
                // of converters.
                return cellGrid;
            });
    }
}
