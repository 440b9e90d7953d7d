/*
 * Base for list screens: fills Items page by page through the abstract GetItems, and tracks the
 * last page loaded and whether another page exists. It runs OnItemSelected when SelectedItem is
 * set and the SelectionChanged command fires. IsLoading doubles as a guard, so refresh, load-more
 * and selection do not overlap unless a refresh is forced. Loading starts only after
 * InitializeAsync has marked the view model initialized. NoItems, HaveItems and ItemsCount are
 * announced again whenever Items or IsLoading changes.
 */
using JalsaLio.Common.Entities;
using JalsaLio.Helpers;
using JalsaLio.Utils;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace JalsaLio.Mvvm.Base
{
    public abstract class BaseListViewModel<T> : BaseViewModel
    {
        /// <summary>
        /// Page size sent with every paginated request.
        /// </summary>
        private static readonly int PageSize = 20;

        private int lastPage;

        private bool haveNextPage = true;

        private T selectedItem;

        public ObservableCollection<T> Items { get; } = new ObservableCollection<T>();

        protected abstract Task<PaginationResponse<List<T>>> GetItems(RequestOptions requestOptions);

        protected abstract Task OnItemSelected(T item);

        public BaseListViewModel()
        {
            Refresh = new Command(async () => await DoRefresh());
            LoadMore = new Command(async () => await DoLoadMore());
            SelectionChanged = new Command(async () => await DoSelectionChanged());

            // Dispose detaches both handlers through Disposables, so the view model does not stay
            // subscribed to its own collection and events.
            Items.CollectionChanged += OnCollectionChanged;
            Disposables.Add(() => Items.CollectionChanged -= OnCollectionChanged);

            this.PropertyChanged += OnBasePropertyChanged;
            Disposables.Add(() => this.PropertyChanged -= OnBasePropertyChanged);
        }

        private int LastPage
        {
            get { return lastPage; }
            set
            {
                if (lastPage == value)
                    return;

                lastPage = value;

                RaisePropertyChanged(nameof(LastPage));
            }
        }

        private bool HaveNextPage
        {
            get { return haveNextPage; }
            set
            {
                if (haveNextPage == value)
                    return;

                haveNextPage = value;

                RaisePropertyChanged(nameof(HaveNextPage));
            }
        }

        public T SelectedItem
        {
            get { return selectedItem; }
            set
            {
                if (Equals(selectedItem, value))
                    return;

                selectedItem = value;

                RaisePropertyChanged(nameof(SelectedItem));
            }
        }

        /// <summary>
        /// Both are false before initialization and while loading, so an empty list is not reported
        /// during the first fetch.
        /// </summary>
        public bool NoItems => Items.Count == 0 && !IsLoading && IsInitialized;

        public bool HaveItems => Items.Count > 0 && !IsLoading && IsInitialized;

        public ICommand Refresh { get; }

        public ICommand LoadMore { get; }

        public ICommand SelectionChanged { get; }

        protected virtual bool WithPagination => true;

        protected virtual bool RefreshOnLoad => true;

        public int ItemsCount => Items?.Count ?? 0;

        protected virtual Task OnDataLoaded()
        {
            return Task.FromResult(true);
        }

        protected virtual Task OnPreLoad()
        {
            return Task.FromResult(true);
        }

        protected virtual Task OnPostLoad()
        {
            return Task.FromResult(true);
        }

        public async override Task InitializeAsync()
        {
            // The base call sets IsInitialized first; without it DoLoadMore would return at once
            // and nothing would load.
            await base.InitializeAsync();

            if (RefreshOnLoad)
                await DoRefresh();
        }

        public async override Task RefreshAsync()
        {
            await base.RefreshAsync();

            if (RefreshOnLoad)
                await DoRefresh();
        }

        protected virtual void OnBasePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(IsLoading))
            {
                RaisePropertyChanged(nameof(NoItems));
                RaisePropertyChanged(nameof(HaveItems));
                RaisePropertyChanged(nameof(ItemsCount));
            }
        }

        protected virtual void OnCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            RaisePropertyChanged(nameof(NoItems));
            RaisePropertyChanged(nameof(HaveItems));
            RaisePropertyChanged(nameof(ItemsCount));
        }

        protected async Task DoRefresh(bool force = false)
        {
            // A forced refresh skips the loading guard; the commands always call without force.
            if (IsLoading && !force)
                return;

            // Resetting to page 0 makes the next load request page 1.
            Items.Clear();
            LastPage = 0;
            HaveNextPage = true;

            await DoLoadMore(force);
        }

        private async Task DoLoadMore(bool force = false)
        {
            // Stops when the last response said there is no next page, before initialization, or
            // while another load runs.
            if (!HaveNextPage || !IsInitialized || (IsLoading && !force))
                return;

            IsLoading = true;
            try
            {
                await OnPreLoad();

                var requestOptions = new RequestOptions();
                if (WithPagination)
                    requestOptions.PageNumber(LastPage + 1).PageSize(PageSize);

                var paginationResponse = await GetItems(requestOptions);

                Items.AddRange(paginationResponse.Data);
                Items.HandleListPositions();

                // Counts pages even without pagination; HaveNextPage then becomes false, so only
                // one request is made per refresh.
                LastPage += 1;
                if (WithPagination)
                    HaveNextPage = paginationResponse.Pagination?.HasNext ?? false;
                else
                    HaveNextPage = false;

                await OnPostLoad();
                IsLoading = false;

                await OnDataLoaded();

            }
            catch (Exception e)
            {
                // A failed load blocks further LoadMore calls until the next refresh resets
                // HaveNextPage.
                HaveNextPage = false;
                IsLoading = false;
                await OnShowError(e);
            }
        }

        protected virtual async Task DoSelectionChanged()
        {
            // The reset to default below and any selection made while loading are both ignored
            // here.
            if (IsLoading || SelectedItem == null)
                return;

            IsLoading = true;

            try
            {
                await OnItemSelected(SelectedItem);
            }
            catch (Exception e)
            {
                await OnShowError(e);
            }
            finally
            {
                // Clearing the selection lets the same item be chosen again, because the
                // SelectedItem setter ignores a value equal to the current one.
                SelectedItem = default(T);
                IsLoading = false;
            }
        }
    }
}
