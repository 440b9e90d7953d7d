/*
 * Handles the allergen and search interactions of the take-away article page, and adds two
 * bindable flags for the open state of the cart and of the filters toolbar. The allergy popup is
 * shown when an ArticleTakeAwayViewModel becomes the binding context or an allergy button is
 * pressed, and it is hidden on navigating away. Handlers first find their view model, item or page
 * through the sender or its BindingContext, and return without action when the type does not
 * match.
 */
using System;
using JalsaLio.Extensions;
using JalsaLio.Services.Article.Entities;
using JalsaLio.Services.ArticleAttribute.Entities;
using Galdadex.Animations.ExpandableView;
using Galdadex.Animations;
using Galdadex.AppIntegration;
using Galdadex.Components.TakeAway;
using Galdadex.Mvvm.Base;
using Galdadex.Services.JalroRio.Common.Model;
using Galdadex.Services.JalroRio.Common.Model.Contact;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Galdadex.Mvvm.TakeAway;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.Xaml;
using Syncfusion.ListView.XForms;

namespace Galdadex.Pages.TakeAway
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ArticleTakeAwayPage : BasePage
    {
        /// <summary>
        /// Registered with the page as its declaring type so that XAML can bind to CartIsOpen.
        /// </summary>
        private static readonly BindableProperty _cartIsOpenProperty =
            BindableProperty.Create(nameof(CartIsOpen), typeof(bool),
                typeof(ArticleTakeAwayPage));

        private static readonly BindableProperty _filtersToolbarIsOpenProperty =
            BindableProperty.Create(nameof(FiltersToolbarIsOpen), typeof(bool),
                typeof(ArticleTakeAwayPage));

        public ArticleTakeAwayPage()
        {
            InitializeComponent();
        }

        public bool CartIsOpen
        {
            get => (bool)GetValue(_cartIsOpenProperty);
            set => SetValue(_cartIsOpenProperty, value);
        }

        public bool FiltersToolbarIsOpen
        {
            get { return (bool)GetValue(_filtersToolbarIsOpenProperty); }
            set { SetValue(_filtersToolbarIsOpenProperty, value); }
        }

        /// <summary>
        /// Runs on every BindingContext change, but shows the popup only when the new context is
        /// the take-away view model, for its session's current article.
        /// </summary>
        protected override async void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (BindingContext is ArticleTakeAwayViewModel viewModel)
            {
                await ShowAllergyPopup(viewModel.TakeAwaySession.CurrentArticle);
            }
        }

        private async void OnRedirectingAllergiesBtnTapped(object sender, EventArgs _)
        {
            if (((Button)sender).BindingContext is ArticleTakeAwayAdditionalAlergensItemViewModel item)
            {
                // The page view model is reached through the allergen item's owner chain.
                var vm = item.Owner.Owner;
                // A contact is created from the session token only when none exists. It is then
                // saved with the app id for the current language, so that it has an Id before the
                // URL is built.
                vm.JalroRioLib.Session.CurrentContact ??= new JalroRioContact(vm.JalroRioLib.Session.Token);
                vm.JalroRioLib.Session.CurrentContact.Save(JalroRioLanguageHelper.ConvertToJalroRioAppId(vm.LanguageService.GetCurrentLanguage()));

                // A new mini GUID goes into n on each tap, and the query limits the update view to
                // allergen customer types with multiple selection.
                var uri = new Uri($"{GaldadexApp.DirectoryUrl}?n={MiniGuid.NewMiniGuidString()}&m=updatecontact&id={vm.JalroRioLib.Session.CurrentContact.Id}&view=additionality&tekpaycompanyid={vm.JalroRioLib.CompanyId}&CustomerTypes=Allergen&SelectionMode=Multi");
                await vm.BrowserOpenAsync(uri);
            }
        }

        protected override void OnNavigatedFrom(NavigatedFromEventArgs args)
        {
            base.OnNavigatedFrom(args);

            // Hides the popup that OnBindingContextChanged or an allergy button may have opened,
            // so it does not stay shown after leaving the page.
            HideAllergyPopup();
        }

        private async void OnAllergiesBtnClicked(object sender, EventArgs _)
        {
            if (((Button)sender).BindingContext is ArticleTakeAwayViewModel viewModel)
                await ShowAllergyPopup(viewModel.TakeAwaySession?.CurrentArticle);
        }

        /// <summary>
        /// Serves a button bound to the page itself, so the view model is read one level further,
        /// through the page's BindingContext.
        /// </summary>
        private async void OnAllergiesBtn2Clicked(object sender, EventArgs _)
        {
            if (((Button)sender).BindingContext is ArticleTakeAwayPage page)
            {
                if (page.BindingContext is ArticleTakeAwayViewModel viewModel)
                    await ShowAllergyPopup(viewModel.TakeAwaySession?.CurrentArticle);
            }
        }

        private void OnDeallergizeBtnTapped(object sender, EventArgs _)
        {
            if (((Button)sender).BindingContext is ArticleSearch holder)
            {
                var vm = GetViewModel<ArticleTakeAwayViewModel>();
                // Each allergen on the holder is removed in turn, and when no view model is found
                // the null-conditional call skips every removal.
                holder.Alergies.ForEach(e => vm?.RemoveIngredientFromAlergins(holder, e));
            }
        }

        private void OnDeallergizeBtnTappedColl(object sender, EventArgs _)
        {
            if (((Button)sender).BindingContext is ArticleSearch item)
            {
                // The view model is taken from this page, as the button is bound to the item.
                var vm = GetViewModel<ArticleTakeAwayViewModel>(this);
                item.Alergies.ForEach(e => vm?.RemoveIngredientFromAlergins(item, e));
            }

        }

        private void OnSearchTapped(object sender, EventArgs _)
        {
            // Accepts either a StackLayout bound to the page or the page itself as the sender.
            // Both paths open the search panel and set the shared IsSearchStarted flag.
            if (sender is StackLayout { BindingContext: ArticleTakeAwayPage page })
            {
                page.ShowSearchPanel();
                Helper.IsSearchStarted = true;
            }
            else if (sender is ArticleTakeAwayPage articlePage)
            {
                articlePage.ShowSearchPanel();
                Helper.IsSearchStarted = true;
            }
        }

        private void OnNotificationBtnPressed(object sender, EventArgs _)
        {
            // Navigation to the notification centre is skipped for the BestOf category.
            if (((Button)sender).BindingContext is ArticleTakeAwayViewModel viewModel && viewModel.Category.MenuCategoryId != MenuCategoryHelper.BestOf)
            {
                viewModel.NavigateToNotificationCenterPageCommand.Execute(null);
            }
        }

        private void OnClearSearch(object sender, EventArgs _)
        {
            if (sender is Button { BindingContext: ArticleTakeAwayPage page })
            {
                page.SearchBar.Text = null;
            }
        }
    }
}
