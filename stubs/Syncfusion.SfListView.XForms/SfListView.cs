// Stand-in for Syncfusion's SfListView (Syncfusion.SfListView.XForms, namespace
// Syncfusion.ListView.XForms): a ContentView holding the header, one item view per item of
// ItemsSource made from ItemTemplate (or its DataTemplateSelector), a "Load More" button when
// LoadMoreOption is Manual, and the footer. TapItem(i) does what a tap on item i does: ItemTapped
// and TapCommand, then the selection (SelectedItem/SelectedItems) and SelectionChangedCommand.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows.Input;
using Xamarin.Forms;

namespace Syncfusion.ListView.XForms
{
    public enum SelectionMode { None, Single, Multiple }

    public enum LoadMoreOption { None, Manual, Auto }

    public enum AutoFitMode { None, DynamicHeight }

    public enum ItemsSourceChangeCachingStrategy { RecycleItems, RecreateItems }

    public enum CachingStrategy { RecycleTemplate, CreateNewTemplate }

    /// <summary>
    /// Every item of ItemsSource gets its own view at once here, and each change to ItemsSource,
    /// ItemTemplate, ItemSize or LayoutManager discards and rebuilds all of them, whereas
    /// Syncfusion's SfListView creates views only for the items on screen.
    /// </summary>
    public class SfListView : ContentView
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(SfListView), null,
                propertyChanged: (b, o, n) => ((SfListView)b).OnItemsSourceChanged(o, n));

        public static readonly BindableProperty ItemTemplateProperty =
            BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(SfListView), null,
                propertyChanged: (b, o, n) => ((SfListView)b).BuildItems());

        public static readonly BindableProperty HeaderTemplateProperty =
            BindableProperty.Create(nameof(HeaderTemplate), typeof(DataTemplate), typeof(SfListView), null,
                propertyChanged: (b, o, n) => ((SfListView)b)._header.Content = (View)((DataTemplate)n)?.CreateContent());

        public static readonly BindableProperty FooterTemplateProperty =
            BindableProperty.Create(nameof(FooterTemplate), typeof(DataTemplate), typeof(SfListView), null,
                propertyChanged: (b, o, n) => ((SfListView)b)._footer.Content = (View)((DataTemplate)n)?.CreateContent());

        public static readonly BindableProperty HeaderSizeProperty =
            BindableProperty.Create(nameof(HeaderSize), typeof(double), typeof(SfListView), 0d,
                propertyChanged: (b, o, n) => Size(((SfListView)b)._header, (double)n));

        public static readonly BindableProperty FooterSizeProperty =
            BindableProperty.Create(nameof(FooterSize), typeof(double), typeof(SfListView), 0d,
                propertyChanged: (b, o, n) => Size(((SfListView)b)._footer, (double)n));

        public static readonly BindableProperty ItemSizeProperty =
            BindableProperty.Create(nameof(ItemSize), typeof(double), typeof(SfListView), 48d,
                propertyChanged: (b, o, n) => ((SfListView)b).BuildItems());

        public static readonly BindableProperty SelectedItemProperty =
            BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(SfListView), null,
                propertyChanged: (b, o, n) => ((SfListView)b).ShowSelection());

        public static readonly BindableProperty SelectionChangedCommandProperty =
            BindableProperty.Create(nameof(SelectionChangedCommand), typeof(ICommand), typeof(SfListView), null);

        public static readonly BindableProperty TapCommandProperty =
            BindableProperty.Create(nameof(TapCommand), typeof(ICommand), typeof(SfListView), null);

        public static readonly BindableProperty LoadMoreCommandProperty =
            BindableProperty.Create(nameof(LoadMoreCommand), typeof(ICommand), typeof(SfListView), null,
                propertyChanged: (b, o, n) => ((SfListView)b).ShowLoadMore());

        private readonly ContentView _header = new ContentView { IsVisible = false };
        private readonly Grid _items = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
        private readonly Button _loadMore = new Button { Text = "Load More", IsVisible = false };
        private readonly ContentView _footer = new ContentView { IsVisible = false };
        private readonly List<object> _data = new List<object>();
        private readonly List<View> _itemViews = new List<View>();
        private LoadMoreOption _loadMoreOption;
        private GridLayout _layoutManager;
        private Color _selectionBackgroundColor = Color.Default;

        public SfListView()
        {
            _loadMore.Clicked += (s, e) => LoadMore();
            Content = new StackLayout { Spacing = 0, Children = { _header, _items, _loadMore, _footer } };
        }

        public event EventHandler<ItemTappedEventArgs> ItemTapped;

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public DataTemplate ItemTemplate
        {
            get => (DataTemplate)GetValue(ItemTemplateProperty);
            set => SetValue(ItemTemplateProperty, value);
        }

        public DataTemplate HeaderTemplate
        {
            get => (DataTemplate)GetValue(HeaderTemplateProperty);
            set => SetValue(HeaderTemplateProperty, value);
        }

        public DataTemplate FooterTemplate
        {
            get => (DataTemplate)GetValue(FooterTemplateProperty);
            set => SetValue(FooterTemplateProperty, value);
        }

        public double HeaderSize
        {
            get => (double)GetValue(HeaderSizeProperty);
            set => SetValue(HeaderSizeProperty, value);
        }

        public double FooterSize
        {
            get => (double)GetValue(FooterSizeProperty);
            set => SetValue(FooterSizeProperty, value);
        }

        public double ItemSize
        {
            get => (double)GetValue(ItemSizeProperty);
            set => SetValue(ItemSizeProperty, value);
        }

        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        public ObservableCollection<object> SelectedItems { get; } = new ObservableCollection<object>();

        public ICommand SelectionChangedCommand
        {
            get => (ICommand)GetValue(SelectionChangedCommandProperty);
            set => SetValue(SelectionChangedCommandProperty, value);
        }

        public ICommand TapCommand
        {
            get => (ICommand)GetValue(TapCommandProperty);
            set => SetValue(TapCommandProperty, value);
        }

        public ICommand LoadMoreCommand
        {
            get => (ICommand)GetValue(LoadMoreCommandProperty);
            set => SetValue(LoadMoreCommandProperty, value);
        }

        public LoadMoreOption LoadMoreOption
        {
            get => _loadMoreOption;
            set { _loadMoreOption = value; ShowLoadMore(); }
        }

        public GridLayout LayoutManager
        {
            get => _layoutManager;
            set { _layoutManager = value; BuildItems(); }
        }

        public Color SelectionBackgroundColor
        {
            get => _selectionBackgroundColor;
            set { _selectionBackgroundColor = value; ShowSelection(); }
        }

        public SelectionMode SelectionMode { get; set; } = SelectionMode.Single;

        public AutoFitMode AutoFitMode { get; set; }

        /// <summary>
        /// ItemSpacing is only stored: items sit side by side with no gap in this stub, unlike
        /// Syncfusion's list, which spaces items by it.
        /// </summary>
        public Thickness ItemSpacing { get; set; }

        /// <summary>
        /// Both caching strategies are only stored here; this stub ignores them and always rebuilds
        /// every item view.
        /// </summary>
        public ItemsSourceChangeCachingStrategy ItemsSourceChangeCachingStrategy { get; set; }

        public CachingStrategy ListViewCachingStrategy { get; set; }

        /// <summary>The view made from the template for each item, in the order of ItemsSource.</summary>
        public IReadOnlyList<View> ItemViews => _itemViews;

        /// <summary>A tap on item <paramref name="index"/>; a disabled list takes no taps.</summary>
        public void TapItem(int index)
        {
            if (!IsEnabled)
                return;
            var item = _data[index];
            var args = new ItemTappedEventArgs(item);
            ItemTapped?.Invoke(this, args);
            if (TapCommand?.CanExecute(args) == true)
                TapCommand.Execute(args);

            switch (SelectionMode)
            {
                case SelectionMode.None:
                    return;
                case SelectionMode.Multiple:
                    if (!SelectedItems.Remove(item))
                        SelectedItems.Add(item);
                    SelectedItem = SelectedItems.Count > 0 ? SelectedItems[SelectedItems.Count - 1] : null;
                    break;
                default:
                    // Tapping the selected item again changes nothing.
                    if (Equals(SelectedItem, item))
                        return;
                    SelectedItem = item;
                    break;
            }
            ShowSelection();
            if (SelectionChangedCommand?.CanExecute(null) == true)
                SelectionChangedCommand.Execute(null);
        }

        /// <summary>What reaching the end of the list (Auto) or the "Load More" button (Manual) does.</summary>
        public void LoadMore()
        {
            if (LoadMoreCommand?.CanExecute(null) == true)
                LoadMoreCommand.Execute(null);
        }

        private static void Size(ContentView part, double size)
        {
            part.HeightRequest = size;
            part.IsVisible = size > 0;
        }

        private void OnItemsSourceChanged(object oldValue, object newValue)
        {
            if (oldValue is INotifyCollectionChanged oldCollection)
                oldCollection.CollectionChanged -= OnCollectionChanged;
            if (newValue is INotifyCollectionChanged newCollection)
                newCollection.CollectionChanged += OnCollectionChanged;
            SelectedItems.Clear();
            BuildItems();
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => BuildItems();

        private void BuildItems()
        {
            _data.Clear();
            _itemViews.Clear();
            _items.Children.Clear();
            _items.ColumnDefinitions.Clear();
            var span = Math.Max(1, LayoutManager?.SpanCount ?? 1);
            for (var c = 0; c < span; c++)
                _items.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            if (ItemsSource != null)
                foreach (var item in ItemsSource)
                {
                    var template = ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, this) : ItemTemplate;
                    var content = template?.CreateContent();
                    var view = content as View ?? (content as ViewCell)?.View ?? new Label { Text = item?.ToString() };
                    view.BindingContext = item;
                    var holder = new ContentView { Content = view };
                    if (AutoFitMode == AutoFitMode.None)
                        holder.HeightRequest = ItemSize;
                    _items.Children.Add(holder, _data.Count % span, _data.Count / span);
                    _data.Add(item);
                    _itemViews.Add(view);
                }
            ShowSelection();
        }

        private void ShowSelection()
        {
            for (var i = 0; i < _data.Count; i++)
            {
                var selected = SelectionMode == SelectionMode.Multiple ? SelectedItems.Contains(_data[i]) : Equals(SelectedItem, _data[i]);
                ((ContentView)_itemViews[i].Parent).BackgroundColor = selected ? SelectionBackgroundColor : Color.Default;
            }
        }

        /// <summary>
        /// With LoadMoreOption.Auto this stub shows no button, and nothing calls LoadMore when the
        /// list is scrolled, while Syncfusion's list runs LoadMoreCommand when the end is reached.
        /// </summary>
        private void ShowLoadMore() => _loadMore.IsVisible = LoadMoreOption == LoadMoreOption.Manual && LoadMoreCommand != null;
    }

    /// <summary>The grid layout of the items: SpanCount items a row.</summary>
    public class GridLayout
    {
        public int SpanCount { get; set; } = 1;
    }

    public class ItemTappedEventArgs : EventArgs
    {
        public ItemTappedEventArgs(object itemData)
        {
            ItemData = itemData;
        }

        public object ItemData { get; }
    }
}
