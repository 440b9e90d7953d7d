/*
 * Extends the take-away article page with a cart toast and a cart command. When an article is
 * added from the catalog, the toast is shown and a one-shot two-second timer hides it. OpenCart
 * opens the cart with the shared TakeAwaySession and is guarded against re-entry by
 * ActionInProgress. Configurable articles navigate back before the base adds them.
 */
using System;
using System.Threading.Tasks;
using System.Timers;
using JalsaLio;
using JalsaLio.Services.Article.Entities;
using JalsaLio.Services.Payment.Entities;
using Xamarin.Forms;

namespace Galdadex.Mvvm.TakeAway
{
    public class ArticleTakeAwayViewModel : JalsaLio.Mvvm.TakeAway.ArticleTakeAwayViewModel
    {
        public ArticleTakeAwayViewModel() : base()
        {
            _timer = new Timer();
            _timer.Elapsed += _timer_Elapsed;
            // AutoReset false makes each Start a single two-second countdown, so the toast is
            // hidden once per show.
            _timer.AutoReset = false;
            _timer.Interval = 2000;
            OpenCart = new Command(async () => await DoOpenCart());
        }

        /// <summary>
        /// The Elapsed event fires on a thread-pool thread, so the property change is raised on
        /// the UI thread, unless the countdown was restarted meanwhile.
        /// </summary>
        private void _timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                if (!_timer.Enabled) HideToast();
            });
        }

        public System.Windows.Input.ICommand OpenCart { get; }

        private bool _actionInProgress;
        private bool _cartToastIsVisible;

        private Timer _timer;

        public bool ActionInProgress
        {
            get => _actionInProgress;
            set
            {
                if (_actionInProgress == value) return;
                _actionInProgress = value;
                RaisePropertyChanged(nameof(ActionInProgress));
            }
        }

        public bool CartToastIsVisible
        {
            get => _cartToastIsVisible;
            set
            {
                if (_cartToastIsVisible == value) return;
                _cartToastIsVisible = value;
                RaisePropertyChanged(nameof(CartToastIsVisible));
            }
        }

        async System.Threading.Tasks.Task DoOpenCart()
        {
            // A second tap while navigation is awaited returns here, so the cart page is not
            // pushed twice.
            if (ActionInProgress) return;

            ActionInProgress = true;
            await NavigationService.NavigateToAsync<CartTakeAwayViewModel>(TakeAwaySession);
            ActionInProgress = false;
        }

        protected override Task OnArticleAdded(Article article)
        {
            // Nothing happens for a null article or one added outside the catalog; the base
            // OnArticleAdded is not called in either case.
            if (article == null || !FromCatalog)
            {
                return Task.CompletedTask;
            }

            ShowToast();
            // The null-conditional calls let the session or its callback be absent.
            TakeAwaySession?.ShowCatalogCartToast?.Invoke();
            return Task.CompletedTask;
        }

        protected override async Task DoConfigurableArticleAdd(Article article)
        {
            // Returns to the previous page before the base add runs.
            await NavigationService.NavigateBackAsync();

            await base.DoConfigurableArticleAdd(article);
        }

        void ShowToast()
        {
            // Stopping before Start resets the countdown, so rapid adds keep the toast visible for
            // two seconds after the last one.
            _timer.Stop();
            CartToastIsVisible = true;
            _timer.Start();
        }

        void HideToast()
        {
            _timer.Stop();
            CartToastIsVisible = false;
        }
    }
}
