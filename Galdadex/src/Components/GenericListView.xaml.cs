/*
 * Extends a Syncfusion list view with three bindable properties: a loading flag, a flag for
 * showing an empty-list state, and the text for that state. Each property wrapper reads its value
 * from the matching BindableProperty. On set, it returns early when the value is unchanged;
 * otherwise it stores the value and raises a change notification by name.
 */
using System;
using Xamarin.Forms;

namespace Galdadex.Components
{
    public partial class GenericListView : Syncfusion.ListView.XForms.SfListView
    {
        /// <summary>
        /// Defaults to false, and values flow from the binding source into this view only.
        /// </summary>
        public static readonly BindableProperty IsLoadingProperty =
            BindableProperty.Create(nameof(IsLoading), typeof(bool), typeof(GenericListView), false, BindingMode.OneWay);

        public static readonly BindableProperty IsNoItemsVisibleProperty =
            BindableProperty.Create(nameof(IsNoItemsVisible), typeof(bool), typeof(GenericListView), false, BindingMode.OneWay);

        /// <summary>
        /// Defaults to null, so there is no text until it is set or bound.
        /// </summary>
        public static readonly BindableProperty NoItemsTextProperty =
            BindableProperty.Create(nameof(NoItemsText), typeof(string), typeof(GenericListView), null, BindingMode.OneWay);

        public GenericListView()
        {
            // Loads the paired XAML markup into this view.
            InitializeComponent();
        }

        public bool IsLoading
        {
            get => (bool)GetValue(IsLoadingProperty);
            set
            {
                // An equal value returns here, so nothing is stored and no notification is raised.
                if (IsLoading == value)
                {
                    return;
                }

                SetValue(IsLoadingProperty, value);
                OnPropertyChanged(nameof(IsLoading));
            }
        }

        public bool IsNoItemsVisible
        {
            get => (bool)GetValue(IsNoItemsVisibleProperty);
            set
            {
                if (IsNoItemsVisible == value)
                {
                    return;
                }

                SetValue(IsNoItemsVisibleProperty, value);
                OnPropertyChanged(nameof(IsNoItemsVisible));
            }
        }

        public string NoItemsText
        {
            get => (string)GetValue(NoItemsTextProperty);
            set
            {
                // The comparison is ordinal, so "Empty" and "empty" count as different and the new
                // value is stored. Two nulls count as equal.
                if (string.Equals(NoItemsText, value, StringComparison.Ordinal))
                {
                    return;
                }

                SetValue(NoItemsTextProperty, value);
                OnPropertyChanged(nameof(NoItemsText));
            }
        }
    }
}
