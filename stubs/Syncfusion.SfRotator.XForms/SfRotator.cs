// Stand-in for Syncfusion's SfRotator (Syncfusion.SfRotator.XForms): a ContentView holding one
// slide per item of ItemsSource made from ItemTemplate (or its DataTemplateSelector), showing the
// slide at SelectedIndex and a strip of dots. Setting SelectedIndex is a swipe; TapItem(i) shows
// slide i and runs Command with its item, as a tap on the slide does.
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace Syncfusion.SfRotator.XForms
{
    public enum NavigationDirection { Horizontal, Vertical }

    public enum NavigationStripMode { Dots, Thumbnail }

    public class SfRotator : ContentView
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(SfRotator), null,
                propertyChanged: (b, o, n) => ((SfRotator)b).OnItemsSourceChanged(o, n));

        public static readonly BindableProperty ItemTemplateProperty =
            BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(SfRotator), null,
                propertyChanged: (b, o, n) => ((SfRotator)b).BuildItems());

        public static readonly BindableProperty SelectedIndexProperty =
            BindableProperty.Create(nameof(SelectedIndex), typeof(int), typeof(SfRotator), 0, BindingMode.TwoWay,
                propertyChanged: (b, o, n) => ((SfRotator)b).ShowSelected());

        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(SfRotator), null);

        /// <summary>
        /// The three dot colors are stored but never used here: the strip is a line of text
        /// characters in the default color, while Syncfusion's rotator paints its dots in these
        /// colors.
        /// </summary>
        public static readonly BindableProperty DotsBorderColorProperty =
            BindableProperty.Create(nameof(DotsBorderColor), typeof(Color), typeof(SfRotator), Color.Default);

        public static readonly BindableProperty SelectedDotColorProperty =
            BindableProperty.Create(nameof(SelectedDotColor), typeof(Color), typeof(SfRotator), Color.Default);

        public static readonly BindableProperty UnselectedDotColorProperty =
            BindableProperty.Create(nameof(UnselectedDotColor), typeof(Color), typeof(SfRotator), Color.Default);

        /// <summary>
        /// NavigationDirection is stored, but nothing here reads it, so slides behave the same
        /// either way, while Syncfusion's rotator moves its slides up and down when it is Vertical.
        /// </summary>
        public static readonly BindableProperty NavigationDirectionProperty =
            BindableProperty.Create(nameof(NavigationDirection), typeof(NavigationDirection), typeof(SfRotator), NavigationDirection.Horizontal);

        public static readonly BindableProperty NavigationStripModeProperty =
            BindableProperty.Create(nameof(NavigationStripMode), typeof(NavigationStripMode), typeof(SfRotator), NavigationStripMode.Dots,
                propertyChanged: (b, o, n) => ((SfRotator)b).ShowSelected());

        private readonly Grid _slides = new Grid();
        private readonly Label _dots = new Label { HorizontalTextAlignment = TextAlignment.Center };
        private readonly List<object> _data = new List<object>();
        private readonly List<View> _itemViews = new List<View>();

        public SfRotator()
        {
            Content = new StackLayout { Spacing = 0, Children = { _slides, _dots } };
        }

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

        public int SelectedIndex
        {
            get => (int)GetValue(SelectedIndexProperty);
            set => SetValue(SelectedIndexProperty, value);
        }

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public Color DotsBorderColor
        {
            get => (Color)GetValue(DotsBorderColorProperty);
            set => SetValue(DotsBorderColorProperty, value);
        }

        public Color SelectedDotColor
        {
            get => (Color)GetValue(SelectedDotColorProperty);
            set => SetValue(SelectedDotColorProperty, value);
        }

        public Color UnselectedDotColor
        {
            get => (Color)GetValue(UnselectedDotColorProperty);
            set => SetValue(UnselectedDotColorProperty, value);
        }

        public NavigationDirection NavigationDirection
        {
            get => (NavigationDirection)GetValue(NavigationDirectionProperty);
            set => SetValue(NavigationDirectionProperty, value);
        }

        public NavigationStripMode NavigationStripMode
        {
            get => (NavigationStripMode)GetValue(NavigationStripModeProperty);
            set => SetValue(NavigationStripModeProperty, value);
        }

        /// <summary>
        /// EnableLooping is a plain property that nothing here reads, while in Syncfusion's rotator
        /// it lets navigation wrap from the last slide to the first.
        /// </summary>
        public bool EnableLooping { get; set; } = true;

        /// <summary>The slide made from the template for each item, in the order of ItemsSource.</summary>
        public IReadOnlyList<View> ItemViews => _itemViews;

        /// <summary>A tap on slide <paramref name="index"/> (shown first, as only the current slide can be tapped); a disabled rotator takes no taps.</summary>
        public void TapItem(int index)
        {
            if (!IsEnabled)
                return;
            SelectedIndex = index;
            if (Command?.CanExecute(_data[index]) == true)
                Command.Execute(_data[index]);
        }

        private void OnItemsSourceChanged(object oldValue, object newValue)
        {
            if (oldValue is INotifyCollectionChanged oldCollection)
                oldCollection.CollectionChanged -= OnCollectionChanged;
            if (newValue is INotifyCollectionChanged newCollection)
                newCollection.CollectionChanged += OnCollectionChanged;
            BuildItems();
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => BuildItems();

        private void BuildItems()
        {
            _data.Clear();
            _itemViews.Clear();
            _slides.Children.Clear();
            if (ItemsSource != null)
                foreach (var item in ItemsSource)
                {
                    var template = ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, this) : ItemTemplate;
                    var view = template?.CreateContent() as View ?? new Label { Text = item?.ToString() };
                    view.BindingContext = item;
                    _slides.Children.Add(view);
                    _data.Add(item);
                    _itemViews.Add(view);
                }
            ShowSelected();
        }

        private void ShowSelected()
        {
            for (var i = 0; i < _itemViews.Count; i++)
                _itemViews[i].IsVisible = i == SelectedIndex;
            // In Thumbnail mode the strip is simply hidden here, where Syncfusion's rotator shows
            // a row of thumbnails instead.
            _dots.IsVisible = NavigationStripMode == NavigationStripMode.Dots && _itemViews.Count > 1;
            _dots.Text = string.Concat(Enumerable.Range(0, _itemViews.Count).Select(i => i == SelectedIndex ? "●" : "○"));
        }
    }
}
