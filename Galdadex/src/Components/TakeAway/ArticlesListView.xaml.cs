/*
 * A reusable Xamarin.Forms view that exposes an article list's items, attributes, selection and
 * commands as bindable properties for a parent page to bind. The constructor makes the view itself
 * the binding context of the inner ProductsListView, so bindings inside that list resolve against
 * these properties instead of the inherited context. Each property setter ignores an unchanged
 * value, then stores it and raises a change notification. A tap on an item writes the tapped
 * article into SelectedItem and then hands the same tap parameter to SelectionChangedCommand.
 */
using System.Windows.Input;
using JalsaLio.Services.Article.Entities;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdadex.Components.TakeAway
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ArticlesListView : ContentView
    {
        /// <summary>
        /// The four command properties default to null and bind one-way, so values flow from the
        /// parent's source into this view only.
        /// </summary>
        public static readonly BindableProperty SelectionChangedCommandProperty =
            BindableProperty.Create(nameof(SelectionChangedCommand), typeof(ICommand), typeof(ArticlesListView), null, BindingMode.OneWay);

        public static readonly BindableProperty ArticleAddCommandProperty =
            BindableProperty.Create(nameof(ArticleAddCommand), typeof(ICommand), typeof(ArticlesListView), null, BindingMode.OneWay);

        public static readonly BindableProperty ArticleConfigureCommandProperty =
            BindableProperty.Create(nameof(ArticleConfigureCommand), typeof(ICommand), typeof(ArticlesListView), null, BindingMode.OneWay);

        public static readonly BindableProperty ArticleRemoveCommandProperty =
            BindableProperty.Create(nameof(ArticleRemoveCommand), typeof(ICommand), typeof(ArticlesListView), null, BindingMode.OneWay);

        /// <summary>
        /// SelectedItem is the only two-way property, so a selection set by a tap is pushed back to
        /// whatever the parent bound it to.
        /// </summary>
        public static readonly BindableProperty SelectedItemProperty =
            BindableProperty.Create(nameof(SelectedItem), typeof(Article), typeof(ArticlesListView), null, BindingMode.TwoWay);

        /// <summary>
        /// ItemsSource and ArticleAttributes are typed as object, so any value can be bound and
        /// nothing here checks its shape.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(object), typeof(ArticlesListView), null, BindingMode.OneWay);

        public static readonly BindableProperty ArticleAttributesProperty =
            BindableProperty.Create(nameof(ArticleAttributes), typeof(object), typeof(ArticlesListView), null, BindingMode.OneWay);

        public ArticlesListView()
        {
            InitializeComponent();
            // This must follow InitializeComponent, which creates ProductsListView; otherwise the
            // inner list would inherit the parent's context and its bindings would not find these
            // properties.
            ProductsListView.BindingContext = this;
        }

        public ICommand SelectionChangedCommand
        {
            get => (ICommand)GetValue(SelectionChangedCommandProperty);
            set
            {
                // An Equals check against the current value returns early, so assigning the same
                // instance causes no SetValue and no notification; bindings write through SetValue
                // directly, so this check only applies to code assignments.
                if (Equals(SelectionChangedCommand, value))
                {
                    return;
                }

                SetValue(SelectionChangedCommandProperty, value);
                OnPropertyChanged(nameof(SelectionChangedCommand));
            }
        }

        public ICommand ArticleAddCommand
        {
            get => (ICommand)GetValue(ArticleAddCommandProperty);
            set
            {
                if (Equals(ArticleAddCommand, value))
                {
                    return;
                }

                SetValue(ArticleAddCommandProperty, value);
                OnPropertyChanged(nameof(ArticleAddCommand));
            }
        }

        public ICommand ArticleConfigureCommand
        {
            get => (ICommand)GetValue(ArticleConfigureCommandProperty);
            set
            {
                if (Equals(ArticleConfigureCommand, value))
                {
                    return;
                }

                SetValue(ArticleConfigureCommandProperty, value);
                OnPropertyChanged(nameof(ArticleConfigureCommand));
            }
        }
        
        public ICommand ArticleRemoveCommand
        {
            get => (ICommand)GetValue(ArticleRemoveCommandProperty);
            set
            {
                if (Equals(ArticleRemoveCommand, value))
                {
                    return;
                }

                SetValue(ArticleRemoveCommandProperty, value);
                OnPropertyChanged(nameof(ArticleRemoveCommand));
            }
        }

        public Article SelectedItem
        {
            get => (Article)GetValue(SelectedItemProperty);
            set
            {
                if (Equals(SelectedItem, value))
                {
                    return;
                }

                SetValue(SelectedItemProperty, value);
                OnPropertyChanged(nameof(SelectedItem));
            }
        }

        public object ItemsSource
        {
            get => GetValue(ItemsSourceProperty);
            set
            {
                if (Equals(ItemsSource, value))
                {
                    return;
                }

                SetValue(ItemsSourceProperty, value);
                OnPropertyChanged(nameof(ItemsSource));
            }
        }

        public object ArticleAttributes
        {
            get => GetValue(ArticleAttributesProperty);
            set
            {
                if (Equals(ArticleAttributes, value))
                {
                    return;
                }

                SetValue(ArticleAttributesProperty, value);
                OnPropertyChanged(nameof(ArticleAttributes));
            }
        }

        private void TapGestureRecognizer_Tapped(object sender, System.EventArgs e)
        {
            // If the args are not TappedEventArgs or the parameter is not an Article, SelectedItem
            // becomes null; for example a string parameter clears the selection.
            SelectedItem = (e as TappedEventArgs)?.Parameter as Article;
            // Runs after SelectedItem is set, so the command sees the updated selection; it
            // receives the raw parameter, which for the string example is still the string, and
            // nothing happens when no command is bound.
            SelectionChangedCommand?.Execute((e as TappedEventArgs)?.Parameter);
        }
    }
}
