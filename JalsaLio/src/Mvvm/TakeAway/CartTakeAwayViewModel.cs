/*
 * Shows the cart of a take-away order and lets the user add or remove one unit of a line already
 * in it. PrepareAsync stores the session, and InitializeAsync then refreshes it. The refresh
 * reloads the transaction through PaymentService, recomputes prices, quantities and the total on
 * the session, and rebuilds Items by matching each transaction item to a group article by
 * ExternalId. Add and remove copy the item's details into a new TakeAwayItem, call
 * TakeAwayService, then update the session. ActionInProgress makes overlapping taps a no-op, and
 * IsLoading is raised during each operation. NoItems is derived from the session and loading
 * state, so it is re-raised wherever either can change.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using JalsaLio.Mvvm.Base;
using JalsaLio.Mvvm.TakeAway.Entities;
using JalsaLio.Services.Payment;
using JalsaLio.Services.Payment.Entities;
using JalsaLio.Services.TakeAway;
using JalsaLio.Services.TakeAway.Entities;
using Xamarin.Forms;

namespace JalsaLio.Mvvm.TakeAway
{
    /// <summary>
    /// Model de vue de controle de la prise de commande
    /// </summary>
    public class CartTakeAwayViewModel : BaseViewModel
    {
        #region Champs privés

        /// <summary>
        /// Set for the whole duration of an add or remove. While it is true, further add and remove
        /// commands return immediately.
        /// </summary>
        private bool actionInProgress;
        private TakeAwaySession takeAwaySession;
        private ICommand articleAdd;
        private ICommand articleRemove;

        #endregion
        
        #region Constructeur et destructeur

        /// <summary>
        /// Constructeur
        /// </summary>
        public CartTakeAwayViewModel()
        {
            PaymentService = DependencyService.Resolve<PaymentService>();
            TakeAwayService = DependencyService.Resolve<TakeAwayService>();

            // Both commands receive an Item from Items. Each Item carries the Article that
            // LoadArticles attached to it.
            ArticleAdd = new Command<Item>(async (item) => { await DoArticleAdd(item); });
            ArticleRemove = new Command<Item>(async (item) => { await DoArticleRemove(item); });
        }
        
        #endregion

        #region Properties

        /// <summary>
        /// Service de payment
        /// </summary>
        protected PaymentService PaymentService { get; }

        /// <summary>
        /// Service à emporter
        /// </summary>
        protected TakeAwayService TakeAwayService { get; }
        /// <summary>
        /// NoItems reads the session, so its notification is raised alongside the session's own.
        /// </summary>
        public TakeAwaySession TakeAwaySession
        {
            get => takeAwaySession;
            protected set
            {
                if (Equals(takeAwaySession, value))
                {
                    return;
                }

                takeAwaySession = value;
                RaisePropertyChanged(nameof(NoItems));
                RaisePropertyChanged(nameof(TakeAwaySession));
            }
        }

        /// <summary>
        /// Commande d'ajout d'un article
        /// </summary>
        public ICommand ArticleAdd
        {
            get => articleAdd;
            set
            {
                if (Equals(articleAdd, value))
                {
                    return;
                }

                articleAdd = value;
                RaisePropertyChanged(nameof(ArticleAdd));
            }
        }
        
        /// <summary>
        /// Commande de suppression d'un article
        /// </summary>
        public ICommand ArticleRemove
        {
            get => articleRemove;
            set
            {
                if (Equals(articleRemove, value))
                {
                    return;
                }

                articleRemove = value;
                RaisePropertyChanged(nameof(ArticleRemove));
            }
        }

        /// <summary>
        /// Articles
        /// </summary>
        public ObservableCollection<Item> Items { get; } = new ObservableCollection<Item>();

        /// <summary>
        /// Vrai si un travail est en cours
        /// </summary>
        public bool ActionInProgress
        {
            get => actionInProgress;
            set
            {
                if (actionInProgress == value)
                {
                    return;
                }

                actionInProgress = value;
                RaisePropertyChanged(nameof(ActionInProgress));
            }
        }

        /// <summary>
        /// Vrai si le panier est vide
        /// </summary>
        public bool NoItems
        {
            // NoItems stays false until initialization completes and while anything is loading, so
            // an empty state is never reported from partial data.
            get
            {
                if (!IsInitialized || IsLoading)
                {
                    return false;
                }

                // Because of the null-conditional chain, a missing session, transaction or item
                // list yields null, and null == 0 is false. Only a loaded transaction with zero
                // items counts as empty.
                return TakeAwaySession?.Transaction?.Items?.Count == 0;
            }
        }
        
        #endregion

        #region Méthodes

        /// <summary>
        /// Méthode appelée quand les données ont été chargés
        /// </summary>
        protected virtual Task OnDataLoaded()
        {
            // Refresh order for these hooks: OnPreLoad runs before the transaction is fetched,
            // OnPostLoad runs after it is stored but before prices are recomputed, and
            // OnDataLoaded runs last, after Items is rebuilt and IsLoading is cleared.
            return Task.CompletedTask;
        }

        /// <summary>
        /// Méthode appelée avant le chargement des données
        /// </summary>
        protected virtual Task OnPreLoad()
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Méthode appelée après le chargement des données
        /// </summary>
        protected virtual Task OnPostLoad()
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Méthode de préparation des données initiales
        /// </summary>
        /// <param name="navigationData">Données de navigation vers cette page</param>
        public override async Task PrepareAsync(object navigationData)
        {
            // Any payload other than a TakeAwaySession keeps the current session.
            await base.PrepareAsync(navigationData);

            if (navigationData is TakeAwaySession takeAwaySession)
            {
                TakeAwaySession = takeAwaySession;
            }
        }

        /// <summary>
        /// Méthode d'initialisation asynchrone
        /// </summary>
        public override async Task InitializeAsync()
        {
            // The refresh runs before the base initialization. NoItems depends on IsInitialized,
            // so it is raised again once that call returns.
            await DoRefresh();

            await base.InitializeAsync();

            RaisePropertyChanged(nameof(NoItems));
        }

        /// <summary>
        /// Méthode de rafraichissement
        /// </summary>
        protected async Task DoRefresh()
        {
            // Without a transaction there is nothing to reload, and IsLoading is never set.
            if (TakeAwaySession?.Transaction == null)
            {
                return;
            }

            IsLoading = true;

            try
            {
                await OnPreLoad();

                // Mettre à jour l'objet Transaction
                TakeAwaySession.Transaction = await PaymentService.GetForCustomer(TakeAwaySession.Transaction
                    .TransactionId);

                // At this point the session already holds the freshly fetched transaction.
                await OnPostLoad();

                // Prices, quantities and the total are recomputed on the new transaction before
                // Items is rebuilt from it.
                TakeAwaySession.UpdateTransactionPrices();
                TakeAwaySession.UpdateQuantities();
                TakeAwaySession.UpdateTotal();

                // Recuperer les articles
                LoadArticles();

                IsLoading = false;

                await OnDataLoaded();
            }
            catch (Exception e)
            {
                // On failure IsLoading is cleared. If the error happens before LoadArticles, Items
                // keeps its previous content.
                IsLoading = false;

                await OnShowError(e);
            }

            // Raised on success and on failure, so the empty-cart state follows the final
            // IsLoading value.
            RaisePropertyChanged(nameof(NoItems));
        }

        /// <summary>
        /// Chargement des articles
        /// </summary>
        protected void LoadArticles()
        {
            // Items is cleared before the guard, so a session without a transaction shows an empty
            // list.
            Items.Clear();

            if (TakeAwaySession?.Transaction == null)
            {
                return;
            }

            // Each transaction item is paired with the first article with the same ExternalId in
            // the first group that has one. Items with no match in any group are left out of the
            // list.
            foreach (var item in TakeAwaySession.Transaction.Items)
            {
                foreach (var group in TakeAwaySession.Groups)
                {
                    var article =
                        group.Articles?.FirstOrDefault(a => a.ExternalId == item.ExternalId);
                    if (article != null)
                    {
                        // The attached Article supplies the external id that DoArticleAdd and
                        // DoArticleRemove send to the service.
                        item.Article = article;
                        Items.Add(item);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Méthode d'ajout d'article
        /// </summary>
        /// <param name="item">Article à ajouter</param>
        async Task DoArticleAdd(Item item)
        {
            // A command that arrives while another add or remove is pending is dropped, not
            // queued.
            if (ActionInProgress)
            {
                return;
            }

            if (item == null || TakeAwaySession?.Transaction == null)
            {
                return;
            }

            ActionInProgress = true;
            IsLoading = true;

            try
            {
                // item.Article is dereferenced here without a null check, so this relies on
                // LoadArticles having set it.
                var takeAwayItem = new TakeAwayItem
                {
                    TransactionId = TakeAwaySession.Transaction.TransactionId,
                    ItemId = item.Article.ExternalId,
                    ItemDetails = new System.Collections.Generic.List<JalsaLio.Services.Payment.Entities.ItemDetail>(),
                    Description = item.Description
                };

                // Each detail is copied into a new object with the same values, except ItemId,
                // which is replaced. The request therefore describes the same configuration as the
                // cart line.
                foreach (var itemDetail in item.ItemDetails)
                {
                    takeAwayItem.ItemDetails.Add(new JalsaLio.Services.Payment.Entities.ItemDetail
                    {
                        ItemId = Guid.Empty.ToString(),
                        ExternalId = itemDetail.ExternalId,
                        Quantity = itemDetail.Quantity,
                        Description = itemDetail.Description,
                        Order = itemDetail.Order,
                        Type = itemDetail.Type
                    });
                }

                // Exactly one more unit of this configuration is added, first on the service and
                // then in the session.
                await TakeAwayService.AddItem(takeAwayItem, 1);
                TakeAwaySession.AddArticle(item.Article, takeAwayItem.ItemDetails);

                // Both flags are cleared on success and in the catch block, since no finally block
                // is used.
                IsLoading = false;
                ActionInProgress = false;
            }
            catch (Exception e)
            {
                IsLoading = false;
                ActionInProgress = false;

                await OnShowError(e);
            }
        }

        /// <summary>
        /// Méthode de suppression d'article
        /// </summary>
        /// <param name="item">Article à supprimer</param>
        async Task DoArticleRemove(Item item)
        {
            if (ActionInProgress)
            {
                return;
            }

            // Unlike adding, a missing Article is checked here, and the command does nothing in
            // that case.
            if (item?.Article == null || TakeAwaySession?.Transaction == null)
            {
                return;
            }

            ActionInProgress = true;
            IsLoading = true;

            try
            {
                var takeAwayItem = new TakeAwayItem
                {
                    TransactionId = TakeAwaySession.Transaction.TransactionId,
                    ItemId = item.Article.ExternalId,
                    ItemDetails = new System.Collections.Generic.List<JalsaLio.Services.Payment.Entities.ItemDetail>(),
                    Description = item.Description
                };

                foreach (var itemDetail in item.ItemDetails)
                {
                    takeAwayItem.ItemDetails.Add(new JalsaLio.Services.Payment.Entities.ItemDetail
                    {
                        ItemId = Guid.Empty.ToString(),
                        ExternalId = itemDetail.ExternalId,
                        Quantity = itemDetail.Quantity,
                        Description = itemDetail.Description,
                        Order = itemDetail.Order,
                        Type = itemDetail.Type
                    });
                }

                await TakeAwayService.RemoveItem(takeAwayItem);
                TakeAwaySession.RemoveArticle(item.Article, takeAwayItem.ItemDetails);

                // The line leaves Items only when the item's Quantity reads 0 after the session
                // update. For example, going from 2 to 1 keeps the line visible.
                if (item.Quantity == 0)
                {
                    Items.Remove(item);
                }

                IsLoading = false;
                ActionInProgress = false;
                // Removing the last line can empty the cart, so NoItems is re-raised after
                // removal.
                RaisePropertyChanged(nameof(NoItems));
            }
            catch (Exception e)
            {
                IsLoading = false;
                ActionInProgress = false;

                await OnShowError(e);
            }
        }

        #endregion
    }
}
