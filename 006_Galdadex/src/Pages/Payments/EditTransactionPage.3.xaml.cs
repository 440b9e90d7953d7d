using System;
using System.Diagnostics.CodeAnalysis;
using Galdadex.Mvvm.Payments;
using Galdadex.Mvvm.Tabs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdadex.Pages.Payments
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditTransactionPage : BasePage
    {
        /// <summary>
        /// Builds the payment view in code; every binding path resolves against the page's
        /// BindingContext, which must be an EditTransactionViewModel.
        /// </summary>
        private View CreateContent()
        {
            // TwoWay lets the page's busy state write back to IsLoading as well as follow it.
            this.SetBinding(IsBusyProperty, nameof(EditTransactionViewModel.IsLoading), BindingMode.TwoWay);

            var pinEntry = new Entry();
            pinEntry.SetBinding(Entry.TextProperty, "PaymentSession.Transaction.Pin", BindingMode.TwoWay);

            var itemTemplate = new DataTemplate(() =>
            {
                var itemLayout = new StackLayout();
                var tap = new TapGestureRecognizer();
                // Inside a template the BindingContext is the bill item, so the source is the page
                // itself to reach the view model's Select command.
                tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.Select", source: this));
                // "." passes the tapped item itself as the command parameter.
                tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
                itemLayout.GestureRecognizers.Add(tap);
                return itemLayout;
            });

            var itemsView = new CollectionView
            {
                SelectionMode = SelectionMode.Single,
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
            // The Pay button shows only while HaveSplitPayment is true; PayAll stays always
            // visible.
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
    }
}
