/*
 * Shows a takeaway store's catalog as main groups, subgroups and articles, and keeps a server-side
 * transaction's cart in step with a local session object. PrepareAsync takes the session from
 * navigation data, and InitializeAsync then loads groups, per-store article data and attributes,
 * drops disabled entries and empty groups, fills the session, rebuilds the three bound collections
 * and replays any old cart. Selection lives in the groups' IsSelected flags: the selected main
 * group decides which subgroups load, and the selected subgroup, or the main group when there is
 * none, decides which articles show. Add and remove call the service first and change the session
 * only after that call returns. On dispose, an unpaid transaction is deleted on the server.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using JalsaLio.Common.Entities;
using JalsaLio.Helpers;
using JalsaLio.Mvvm.Base;
using JalsaLio.Services.Article.Entities;
using JalsaLio.Services.ArticleAttribute;
using JalsaLio.Services.ArticleStore;
using JalsaLio.Services.Group;
using JalsaLio.Services.Group.Entities;
using JalsaLio.Services.Payment.Entities;
using JalsaLio.Services.TakeAway;
using JalsaLio.Services.TakeAway.Entities;
using Xamarin.Forms;

namespace JalsaLio.Mvvm.TakeAway
{
    /// <summary>
    /// Derived view models hook into loading and cart changes through the protected virtual On...
    /// methods and DoDeleteTransaction; the load sequence itself stays private.
    /// </summary>
    public abstract class CatalogTakeAwayViewModel : BaseViewModel
    {
        #region Fields

        /// <summary>
        /// Holds the main group whose articles show when no subgroup is selected; it is set by
        /// LoadMainGroups and DoSelectMainGroup.
        /// </summary>
        private Group _mainGroup;
        private Article _selectedArticle;
        private Mvvm.TakeAway.Entities.TakeAwaySession _takeAwaySession;
        private ICommand _articleSelectionChanged;
        private ICommand _articleAdd;
        private ICommand _articleRemove;

        #endregion

        #region Properties

        /// <summary>
        /// These instances are never replaced, only cleared and refilled, so views bound to them
        /// stay attached across refreshes.
        /// </summary>
        public ObservableCollection<Group> MainGroups { get; } = new ObservableCollection<Group>();
        public ObservableCollection<Group> SubGroups { get; } = new ObservableCollection<Group>();
        public ObservableCollection<Article> Articles { get; } = new ObservableCollection<Article>();

        #endregion

        #region Services

        protected GroupService GroupService { get; }
        protected ArticleStoreService ArticleStoreService { get; }
        protected ArticleAttributeService ArticleAttributeService { get; }
        protected TakeAwayService TakeAwayService { get; }

        #endregion

        #region Commands

        public Group MainGroup
        {
            get => _mainGroup;
            set
            {
                if (Equals(_mainGroup, value))
                {
                    return;
                }

                _mainGroup = value;
                RaisePropertyChanged(nameof(MainGroup));
            }
        }

        /// <summary>
        /// Computed on every read, so nothing notifies on its own; code that changes IsSelected on
        /// main groups must raise both property names, as DoSelectMainGroup and LoadMainGroups do.
        /// With four main groups and one selected, the count is 3.
        /// </summary>
        public IEnumerable<Group> VisibleMainGroups => MainGroups.Where(g => !g.IsSelected);
        public int VisibleMainGroupsCount => VisibleMainGroups.Count();

        /// <summary>
        /// Also computed on read; LoadSubGroups raises its change after each rebuild.
        /// </summary>
        public bool HaveSubGroups => SubGroups.Count > 0;

        public Article SelectedArticle
        {
            get => _selectedArticle;
            set
            {
                if (Equals(_selectedArticle, value))
                {
                    return;
                }

                _selectedArticle = value;
                RaisePropertyChanged(nameof(SelectedArticle));
            }
        }

        public Mvvm.TakeAway.Entities.TakeAwaySession TakeAwaySession
        {
            get => _takeAwaySession;
            // Only PrepareAsync or a derived class can assign the session.
            protected set
            {
                if (Equals(_takeAwaySession, value))
                {
                    return;
                }

                _takeAwaySession = value;
                RaisePropertyChanged(nameof(TakeAwaySession));
            }
        }

        public ICommand ArticleSelectionChanged
        {
            get => _articleSelectionChanged;
            set
            {
                if (Equals(_articleSelectionChanged, value))
                {
                    return;
                }
                _articleSelectionChanged = value;
                RaisePropertyChanged(nameof(ArticleSelectionChanged));
            }
        }

        public ICommand ArticleAdd
        {
            get => _articleAdd;
            set
            {
                if (Equals(_articleAdd, value))
                {
                    return;
                }
                _articleAdd = value;
                RaisePropertyChanged(nameof(ArticleAdd));
            }
        }

        public ICommand ArticleRemove
        {
            get => _articleRemove;
            set
            {
                if (Equals(_articleRemove, value))
                {
                    return;
                }
                _articleRemove = value;
                RaisePropertyChanged(nameof(ArticleRemove));
            }
        }
        
        public ICommand SelectMainGroup { get; }
        public ICommand SelectSubGroup { get; }

        #endregion

        #region Constructor

        /// <summary>
        /// Every service comes from DependencyService, so each must be registered before this
        /// constructor runs.
        /// </summary>
        protected CatalogTakeAwayViewModel()
        {
            // Init services
            GroupService = DependencyService.Resolve<GroupService>();
            ArticleStoreService = DependencyService.Resolve<ArticleStoreService>();
            TakeAwayService = DependencyService.Resolve<TakeAwayService>();
            ArticleAttributeService = DependencyService.Resolve<ArticleAttributeService>();
            
            // Init commands
            SelectMainGroup = new Command<Group>(DoSelectMainGroup);
            SelectSubGroup = new Command<Group>(DoSelectSubGroup);

            // Init commands
            ArticleSelectionChanged = new Command(async () => await DoArticleSelectionChanged());
            ArticleAdd = new Command<Article>(async (Article article) => await DoArticleAdd(article));
            ArticleRemove = new Command<Article>(async (Article article) => await DoArticleRemove(article));

            // Add dispose logic
            Disposables.Add(async () => await DoDeleteTransaction());
        }

        #endregion

        #region Lifecycle

        public override async Task PrepareAsync(object navigationData)
        {
            await base.PrepareAsync(navigationData);

            // Navigation data of any other type leaves the session as it was; if it stays null,
            // DoRefresh returns without loading anything.
            if (navigationData is Mvvm.TakeAway.Entities.TakeAwaySession takeAwaySession)
            {
                TakeAwaySession = takeAwaySession;
            }
        }

        #endregion

        protected virtual Task OnDataLoaded() => Task.CompletedTask;

        protected virtual Task OnPreLoad() => Task.CompletedTask;

        protected virtual Task OnPostLoad() => Task.CompletedTask;

        protected virtual Task OnArticleAdded(Article article) => Task.CompletedTask;

        protected virtual Task OnArticleRemoved(Article article) => Task.CompletedTask;

        public override async Task InitializeAsync()
        {
            await base.InitializeAsync();
            await DoRefresh();
        }

        #region Refresh 

        private async Task DoRefresh()
        {
            // With no session the collections stay empty and IsLoading is never set.
            if (TakeAwaySession == null)
            {
                return;
            }

            IsLoading = true;

            try
            {
                await OnPreLoad();

                // Collect data and filter
                var groups = await GroupService.GetAllForCustomer(new RequestOptions().IncludeChild(true), TakeAwaySession.Store.StoreId);
                // Disabled groups are removed first, then disabled articles inside the remaining
                // groups, so the next filter only counts enabled articles.
                groups.Data = groups.Data.Where(g => g.Enabled).ToList();
                foreach (var group in groups.Data)
                {
                    group.Articles = group.Articles.Where(a => a.Enabled).ToList();
                }

                // A group is kept if it has enabled articles, or if it is top-level and at least
                // one remaining child has articles. Example: main group A with no articles and
                // child B with two articles keeps both; if B had none, B and then A are dropped. A
                // non-top-level group with no articles of its own is dropped even if it has
                // children.
                groups.Data = groups.Data.Where(g => g.Articles.Any() || (g.ParentGroupId == null && groups.Data.Any(g2 => g2.ParentGroupId == g.GroupId && g2.Articles.Any()))).ToList();

                // Article-store rows are filtered to the session's store by id, while attributes
                // are loaded without a filter.
                var articleStores = await ArticleStoreService.GetAll(new RequestOptions().FilterEqual("StoreId", TakeAwaySession.Store.StoreId.ToString()));
                var articleAttributes = await ArticleAttributeService.GetAll(new RequestOptions());

                // Init and update TakeAwaySession
                TakeAwaySession.Groups.Clear();
                TakeAwaySession.ArticleStores.Clear();
                TakeAwaySession.ArticleAttributes.Clear();
                TakeAwaySession.Groups.AddRange(groups.Data);
                TakeAwaySession.ArticleStores.AddRange(articleStores.Data);
                TakeAwaySession.ArticleAttributes.AddRange(articleAttributes.Data);

                // Runs after the session lists are filled and before UpdatePrices and the view
                // collections are rebuilt.
                await OnPostLoad();

                TakeAwaySession.UpdatePrices();

                // Update Views
                LoadMainGroups();
                LoadSubGroups();
                LoadArticles();
                await RestoreCart();

                // OnDataLoaded only runs when every step succeeded; on an exception the catch
                // clears IsLoading and shows the error instead.
                IsLoading = false;

                await OnDataLoaded();
            }
            catch (Exception e)
            {
                IsLoading = false;
                await OnShowError(e);
            }
        }

        #endregion

        #region Methods

        protected virtual async Task DoDeleteTransaction()
        {
            // The delete needs both the store id and the transaction id.
            if (TakeAwaySession?.Store == null || TakeAwaySession?.Transaction == null)
            {
                return;
            }

            // Leave if already paid
            if (TakeAwaySession.Transaction.TransactionStatus == Transaction.TransactionStatusEnum.Paid)
            {
                return;
            }

            try
            {
                await TakeAwayService.Delete(TakeAwaySession.Store.StoreId, TakeAwaySession.Transaction.TransactionId, true);
            }
            catch (Exception e)
            {
                await OnShowError(e);
            }
        }

        /// <summary>
        /// Clears the flag on every main group before setting it on the chosen one, so at most one
        /// stays selected, then reloads subgroups and articles for it.
        /// </summary>
        protected virtual void DoSelectMainGroup(Group group)
        {
            foreach (var mainGroup in MainGroups)
            {
                mainGroup.IsSelected = false;
            }
            group.IsSelected = true;
            MainGroup = group;
            RaisePropertyChanged(nameof(VisibleMainGroups));
            RaisePropertyChanged(nameof(VisibleMainGroupsCount));

            LoadSubGroups();
            LoadArticles();
        }

        /// <summary>
        /// MainGroup is not changed here; LoadArticles picks up the newly flagged subgroup.
        /// </summary>
        protected virtual void DoSelectSubGroup(Group group)
        {
            foreach (var subGroup in SubGroups)
            {
                subGroup.IsSelected = false;
            }

            group.IsSelected = true;

            LoadArticles();
        }

        /// <summary>
        /// Flags are reset because the group objects come from the session and may still carry a
        /// selection from an earlier load. The first group by Order becomes selected; with no main
        /// groups, MainGroup keeps its previous value.
        /// </summary>
        private void LoadMainGroups()
        {
            var mainGroups = TakeAwaySession.Groups.Where(g => g.ParentGroupId == null)
                .OrderBy(g => g.Order)
                .ToList();

            foreach (var group in mainGroups)
            {
                group.IsSelected = false;
            }

            MainGroups.Clear();
            MainGroups.AddRange(mainGroups);

            var mainGroup = MainGroups.FirstOrDefault();
            if (mainGroup != null)
            {
                mainGroup.IsSelected = true;
                MainGroup = mainGroup;
            }

            RaisePropertyChanged(nameof(VisibleMainGroups));
            RaisePropertyChanged(nameof(VisibleMainGroupsCount));
        }

        private void LoadSubGroups()
        {
            // Without a selected main group there are no subgroups to show, so the list is emptied
            // and its notifications raised.
            var mainGroup = MainGroups.FirstOrDefault(g => g.IsSelected);
            if (mainGroup == null)
            {
                SubGroups.Clear();
                RaisePropertyChanged(nameof(SubGroups));
                RaisePropertyChanged(nameof(HaveSubGroups));
                return;
            }

            // Subgroups are sorted by Order and the first one is preselected, so a main group with
            // children shows its first child's articles.
            var subGroups = TakeAwaySession.Groups.Where(g => g.ParentGroupId == mainGroup.GroupId)
                .OrderBy(g => g.Order)
                .ToList();

            foreach (var group in subGroups)
            {
                group.IsSelected = false;
            }

            SubGroups.Clear();
            SubGroups.AddRange(subGroups);

            var subGroup = SubGroups.FirstOrDefault();
            if (subGroup != null)
            {
                subGroup.IsSelected = true;
            }

            RaisePropertyChanged(nameof(SubGroups));
            RaisePropertyChanged(nameof(HaveSubGroups));
        }

        private void LoadArticles()
        {
            // Falls back to the main group when it has no subgroups. Example: main group A with no
            // children shows A's articles; with children B and C, B is selected and B's articles
            // show.
            var subGroup = SubGroups.FirstOrDefault(g => g.IsSelected) ?? MainGroup;

            Articles.Clear();

            if (subGroup?.Articles != null)
            {
                Articles.AddRange(subGroup.Articles.OrderBy(a => a.Order).ToList());
            }
        }

        /// <summary>
        /// Sends the whole old cart in one AddItems call, then replays it into the local session.
        /// It reads Transaction without a null check, so a session with an OldCart must already
        /// have a transaction.
        /// </summary>
        public async Task RestoreCart()
        {
            if (TakeAwaySession.OldCart == null)
                return;

            TakeAwayItems items = new TakeAwayItems()
            {
                TransactionId = TakeAwaySession.Transaction.TransactionId,
                Items = new List<TakeAwayItemMulti>()
            };
            foreach (var item in TakeAwaySession.OldCart)
            {
                TakeAwayItemMulti itemMulti = new TakeAwayItemMulti()
                {
                    ItemId = item.ExternalId,
                    ItemDetails = item.ItemDetails,
                    Description = item.Description,
                    Quantity = item.Quantity
                };

                items.Items.Add(itemMulti);
            }
            await TakeAwayService.AddItems(items);

            // Each old item is matched by ExternalId in every group. An article that appears in
            // more than one group is added only for the first match. Items with no match were
            // still sent to the server but are not added locally.
            foreach (var item in TakeAwaySession.OldCart)
            {
                var added = false;
                foreach (var group in TakeAwaySession.Groups)
                {
                    if (group.Articles != null)
                    {
                        foreach (var article in group.Articles)
                        {
                            if (!added && article.ExternalId == item.ExternalId)
                            {
                                added = true;
                                // Each unit is added separately: an item with Quantity 3 calls
                                // AddArticle three times with the same ItemDetails.
                                for (int i = 0; i < item.Quantity; i++)
                                {
                                    TakeAwaySession.AddArticle(article, item.ItemDetails);
                                }
                            }
                        }
                    }
                }
            }
        }

        #endregion

        #region Commands

        protected virtual Task DoArticleSelectionChanged() => Task.CompletedTask;

        /// <summary>
        /// Adds one unit with empty item details. The server call runs first; if it throws, the
        /// session is unchanged and OnArticleAdded is skipped.
        /// </summary>
        private async Task DoArticleAdd(Article article)
        {
            if (article == null || TakeAwaySession?.Transaction == null)
            {
                return;
            }

            try
            {
                var item = new TakeAwayItem
                {
                    TransactionId = TakeAwaySession.Transaction.TransactionId,
                    ItemId = article.ExternalId,
                    ItemDetails = new List<ItemDetail>(),
                    Description = article.Name,
                };

                await TakeAwayService.AddItem(item, 1);

                // The same empty ItemDetails list sent to the server is passed to the session, so
                // both describe the item the same way.
                TakeAwaySession.AddArticle(article, item.ItemDetails);

                await OnArticleAdded(article);
            }
            catch (Exception e)
            {
                await OnShowError(e);
            }
        }

        /// <summary>
        /// Mirrors DoArticleAdd: the server removal runs before the local one, and a failure leaves
        /// the session unchanged and skips OnArticleRemoved.
        /// </summary>
        private async Task DoArticleRemove(Article article)
        {
            if (article == null || TakeAwaySession?.Transaction == null)
            {
                return;
            }

            try
            {
                var item = new TakeAwayItem
                {
                    TransactionId = TakeAwaySession.Transaction.TransactionId,
                    ItemId = article.ExternalId,
                    ItemDetails = new List<ItemDetail>(),
                    Description = article.Name,
                };
                
                await TakeAwayService.RemoveItem(item);

                // Removal matches by article and the empty details list, the same details that
                // DoArticleAdd uses.
                TakeAwaySession.RemoveArticle(article, item.ItemDetails);

                await OnArticleRemoved(article);
            }
            catch (Exception e)
            {
                await OnShowError(e);
            }
        }

#endregion
    }
}
