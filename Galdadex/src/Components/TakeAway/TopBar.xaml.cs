/*
 * A Xamarin.Forms header view exposes bindable properties (badge, title, optional inner content,
 * item count, expanded flag, cart command) and binds its child views to itself. Each CLR setter
 * skips equal values, stores through SetValue, and raises change notices for the property and for
 * the derived flags that depend on it. Bindings call SetValue directly, so static change callbacks
 * raise the same derived notices. A change to ItemsCount toggles the expander's visibility to
 * force it to lay out again.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdadex.Components.TakeAway
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TopBar : ContentView
    {
        public static readonly BindableProperty BadgeProperty = BindableProperty.Create(nameof(Badge), typeof(string), typeof(TopBar), string.Empty, BindingMode.OneWay);

        public string Badge
        {
            get
            {
                return (string)this.GetValue(BadgeProperty);
            }

            set
            {
                // Ordinal comparison treats null and the empty default as different, so going from
                // the empty default to null still writes and notifies.
                if (!string.Equals(this.Badge, value, StringComparison.Ordinal))
                {
                    this.SetValue(BadgeProperty, value);

                    this.OnPropertyChanged(nameof(Badge));
                }
            }
        }

        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(TopBar), string.Empty, BindingMode.OneWay);

        public string Title
        {
            get
            {
                return (string)this.GetValue(TitleProperty);
            }

            set
            {
                if (!string.Equals(this.Title, value, StringComparison.Ordinal))
                {
                    this.SetValue(TitleProperty, value);

                    this.OnPropertyChanged(nameof(Title));
                }
            }
        }

        /// <summary>
        /// The change callback keeps HaveContent current when the value comes through a binding
        /// rather than this setter.
        /// </summary>
        public static readonly BindableProperty InnerContentProperty = BindableProperty.Create(nameof(InnerContent), typeof(View), typeof(TopBar), null, BindingMode.OneWay, null, OnInnerContentPropertyChanged);

        public View InnerContent
        {
            get
            {
                return (View)this.GetValue(InnerContentProperty);
            }

            set
            {
                if (!object.Equals(this.InnerContent, value))
                {
                    this.SetValue(InnerContentProperty, value);

                    // HaveContent is computed from InnerContent and has no stored value, so
                    // bindings to it only refresh on this explicit notice.
                    this.OnPropertyChanged(nameof(HaveContent));

                    this.OnPropertyChanged(nameof(InnerContent));
                }
            }
        }

        public static readonly BindableProperty ItemsCountProperty = BindableProperty.Create(nameof(ItemsCount), typeof(int), typeof(TopBar), 0, BindingMode.OneWay);

        public int ItemsCount
        {
            get
            {
                return (int)this.GetValue(ItemsCountProperty);
            }

            set
            {
                if (this.ItemsCount != value)
                {
                    this.SetValue(ItemsCountProperty, value);

                    this.OnPropertyChanged(nameof(ItemsCount));
                }
            }
        }

        /// <summary>
        /// TwoWay lets an expand or collapse made on this view flow back to the bound source.
        /// </summary>
        public static readonly BindableProperty IsExpandedProperty = BindableProperty.Create(nameof(IsExpanded), typeof(bool), typeof(TopBar), false, BindingMode.TwoWay, null, IsExpandedPropertyChanged);

        public bool IsExpanded
        {
            get
            {
                return (bool)this.GetValue(IsExpandedProperty);
            }

            set
            {
                if (this.IsExpanded != value)
                {
                    this.SetValue(IsExpandedProperty, value);

                    this.OnPropertyChanged(nameof(IsExpanded));
                    // ArrowRotation derives from IsExpanded; for example, setting true moves it
                    // from 90 to 270.
                    this.OnPropertyChanged(nameof(ArrowRotation));
                }
            }
        }

        /// <summary>
        /// The callback refreshes HaveCartCommand, so the cart button's visibility can follow a
        /// command supplied by binding.
        /// </summary>
        public static readonly BindableProperty CartCommandProperty = BindableProperty.Create(nameof(CartCommand), typeof(ICommand), typeof(TopBar), null, BindingMode.TwoWay, null, OnCartCommandPropertyChanged);

        public ICommand CartCommand
        {
            get
            {
                return (ICommand)this.GetValue(CartCommandProperty);
            }

            set
            {
                if (!object.Equals(this.CartCommand, value))
                {
                    this.SetValue(CartCommandProperty, value);

                    this.OnPropertyChanged(nameof(HaveCartCommand));

                    this.OnPropertyChanged(nameof(CartCommand));
                }
            }
        }

        /// <summary>
        /// Collapsed gives 90 and expanded gives 270, a half-turn apart, so the arrow flips
        /// direction.
        /// </summary>
        public int ArrowRotation => this.IsExpanded ? 270 : 90;

        public bool HaveContent => this.InnerContent != null;

        public bool HaveCartCommand => this.CartCommand != null;

        public TopBar()
        {
            this.InitializeComponent();

            // Binding contexts are set per child rather than on the view itself, so the TopBar
            // keeps its inherited context and outer bindings to its properties still resolve.
            this.ButtonView.BindingContext = this;
            this.BadgeView.BindingContext = this;
            this.TitleLabel.BindingContext = this;
            this.InnerContentView.BindingContext = this;
            this.ArrowView.BindingContext = this;
            this.ExpanderView.BindingContext = this;

            // The handler sees every property notice but only reacts to ItemsCount. Hiding and
            // reshowing the expander makes it measure again for the new count.
            this.PropertyChanged += (sender, args) =>
            {
                if (args.PropertyName == "ItemsCount")
                {
                    this.ExpanderView.IsVisible = false;
                    this.ExpanderView.IsVisible = true;
                }
            };
        }

        /// <summary>
        /// When the CLR setter is used, ArrowRotation is notified twice, once here and once in the
        /// setter. The repeat only causes an extra refresh.
        /// </summary>
        static void IsExpandedPropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            // The cast yields null for any other bindable type, and the null-conditional call then
            // does nothing.
            var carousel = bindable as TopBar;
            carousel?.OnPropertyChanged("ArrowRotation");
        }

        static void OnInnerContentPropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            var carousel = bindable as TopBar;
            carousel?.OnPropertyChanged("HaveContent");
        }

        /// <summary>
        /// Keeps HaveCartCommand in step even when a binding replaces the command without going
        /// through the setter.
        /// </summary>
        static void OnCartCommandPropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            var carousel = bindable as TopBar;
            carousel?.OnPropertyChanged("HaveCartCommand");
        }
    }
}
