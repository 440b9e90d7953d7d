/*
 * Backs the take-away cart. It watches the shared TakeAwaySession to reload rows when the
 * transaction changes and to re-evaluate whether checkout is allowed. Opening an item makes it the
 * session's current article, navigates to the article page, then listens to that article. Quantity
 * edits then update the matching row, or trigger a refresh for configurable articles. Handlers are
 * detached before PrepareAsync re-attaches them, and again by a disposable.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using JalsaLio;
using JalsaLio.Mvvm.TakeAway.Entities;
using JalsaLio.Services.Payment.Entities;
using Xamarin.Forms;

namespace Galdadex.Mvvm.TakeAway
{
    public class CartTakeAwayViewModel : JalsaLio.Mvvm.TakeAway.CartTakeAwayViewModel
    {
        public CartTakeAwayViewModel()
        {
            // CanDoOpenCheckout is re-queried only when ChangeCanExecute runs in
            // OnTakeAwaySessionPropertyChanged.
            OpenCheckout = new Command(async () => await DoOpenCheckout(), CanDoOpenCheckout);
            OpenItemDetail = new Command<Item>(async (item) => await DoOpenItemDetail(item));
        }
        public ICommand OpenCheckout { get; }
        public ICommand OpenItemDetail { get; }

        private Item _currentArticle;
        public Item CurrentArticle
        {
            get => _currentArticle;
            set
            {
                if (Equals(_currentArticle, value)) return;
                _currentArticle = value;
                RaisePropertyChanged(nameof(CurrentArticle));
            }
        }

        public override async Task PrepareAsync(object navigationData)
        {
            // Unsubscribing before re-subscribing means a repeated PrepareAsync does not attach
            // the handler twice to the same session.
            if (TakeAwaySession != null)
            {
                TakeAwaySession.PropertyChanged -= OnTakeAwaySessionPropertyChanged;
            }

            await base.PrepareAsync(navigationData);

            if (TakeAwaySession != null)
            {
                TakeAwaySession.PropertyChanged += OnTakeAwaySessionPropertyChanged;
            }

            // Each PrepareAsync call adds another disposable; removing a handler that is not
            // attached has no effect, so repeats are harmless.
            Disposables.Add(() =>
            {
                if (TakeAwaySession != null)
                {
                    TakeAwaySession.PropertyChanged -= OnTakeAwaySessionPropertyChanged;
                }

                if (TakeAwaySession?.CurrentArticle != null)
                {
                    TakeAwaySession.CurrentArticle.PropertyChanged -= OnCurrentArticlePropertyChanged;
                }
            });
        }

        private void OnTakeAwaySessionPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A checkout replaces the transaction: the rows follow its items (a refresh sets it itself).
            if (e.PropertyName == nameof(TakeAwaySession.Transaction) && !IsLoading)
            {
                LoadArticles();
            }
            ((Command)OpenCheckout).ChangeCanExecute();
        }

        private async Task DoOpenCheckout()
        {
            if (ActionInProgress) return;

            ActionInProgress = true;
            await NavigationService.NavigateToAsync<CheckoutTakeAwayViewModel>(TakeAwaySession);
            ActionInProgress = false;
        }

        public bool CanDoOpenCheckout()
        {
            // A null session, transaction or item list makes the lifted comparison false, so
            // checkout stays disabled; for example Count 0 gives false and 2 gives true.
            return TakeAwaySession?.Transaction?.Items?.Count > 0;
        }

        private async Task DoOpenItemDetail(Item item)
        {
            // Detaches from the previous article first, so only one article at a time updates the
            // rows.
            if (TakeAwaySession.CurrentArticle != null)
            {
                TakeAwaySession.CurrentArticle.PropertyChanged -= OnCurrentArticlePropertyChanged;
            }

            // A null item sets the current article to null, and then no listener is attached after
            // navigation.
            TakeAwaySession.CurrentArticle = item?.Article;
            await NavigationService.NavigateToAsync<ArticleTakeAwayViewModel>(TakeAwaySession);
            // Subscribes once navigation returns, so later changes to this article reach the cart
            // through the handler.
            if (TakeAwaySession.CurrentArticle != null)
            {
                TakeAwaySession.CurrentArticle.PropertyChanged += OnCurrentArticlePropertyChanged;
            }

            // Resets the bound selection to null after each open.
            CurrentArticle = null;
        }

        private async void OnCurrentArticlePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (TakeAwaySession?.CurrentArticle == null) return;

            if (e.PropertyName == nameof(TakeAwaySession.CurrentArticle.Quantity))
            {
                if (TakeAwaySession.CurrentArticle.IsConfigurable)
                {
                    await DoRefresh();
                }
                else
                {
                    // Rows are matched by ExternalId, and without a match nothing changes. For
                    // example, a quantity set to 0 removes the row and raises NoItems.
                    var item = Items?.FirstOrDefault(x => x.Article.ExternalId  == TakeAwaySession.CurrentArticle.ExternalId);
                    if (item == null) return;
                    item.Quantity = TakeAwaySession.CurrentArticle.Quantity;
                    if (item.Quantity == 0)
                    {
                        Items.Remove(item);
                        RaisePropertyChanged(nameof(NoItems));
                    }
                }
            }
        }
    }
}
