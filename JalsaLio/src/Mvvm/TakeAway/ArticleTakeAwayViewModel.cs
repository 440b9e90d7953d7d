/*
 * Drives the screen where articles are added to or removed from a take-away order, for both plain
 * articles and configurable ones whose lines offer selectable items. PrepareAsync takes the shared
 * TakeAwaySession from the navigation data, copies its article attributes and clears any earlier
 * selections on the current article. Every add or remove calls TakeAwayService first and only then
 * mirrors the change in the session, so a failed call leaves the session untouched and goes to
 * OnShowError. After a successful change, the overridable OnArticleAdded or OnArticleRemoved hook
 * runs. ConfigurablePrice is always recomputed as the current article's price times
 * ConfigurableQuantity. The configurable add command is enabled only when every mandatory line has
 * a selection, so it is re-evaluated after each tap and preparation.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using JalsaLio.Mvvm.Base;
using JalsaLio.Mvvm.TakeAway.Entities;
using JalsaLio.Services.Article.Entities;
using JalsaLio.Services.ArticleAttribute.Entities;
using JalsaLio.Services.Payment;
using JalsaLio.Services.TakeAway;
using JalsaLio.Services.TakeAway.Entities;
using Xamarin.Forms;

namespace JalsaLio.Mvvm.TakeAway
{
    /// <summary>
    /// Model de vue de controle de la prise de commande à emporter
    /// </summary>
    public class ArticleTakeAwayViewModel : BaseViewModel
    {
        #region Champs privés

        private TakeAwaySession takeAwaySession;
        private bool fromCatalog;
        private ICommand articleAdd;
        private ICommand configurableArticleAdd;
        private ICommand articleRemove;
        private ICommand configurableArticleIncrease;
        private ICommand configurableArticleDecrease;
        private ICommand tapArticleLine;
        private int configurableQuantity;
        private decimal configurablePrice;

        #endregion
        
        #region Constructeur et destructeur

        /// <summary>
        /// Constructeur protégé
        /// </summary>
        protected ArticleTakeAwayViewModel()
        {
            // Both services come from the Xamarin.Forms DependencyService. Each command wraps an
            // async method in an async lambda, so each Do method catches its own exceptions and
            // reports them through OnShowError.
            PaymentService = DependencyService.Resolve<PaymentService>();
            TakeAwayService = DependencyService.Resolve<TakeAwayService>();

            ArticleAdd = new Command<Article>(async (article) => { await DoArticleAdd(article); });
            // CanConfigurableArticleAdd decides when this command is enabled. The UI only sees a
            // change after ChangeCanExecute is called, which happens in PrepareAsync and
            // DoTapArticleLine.
            ConfigurableArticleAdd = new Command<Article>(async (article) =>
            {
                await DoConfigurableArticleAdd(article);
            }, CanConfigurableArticleAdd);

            ArticleRemove = new Command<Article>(async (article) => { await DoArticleRemove(article); });
            TapArticleLine = new Command<ArticleLineItem>(DoTapArticleLine);
            
            // Quantity starts at 1, so the price set in PrepareAsync is the price of a single
            // unit.
            ConfigurableQuantity = 1;
            ConfigurableArticleIncrease = new Command(DoConfigurableArticleIncrease);
            ConfigurableArticleDecrease = new Command(DoConfigurableArticleDecrease);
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
        /// Session shared with the calling page and updated in place by the add and remove methods.
        /// Only derived classes and PrepareAsync can replace it. A notification is raised only when
        /// the new value differs according to Equals.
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
                RaisePropertyChanged(nameof(TakeAwaySession));
            }
        }

        /// <summary>
        /// Vrai si l'article vient du catalogue
        /// </summary>
        public bool FromCatalog
        {
            get => fromCatalog;
            protected set
            {
                if (fromCatalog == value)
                {
                    return;
                }

                fromCatalog = value;
                RaisePropertyChanged(nameof(FromCatalog));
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
        /// Commande d'ajout d'un article configurable
        /// </summary>
        public ICommand ConfigurableArticleAdd
        {
            get => configurableArticleAdd;
            set
            {
                if (Equals(configurableArticleAdd, value))
                {
                    return;
                }

                configurableArticleAdd = value;
                RaisePropertyChanged(nameof(ConfigurableArticleAdd));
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
        /// Commande d'augmentation de la quantité d'articles
        /// </summary>
        public ICommand ConfigurableArticleIncrease
        {
            get => configurableArticleIncrease;
            set
            {
                if (Equals(configurableArticleIncrease, value))
                {
                    return;
                }

                configurableArticleIncrease = value;
                RaisePropertyChanged(nameof(ConfigurableArticleIncrease));
            }
        }
        
        /// <summary>
        /// Commande de diminution de la quantité des articles
        /// </summary>
        public ICommand ConfigurableArticleDecrease
        {
            get => configurableArticleDecrease;
            set
            {
                if (Equals(configurableArticleDecrease, value))
                {
                    return;
                }

                configurableArticleDecrease = value;
                RaisePropertyChanged(nameof(ConfigurableArticleDecrease));
            }
        }
        
        /// <summary>
        /// Commande de tap sur ligne d'article
        /// </summary>
        public ICommand TapArticleLine
        {
            get => tapArticleLine;
            set
            {
                if (Equals(tapArticleLine, value))
                {
                    return;
                }

                tapArticleLine = value;
                RaisePropertyChanged(nameof(TapArticleLine));
            }
        }

        /// <summary>
        /// Attributs d'article
        /// </summary>
        public ObservableCollection<ArticleAttribute> ArticleAttributes { get; } = new ObservableCollection<ArticleAttribute>();
        
        /// <summary>
        /// Quantité
        /// </summary>
        public int ConfigurableQuantity
        {
            get => configurableQuantity;
            set
            {
                if (configurableQuantity == value)
                {
                    return;
                }

                configurableQuantity = value;
                RaisePropertyChanged(nameof(ConfigurableQuantity));
            }
        }
        
        /// <summary>
        /// Prix
        /// </summary>
        public decimal ConfigurablePrice
        {
            get => configurablePrice;
            set
            {
                // Equals on two decimals compares their values, so assigning the same price again
                // raises no notification.
                if (Equals(configurablePrice, value))
                {
                    return;
                }

                configurablePrice = value;
                RaisePropertyChanged(nameof(ConfigurablePrice));
            }
        }

        #endregion

        #region Méthodes

        /// <summary>
        /// Appelé si l'article est ajouté
        /// </summary>
        /// <param name="article">Article ajouté</param>
        protected virtual Task OnArticleAdded(Article article)
        {
            return Task.CompletedTask;
        }
        
        /// <summary>
        /// Appelé si l'article est supprimé
        /// </summary>
        /// <param name="article">Article supprimé</param>
        protected virtual Task OnArticleRemoved(Article article)
        {
            return Task.CompletedTask;
        }
        
        /// <summary>
        /// Two payloads are accepted. A bare session sets FromCatalog to false. A
        /// TakeAwayArticleArgs carries the session together with its FromCatalog flag. Any other
        /// payload leaves the session and the attributes as they were.
        /// </summary>
        public override async Task PrepareAsync(object navigationData)
        {
            await base.PrepareAsync(navigationData);

            if (navigationData is TakeAwaySession takeAwaySession)
            {
                // The session's attributes are appended to the observable collection one by one,
                // so bound views receive an add notification for each.
                foreach (var articleAttribute in takeAwaySession.ArticleAttributes)
                {
                    ArticleAttributes.Add(articleAttribute);
                }
                TakeAwaySession = takeAwaySession;
                FromCatalog = false;
            }
            else if (navigationData is TakeAwayArticleArgs takeAwayArticleArgs)
            {
                foreach (var articleAttribute in takeAwayArticleArgs.TakeAwaySession.ArticleAttributes)
                {
                    ArticleAttributes.Add(articleAttribute);
                }
                TakeAwaySession = takeAwayArticleArgs.TakeAwaySession;
                FromCatalog = takeAwayArticleArgs.FromCatalog;
            }

            // With a current article, the price is reset to one unit (for example 4.50 × 1 =
            // 4.50), and every line item is unselected so no earlier choice carries over. The add
            // command's enabled state is then recalculated, which disables it while any mandatory
            // line has nothing selected.
            if (TakeAwaySession?.CurrentArticle != null)
            {
                ConfigurablePrice = TakeAwaySession.CurrentArticle.Price * ConfigurableQuantity;
                foreach (var articleLine in TakeAwaySession.CurrentArticle.OrderedArticleLine)
                {
                    foreach (var articleLineItem in articleLine.OrderedArticleLineItems)
                    {
                        articleLineItem.IsSelected = false;
                    }
                }
            }
            
            ((Command) ConfigurableArticleAdd).ChangeCanExecute();
        }
        
        /// <summary>
        /// Méthode d'augmentation de la quantité d'articles configurables
        /// </summary>
        void DoConfigurableArticleIncrease()
        {
            // Without a current article there is no unit price, so the quantity is left unchanged.
            if (TakeAwaySession?.CurrentArticle == null)
            {
                return;
            }
            
            // There is no upper bound. With a unit price of 4.50, going from 2 to 3 gives a price
            // of 13.50.
            ConfigurableQuantity++;
            ConfigurablePrice = TakeAwaySession.CurrentArticle.Price * ConfigurableQuantity;
        }
        
        /// <summary>
        /// Méthode de diminution de la quantité d'articles configurables
        /// </summary>
        void DoConfigurableArticleDecrease()
        {
            if (TakeAwaySession?.CurrentArticle == null)
            {
                return;
            }

            // The quantity never drops below 1: decreasing from 1 gives 0, which is put back to 1,
            // and the price stays at one unit.
            ConfigurableQuantity--;
            if (ConfigurableQuantity == 0)
            {
                ConfigurableQuantity = 1;
            }
            
            ConfigurablePrice = TakeAwaySession.CurrentArticle.Price * ConfigurableQuantity;
        }
        
        /// <summary>
        /// Selection inside a line works like radio buttons with toggling. Only the tapped item can
        /// end up selected, and only if it was not selected before, so tapping a selected item
        /// clears the whole line. Other lines keep their selections.
        /// </summary>
        void DoTapArticleLine(ArticleLineItem articleLineItem)
        {
            // The tapped item's line is found by ArticleLineId among the current article's ordered
            // lines.
            var articleLine = TakeAwaySession.CurrentArticle.OrderedArticleLine.FirstOrDefault(x => x.ArticleLineId == articleLineItem.ArticleLineId);
            foreach (var articleLineItemFromLine in articleLine?.OrderedArticleLineItems)
            {
                articleLineItemFromLine.IsSelected = articleLineItemFromLine.ArticleLineItemId == articleLineItem.ArticleLineItemId && !articleLineItem.IsSelected;
            }
            
            ((Command) ConfigurableArticleAdd).ChangeCanExecute();
        }

        /// <summary>
        /// Méthode d'ajout d'article
        /// </summary>
        /// <param name="article">Article à ajouter</param>
        async Task DoArticleAdd(Article article)
        {
            // A null article or a session without a transaction makes the command do nothing, with
            // no error shown.
            if (article == null || TakeAwaySession?.Transaction == null)
            {
                return;
            }

            try
            {
                // A plain article is sent with an empty detail list, because it has no configured
                // options.
                var takeAwayItem = new TakeAwayItem
                {
                    TransactionId = TakeAwaySession.Transaction.TransactionId,
                    ItemId = article.ExternalId,
                    ItemDetails = new System.Collections.Generic.List<JalsaLio.Services.Payment.Entities.ItemDetail>(),
                    Description = article.Name
                };

                // Exactly one unit is added on the service. The session is updated after the
                // awaited call, so an exception here skips both the session update and the hook.
                await TakeAwayService.AddItem(takeAwayItem, 1);                

                TakeAwaySession.AddArticle(article, takeAwayItem.ItemDetails);
                
                await OnArticleAdded(article);
            }
            catch (Exception e)
            {
                await OnShowError(e);
            }
        }

        /// <summary>
        /// Méthode de contrôle de la disponibilité de la commande d'ajout d'article configurable
        /// </summary>
        /// <param name="article">Article</param>
        /// <returns>Statut d'autorisation</returns>
        bool CanConfigurableArticleAdd(Article article)
        {
            // The command parameter is not used. Availability depends only on the session's
            // current article, and there is none when its ArticleLines is null.
            if (TakeAwaySession?.CurrentArticle?.ArticleLines == null)
            {
                return false;
            }
            
            // Only lines with MinQuantity above 0 need a selection. For example, an optional line
            // with MinQuantity 0 and nothing selected does not block adding, but a mandatory line
            // with no selected item does.
            foreach (var articleLine in TakeAwaySession.CurrentArticle.OrderedArticleLine.Where(x => x.MinQuantity > 0))
            {
                if (!articleLine.OrderedArticleLineItems.Any(x => x.IsSelected))
                {
                    return false;
                }
            }

            return true;
        }
        
        /// <summary>
        /// Méthode d'ajout d'article
        /// </summary>
        /// <param name="article">Article à ajouter</param>
        protected virtual async Task DoConfigurableArticleAdd(Article article)
        {
            // Overridable. Details are built from the passed article's own ordered lines, using
            // whichever line items are currently marked selected.
            if (article == null || TakeAwaySession?.Transaction == null)
            {
                return;
            }

            try
            {
                var takeAwayItem = new TakeAwayItem
                {
                    TransactionId = TakeAwaySession.Transaction.TransactionId,
                    ItemId = article.ExternalId,
                    ItemDetails = new System.Collections.Generic.List<JalsaLio.Services.Payment.Entities.ItemDetail>(),
                    Description = article.Name
                };

                // Order numbers only the lines that contribute a detail. With three lines where
                // the second has no selection, the details get Order 0 and 1.
                var order = 0;
                foreach (var articleLine in article.OrderedArticleLine)
                {
                    // Only the first selected item of each line becomes a detail, each with
                    // quantity 1 and type Article.
                    var articleLineItem = articleLine.OrderedArticleLineItems?.FirstOrDefault(x => x.IsSelected);
                    if (articleLineItem != null)
                    {
                        takeAwayItem.ItemDetails.Add(new JalsaLio.Services.Payment.Entities.ItemDetail
                        {
                            ItemId = Guid.Empty.ToString(),
                            ExternalId = articleLineItem.Article?.ExternalId,
                            Quantity = 1,
                            Description = articleLineItem.Article.Name,
                            Order = order,
                            Type = JalsaLio.Services.Payment.Entities.ItemDetailTypeEnum.Article
                        });
                        order++;
                        
                    }
                }
                
                // The whole quantity goes to the service in one call. For example, a quantity of 3
                // means one AddItem call with 3, then three AddArticle calls on the session below,
                // all sharing the same detail list.
                await TakeAwayService.AddItem(takeAwayItem, ConfigurableQuantity);

                for (var i = 0; i < ConfigurableQuantity; i++)
                {
                    TakeAwaySession.AddArticle(article, takeAwayItem.ItemDetails);
                }
                
                await OnArticleAdded(article);
            }
            catch (Exception e)
            {
                await OnShowError(e);
            }
        }

        /// <summary>
        /// Méthode de suppression d'article
        /// </summary>
        /// <param name="article">Article à supprimer</param>
        async Task DoArticleRemove(Article article)
        {
            // Same guard as adding: a null article or a missing transaction is silently ignored.
            if (article == null || TakeAwaySession?.Transaction == null)
            {
                return;
            }
            
            try
            {
                // Removal sends only the transaction, the article's external id and an empty
                // detail list, so the service cannot tell configurations of the same article apart
                // from this object.
                var takeAwayItem = new TakeAwayItem
                {
                    TransactionId = TakeAwaySession.Transaction.TransactionId,
                    ItemId = article.ExternalId,
                    ItemDetails = new System.Collections.Generic.List<JalsaLio.Services.Payment.Entities.ItemDetail>(),
                    Description = article.Name
                };
                
                // One call to the service, then the same request is mirrored on the session. If
                // the service throws, the session is not touched.
                await TakeAwayService.RemoveItem(takeAwayItem);

                TakeAwaySession.RemoveArticle(article, takeAwayItem.ItemDetails);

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
