// Stand-in for Syncfusion's SfPicker (Syncfusion.SfPicker.XForms): a ContentView listing one label
// per item of ItemsSource (its DisplayMemberPath value), the selected one in SelectedItemTextColor.
// TapItem(i) selects item i; every change of SelectedItem, by a tap or by its binding, raises
// SelectionChanged after the binding has passed the value on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using Xamarin.Forms;

namespace Syncfusion.SfPicker.XForms
{
    public class SfPicker : ContentView
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(SfPicker), null,
                propertyChanged: (b, o, n) => ((SfPicker)b).OnItemsSourceChanged(o, n));

        public static readonly BindableProperty SelectedItemProperty =
            BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(SfPicker), null, BindingMode.TwoWay);

        public static readonly BindableProperty DisplayMemberPathProperty =
            BindableProperty.Create(nameof(DisplayMemberPath), typeof(string), typeof(SfPicker), null,
                propertyChanged: (b, o, n) => ((SfPicker)b).BuildItems());

        public static readonly BindableProperty SelectedItemTextColorProperty =
            BindableProperty.Create(nameof(SelectedItemTextColor), typeof(Color), typeof(SfPicker), Color.Default,
                propertyChanged: (b, o, n) => ((SfPicker)b).ShowSelection());

        private readonly StackLayout _items = new StackLayout { Spacing = 0 };
        private readonly List<object> _data = new List<object>();
        private readonly List<Label> _itemViews = new List<Label>();
        private object _previous;

        public SfPicker()
        {
            Content = _items;
        }

        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        public string DisplayMemberPath
        {
            get => (string)GetValue(DisplayMemberPathProperty);
            set => SetValue(DisplayMemberPathProperty, value);
        }

        public Color SelectedItemTextColor
        {
            get => (Color)GetValue(SelectedItemTextColorProperty);
            set => SetValue(SelectedItemTextColorProperty, value);
        }

        /// <summary>
        /// ShowHeader is a plain property that nothing here reads, so the picker never shows a
        /// header, while Syncfusion's SfPicker shows one above its items when ShowHeader is true.
        /// </summary>
        public bool ShowHeader { get; set; } = true;

        /// <summary>The label shown for each item, in the order of ItemsSource.</summary>
        public IReadOnlyList<View> ItemViews => _itemViews;

        /// <summary>A tap on item <paramref name="index"/>: it becomes the selected item, unless the picker is disabled.</summary>
        public void TapItem(int index)
        {
            if (IsEnabled)
                SelectedItem = _data[index];
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName != SelectedItemProperty.PropertyName)
                return;
            var args = new SelectionChangedEventArgs(_previous, SelectedItem);
            _previous = SelectedItem;
            ShowSelection();
            SelectionChanged?.Invoke(this, args);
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
            _items.Children.Clear();
            if (ItemsSource != null)
                foreach (var item in ItemsSource)
                {
                    var label = new Label { BindingContext = item };
                    label.SetBinding(Label.TextProperty, string.IsNullOrEmpty(DisplayMemberPath) ? "." : DisplayMemberPath);
                    _items.Children.Add(label);
                    _data.Add(item);
                    _itemViews.Add(label);
                }
            ShowSelection();
        }

        private void ShowSelection()
        {
            for (var i = 0; i < _data.Count; i++)
                _itemViews[i].TextColor = Equals(_data[i], SelectedItem) ? SelectedItemTextColor : Color.Default;
        }
    }

    public class SelectionChangedEventArgs : EventArgs
    {
        public SelectionChangedEventArgs(object oldValue, object newValue)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        public object OldValue { get; }

        public object NewValue { get; }
    }
}
