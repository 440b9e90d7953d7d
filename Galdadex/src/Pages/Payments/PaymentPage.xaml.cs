/*
 * Builds the checkout page for the current order. The constructor shows the basket through an item
 * template built in code, makes sure a current order and delivery address exist, and then lays out
 * the page by order type: collection, delivery, or the type it assigns when the order has none. A
 * basket change handler closes the page once the basket is empty, unsubscribing before it does.
 * Carousel selection events are filtered so that only a real card change updates the view model
 * and runs its swipe command. Payment details are copied into the view model only when the order
 * already has a payment.
 */
using JalsaLio;
using JalsaLio.Services.Addresses.Delivery;
using JalsaLio.Services.InternationalizationService;
using JalsaLio.Services.Payment;
using JalsaLio.Services.Payment.Entities;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Galdadex.Mvvm.Payments;
using Galdadex.Converters;
using Xamarin.Essentials;
using System;
using System.Linq;
using System.Collections.ObjectModel;
using JalsaLio.Services.Payment.Enumerations;
using System.Collections.Specialized;
using JalsaLio.BusinessLogic;
using JalsaLio.Extensions;
using Microsoft.AppCenter.Crashes;

namespace Galdadex.Pages.Payments
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PaymentPage : BasePage
    {
        /// <summary>
        /// Resolved once in the constructor and shared by ItemSelected and SetPaymentInfo.
        /// </summary>
        private readonly PaymentViewModel _viewModel;

        public PaymentPage()
        {
            InitializeComponent();

            // Set before the items source below, so every basket row is built from this code-made
            // template.
            CartCollectionView.ItemTemplate = CreateCartItemTemplate();

            _viewModel = App.ServiceResolver.Resolve<PaymentViewModel>();
            
            // GetCustomerBasket is called again for each check. If the basket or its content is
            // null, the list stays empty and no close-on-empty handler is attached.
            if (ChefData.CustomerOrder.GetCustomerBasket() != null && 
                  ChefData.CustomerOrder.GetCustomerBasket().BasketContent != null)
            {
                CartCollectionView.ItemsSource = ChefData.CustomerOrder.GetCustomerBasket().BasketContent;
                // Removing before adding means this page instance holds the handler at most once,
                // even if this code runs again.
                ChefData.CustomerOrder.GetCustomerBasket().BasketContent.CollectionChanged -= CartCollectionView_CollectionChanged;
                ChefData.CustomerOrder.GetCustomerBasket().BasketContent.CollectionChanged += CartCollectionView_CollectionChanged;
            }

            // Creating the order and address here means the reads of Type and DeliveryAddress
            // below cannot throw on null.
            if (ChefData.CurrentOrder == null)
                ChefData.CurrentOrder = new JalsaLio.Services.Orders.Entities.Order();

            if (ChefData.CurrentOrder.DeliveryAddress == null)
                ChefData.CurrentOrder.DeliveryAddress = new JalsaLio.Services.Addresses.Delivery.DeliveryAddress();

            // Order types other than the three handled cases leave the layout as the XAML defines
            // it.
            switch (ChefData.CurrentOrder.Type)
            {
                // An order with no type is given Ine. Apart from hiding the logos on iOS, it keeps
                // the default grid visibility.
                case JalsaLio.Services.Orders.Enumerations.OrderType.None:
                    ChefData.CurrentOrder.Type = JalsaLio.Services.Orders.Enumerations.OrderType.Ine;

                    if (DeviceInfo.Platform == DevicePlatform.iOS)
                        LogosGrid.IsVisible = false;

                    break;
                case JalsaLio.Services.Orders.Enumerations.OrderType.Collection:
                    // The cast uses "as", so a resource that is not a ControlTemplate gives null.
                    // The same template is applied to both LogosGrid and LogosOnTop.
                    ControlTemplate template = App.Current.Resources["ClickAndCollectTemplate"] as ControlTemplate;
                    LogosGrid.ControlTemplate = template;

                    if (DeviceInfo.Platform == DevicePlatform.iOS)
                        LogosGrid.IsVisible = false;

                    LogosOnTop.ControlTemplate = template;
                    DeliveryGrid.IsVisible = false;
                    CollectionGrid.IsVisible = true;
                    CollectionHereGrid.IsVisible = true;
                    CollectionTimeGrid.IsVisible = true;

                    // The address and lead time are filled in only when a supplier is set.
                    // Otherwise those labels keep whatever content the XAML gives them.
                    if (ChefData.CurrentOrder.Supplier != null)
                    {
                        CollectionHereAddress.Content = ChefData.CurrentOrder.Supplier.Description;
                        CollectionTime.Content = JalsaLio.BusinessLogic.SupplierTimeCalculator.SupplierLeadTime(ChefData.CurrentOrder.Supplier).ToString();
                    }
                    // Each order type sets its own fixed bag price text.
                    BagPrice.Content = "5p";
                    break;

                case JalsaLio.Services.Orders.Enumerations.OrderType.Delivery:
                    // This reuses the template variable declared in the collection section. Switch
                    // sections share one scope, and the variable is assigned here before it is
                    // read.
                    template = App.Current.Resources["DeliveryTemplate"] as ControlTemplate;
                    LogosGrid.ControlTemplate = template;

                    if (DeviceInfo.Platform == DevicePlatform.iOS)
                        LogosGrid.IsVisible = false;

                    LogosOnTop.ControlTemplate = template;

                    DeliveryGrid.IsVisible = true;
                    CollectionGrid.IsVisible = false;
                    if (ChefData.CurrentOrder.DeliveryAddress != null)
                    {
                        // The delivery address is rendered as compact HTML for the label.
                        DeliveryAddress.Content = AddressFormatter.FormatAddressToHtml(ChefData.CurrentOrder.DeliveryAddress, AddressFormatOption.Compact, true);
                    }
                    if (ChefData.CurrentOrder.Supplier != null)
                    {
                        DeliveryTime.Content = JalsaLio.BusinessLogic.SupplierTimeCalculator.SupplierLeadTime(ChefData.CurrentOrder.Supplier).ToString();
                    }
                    else
                    {
                        // This fixed text is shown when no supplier is set, so the lead time
                        // cannot be calculated.
                        DeliveryTime.Content = "30-45 minutes";
                    }

                    BagPrice.Content = "FREE";
                    break;
            }

            // The view model's Payment is replaced only when the order carries one; otherwise the
            // view model keeps its own value.
            if (ChefData.CurrentOrder != null && ChefData.CurrentOrder.Payment != null)
            {
                SetPaymentInfo();
            }
        }

        /// <summary>
        /// The factory lambda runs once per displayed item, so each row gets its own controls. The
        /// bindings resolve against that row's basket item.
        /// </summary>
        private DataTemplate CreateCartItemTemplate()
        {
            return new DataTemplate(() =>
            {
                // Row 0 holds the description and price, row 1 the item details and row 2 the
                // separator. The star column gives the description the spare width, and the auto
                // column sizes to the price.
                var cellGrid = new Grid
                {
                    StyleId = "CellGrid",
                    ColumnSpacing = 0,
                    RowSpacing = 0,
                    Padding = new Thickness(10, 16, 10, 0),
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = GridLength.Star },
                        new ColumnDefinition { Width = GridLength.Auto }
                    },
                    RowDefinitions =
                    {
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto }
                    }
                };

                var quantitySpan = new Span();
                quantitySpan.SetBinding(Span.TextProperty, new Binding("Quantity"));

                var descriptionSpan = new Span();
                // The row text is built from three spans, quantity then " - " then the converted
                // description. For example, a quantity of 2 gives "2 - " followed by the
                // description.
                descriptionSpan.SetBinding(Span.TextProperty, new Binding("CheckoutDescription", converter: new LowerCaseStringConverter()));

                // A single line with tail truncation keeps long descriptions from growing the row.
                var descriptionLabel = new Label
                {
                    Style = App.Current.Resources["LabelStyle"] as Style,
                    Margin = new Thickness(30, 0, 0, 0),
                    MaxLines = 1,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    FormattedText = new FormattedString
                    {
                        Spans = { quantitySpan, new Span { Text = " - " }, descriptionSpan }
                    }
                };

                // This binds to BindingContext.Item.TransactionType on the element found by the
                // name "BasePage". When that value matches "0", the setter replaces the label text
                // with the whole item passed through TransactionDescriptionConverter, which
                // overrides the formatted spans.
                var transactionTrigger = new DataTrigger(typeof(Label))
                {
                    Binding = new Binding("BindingContext.Item.TransactionType", source: FindByName("BasePage")),
                    Value = "0"
                };
                transactionTrigger.Setters.Add(new Setter
                {
                    Property = Label.TextProperty,
                    Value = new Binding(".", converter: new TransactionDescriptionConverter())
                });
                descriptionLabel.Triggers.Add(transactionTrigger);
                cellGrid.Children.Add(descriptionLabel);

                var priceLabel = new Label
                {
                    Style = App.Current.Resources["LabelStyle"] as Style,
                    Margin = new Thickness(0, 0, 30, 0),
                    HorizontalTextAlignment = TextAlignment.End
                };
                Grid.SetColumn(priceLabel, 1);
                // The format string is looked up from the "PAYMENT_PRICE" translation key with no
                // service provider, once for each row as it is built.
                priceLabel.SetBinding(Label.TextProperty, new Binding("CheckoutPrice",
                    converter: new LowerCaseStringConverter(),
                    stringFormat: (string)new Translate { Value = "PAYMENT_PRICE" }.ProvideValue(null)));
                cellGrid.Children.Add(priceLabel);

                var itemDetailsLayout = new StackLayout
                {
                    Margin = new Thickness(53, 10, 30, 0)
                };
                // The item details sit in row 1, column 0. They are listed through a bindable
                // layout and hidden when HaveItemDetails is false.
                Grid.SetRow(itemDetailsLayout, 1);
                itemDetailsLayout.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("OrderedItemDetails"));
                itemDetailsLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("HaveItemDetails"));
                BindableLayout.SetItemTemplate(itemDetailsLayout, CreateItemDetailTemplate());
                cellGrid.Children.Add(itemDetailsLayout);

                var separator = new BoxView
                {
                    Margin = new Thickness(30, 16, 30, 0),
                    VerticalOptions = LayoutOptions.End,
                    BackgroundColor = Color.White,
                    HeightRequest = 1
                };
                // The separator spans both columns in row 2. Inverting ListIsLast hides it on the
                // final item, so no line is drawn after the last row.
                Grid.SetColumn(separator, 0);
                Grid.SetColumnSpan(separator, 2);
                Grid.SetRow(separator, 2);
                separator.SetBinding(VisualElement.IsVisibleProperty, new Binding("ListIsLast", converter: new InverseBoolConverter()));
                cellGrid.Children.Add(separator);

                return cellGrid;
            });
        }

        /// <summary>
        /// This handler runs on every basket change but acts only when the basket exists and has no
        /// items left. It unsubscribes before closing, so later changes to the same collection
        /// cannot trigger a second close from this page.
        /// </summary>
        private void CartCollectionView_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (ChefData.CustomerOrder.GetCustomerBasket() != null &&
                ChefData.CustomerOrder.GetCustomerBasket().BasketContent != null &&
                !ChefData.CustomerOrder.GetCustomerBasket().BasketContent.Any())
            {
                ChefData.CustomerOrder.GetCustomerBasket().BasketContent.CollectionChanged -= CartCollectionView_CollectionChanged;
                PaymentPageClose();
            }
        }

        public void ItemSelected(object sender, SelectionChangedEventArgs e)
        {
            // Even without using SelectedItem="{Binding SelectedItem}" the CarouselViewControl attempts to set a null value into the VM on
            // every refresh - this is a shonky work around until Microsoft resolves this problem
            Xamarin.Forms.CarouselView senderCarousel = (Xamarin.Forms.CarouselView)sender;

            // A carousel at position 0 or 999 with an empty selection is treated as a refresh and
            // ignored. A change in selection count is treated as a collection change, and a
            // selection matching the current card is treated as no change.
            if ((senderCarousel.Position == 0 || senderCarousel.Position == 999) &&
                e.CurrentSelection.Count == 0)
            {
                // do nothing - we are in a refresh situation
            }
            else if (e.CurrentSelection.Count != e.PreviousSelection.Count)
            {
                // do nothing as we are in the middle of a collection change
            }
            else if (e.CurrentSelection.Count != 0 && _viewModel.CurrentPaymentCard != (PaymentCard)e.CurrentSelection[0])
            {
                // if we get here then it's a genuine card selection
                _viewModel.CurrentPaymentCard = (PaymentCard)e.CurrentSelection[0];
                // The card is set before the command runs, so the command sees the new card. It
                // receives the carousel as its parameter.
                _viewModel.CardSelectedUsingSwipeCommand.Execute(senderCarousel);

                // Temporary fix to prevent Android phone pop-out/ configuration changed on carousel position changed
                senderCarousel.IsSwipeEnabled = false;
            }
            else
            {
                // do nothing as nothing has actually changed
            }
        }

        /// <summary>
        /// Any exception while copying the payment or building the label is reported to App Center
        /// Crashes and swallowed. In that case the label keeps its earlier text.
        /// </summary>
        private void SetPaymentInfo()
        {
            try
            {
                _viewModel.Payment = ChefData.CurrentOrder.Payment;
                // For example, if ReturnCurrencySymbol returns "£" for the payment's currency, the
                // label reads "Total Price (£)".
                CheckoutPriceLabel.Text = $"Total Price ({JalsaLio.Tools.CurrencyTools.ReturnCurrencySymbol(_viewModel.Payment.Currency)})";
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }
        }
    }
}
