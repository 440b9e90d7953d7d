/*
 * Drives the take-away catalog page: choosing an article, or the configure command, puts it on the
 * shared session and opens the article page, and the cart command opens the cart. The
 * ActionInProgress flag lets only one of these navigations run at a time, and it is not reset if a
 * navigation throws. After an article is added, ShowToast shows the cart notice and starts a
 * one-shot timer. The timer's elapsed handler hides the notice on the main thread. The page also
 * listens to its own property changes, so base updates re-evaluate BarHeight and open the selected
 * article.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Timers;
using JalsaLio;
using JalsaLio.Mvvm.TakeAway.Entities;
using JalsaLio.Services.Article.Entities;
using JalsaLio.Services.Group.Entities;
using Galdadex.Mvvm.Entities;
using Xamarin.Forms;

namespace Galdadex.Mvvm.TakeAway
{
    /// <summary>
    /// The catalog page. Selecting an article opens its detail, and the two-second cart notice can
    /// also be raised from the detail page.
    /// </summary>
    public class CatalogTakeAwayViewModel : JalsaLio.Mvvm.TakeAway.CatalogTakeAwayViewModel
    {
        public CatalogTakeAwayViewModel()
        {
            // With AutoReset off, each Start gives a single Elapsed after the 2000 ms Interval,
            // not a repeating tick.
            _timer = new Timer();
            _timer.Elapsed += _timer_Elapsed;
            _timer.AutoReset = false;
            _timer.Interval = 2000;
            OpenCart = new Command(async () => await DoOpenCart());
            ArticleConfigure = new Command<Article>(async (article) => await DoArticleConfigure(article));
            // Listening to its own PropertyChanged lets base changes to HaveSubGroups and
            // SelectedArticle drive BarHeight and navigation.
            PropertyChanged += OnBasePropertyChanged;
        }

        private void _timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // System.Timers.Timer raises Elapsed on a worker thread, so the change to the bound
            // CartToastIsVisible is moved onto the UI thread.
            Device.BeginInvokeOnMainThread(() =>
            {
                // A one-shot timer is already disabled when it fires, so Enabled is true here only
                // if ShowToast restarted it before this ran. In that case the notice stays up and
                // the later expiry hides it.
                if (!_timer.Enabled) HideToast();
            });
        }

        public System.Windows.Input.ICommand OpenCart { get; }
        public System.Windows.Input.ICommand ArticleConfigure { get; }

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

        public override async Task PrepareAsync(object navigationData)
        {
            await base.PrepareAsync(navigationData);

            // Exposes ShowToast through the session so the article page can show this page's
            // notice after an add.
            TakeAwaySession.ShowCatalogCartToast = () =>
            {
                ShowToast();
            };
        }

        async System.Threading.Tasks.Task DoOpenCart()
        {
            if (ActionInProgress) return;

            ActionInProgress = true;
            await NavigationService.NavigateToAsync<CartTakeAwayViewModel>(TakeAwaySession);
            ActionInProgress = false;
        }

        async System.Threading.Tasks.Task DoArticleConfigure(Article article)
        {
            if (ActionInProgress) return;

            ActionInProgress = true;
            TakeAwaySession.CurrentArticle = article;
            await NavigationService.NavigateToAsync<ArticleTakeAwayViewModel>(new TakeAwayArticleArgs(TakeAwaySession, true));
            ActionInProgress = false;
        }

        async void DoOpenArticle()
        {
            // The null check also covers the SelectedArticle = null reset below, which raises a
            // change that comes back into this method.
            if (ActionInProgress || SelectedArticle == null) return;

            ActionInProgress = true;
            // The article page reads the chosen article from the session rather than from the
            // arguments.
            TakeAwaySession.CurrentArticle = SelectedArticle;
            await NavigationService.NavigateToAsync<ArticleTakeAwayViewModel>(new TakeAwayArticleArgs(TakeAwaySession, true));
            // SelectedArticle is reset after navigation so the same article can be picked again.
            // The change event that this raises returns early on null.
            SelectedArticle = null;
            ActionInProgress = false;
        }

        void OnBasePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(HaveSubGroups))
            {
                RaisePropertyChanged(nameof(BarHeight));
            }

            if (e.PropertyName == nameof(SelectedArticle))
            {
                // DoOpenArticle is async void, so this handler returns as soon as navigation
                // starts.
                DoOpenArticle();
            }
        }

        private bool _isMainGroupsOpened;

        public bool IsMainGroupsOpened
        {
            get => _isMainGroupsOpened;
            set
            {
                if (_isMainGroupsOpened == value) return;
                _isMainGroupsOpened = value;
                RaisePropertyChanged(nameof(IsMainGroupsOpened));
            }
        }

        /// <summary>
        /// The subgroup bar takes 40 units only when subgroups exist, and 0 otherwise.
        /// </summary>
        public int BarHeight
        {
            get
            {
                if (!HaveSubGroups)
                {
                    return 0;
                }
                return 40;
            }
        }

        protected override void DoSelectMainGroup(Group group)
        {
            base.DoSelectMainGroup(group);
            // Choosing a main group closes the group picker.
            IsMainGroupsOpened = false;
        }

        protected override Task OnArticleAdded(Article article)
        {
            // A null article shows no notice and still returns a completed task.
            if (article == null)
            {
                return Task.CompletedTask;
            }

            ShowToast();
        
            return Task.CompletedTask;
        }

        void ShowToast()
        {
            // Stopping first restarts the full two seconds on each add: a second add 1.5 s after
            // the first keeps the notice up until 3.5 s.
            _timer.Stop();
            CartToastIsVisible = true;
            _timer.Start();
        }

        void HideToast()
        {
            // Stopping here keeps a pending expiry from firing after the notice is already hidden.
            _timer.Stop();
            CartToastIsVisible = false;
        }
    }
}
