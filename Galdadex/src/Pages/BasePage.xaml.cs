/*
 * A page base class that drives a loading popup and view-model wiring through two bindable
 * booleans, and exposes two margin flags for its layout. A new IsLoadingVisible value opens or
 * closes this page's own popup through its property-changed callback. A new AutoWireViewModel
 * value makes AutoWire wire the page. The margin flags are recomputed whenever Parent changes,
 * before the base notification is raised.
 */
using System.Runtime.CompilerServices;
using Galdadex.Components;
using Galdadex.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdadex.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BasePage : ContentPage
    {
        /// <summary>
        /// Each page owns its popup, whose IsOpen is set only by the IsLoadingVisible callback.
        /// </summary>
        private readonly LoadingPopup _loadingPopup = new LoadingPopup();

        public static readonly BindableProperty IsLoadingVisibleProperty =
            BindableProperty.Create(nameof(IsLoadingVisible),
                typeof(bool),
                typeof(BasePage),
                defaultValue: false,
                propertyChanged: OnIsLoadingVisibleChanged);

        public static readonly BindableProperty AutoWireViewModelProperty =
            BindableProperty.Create(nameof(AutoWireViewModel),
                typeof(bool),
                typeof(BasePage),
                defaultValue: false,
                propertyChanged: OnAutoWireViewModelChanged);

        /// <summary>
        /// These are plain fields rather than bindable properties, so their setters raise the
        /// change notification themselves.
        /// </summary>
        private bool haveMarginLeft;
        private bool haveMarginRight;

        public BasePage()
        {
            InitializeComponent();
        }

        public bool IsLoadingVisible
        {
            get => (bool) GetValue(IsLoadingVisibleProperty);
            set
            {
                if (IsLoadingVisible == value)
                {
                    return;
                }

                SetValue(IsLoadingVisibleProperty, value);
                OnPropertyChanged(nameof(IsLoadingVisible));
            }
        }

        public bool AutoWireViewModel
        {
            get => (bool) GetValue(AutoWireViewModelProperty);
            set
            {
                if (AutoWireViewModel == value)
                {
                    return;
                }

                SetValue(AutoWireViewModelProperty, value);
                OnPropertyChanged(nameof(AutoWireViewModel));
            }
        }

        public bool HaveMarginLeft
        {
            get => haveMarginLeft;
            set
            {
                if (haveMarginLeft == value)
                {
                    return;
                }

                haveMarginLeft = value;
                OnPropertyChanged(nameof(HaveMarginLeft));
            }
        }

        public bool HaveMarginRight
        {
            get => haveMarginRight;
            set
            {
                if (haveMarginRight == value)
                {
                    return;
                }

                haveMarginRight = value;
                OnPropertyChanged(nameof(HaveMarginRight));
            }
        }

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            if (propertyName == nameof(Parent))
            {
                // For example, a pushed page (stack count 2) with no toolbar items gets a right
                // margin and no left margin, while a root page with one toolbar item gets only a
                // left margin.
                HaveMarginRight = Navigation.NavigationStack.Count > 1 && ToolbarItems.Count == 0;
                HaveMarginLeft = ToolbarItems.Count > 0;
            }
            
            base.OnPropertyChanged(propertyName);
        }

        /// <summary>
        /// This runs only when the stored value actually changes, so true opens the popup and false
        /// closes it.
        /// </summary>
        private static void OnIsLoadingVisibleChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((BasePage) bindable)._loadingPopup.IsOpen = (bool) newValue;
        }

        private static void OnAutoWireViewModelChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // This runs on any change, including back to false, and wires the page itself.
            AutoWire.Wire(bindable as Element);
        }
    }
}
