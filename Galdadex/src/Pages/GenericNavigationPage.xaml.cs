using System;
using Galdadex.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdadex.Pages
{
    public partial class GenericNavigationPage : NavigationPage
    {
        // Can be set to true to have the ViewModel being auto-wired to the Page
        public static readonly BindableProperty AutoWireViewModelProperty = BindableProperty.Create(
            nameof(AutoWireViewModel),
            typeof(bool),
            typeof(BasePage),
            false,
            propertyChanged: OnAutoWireViewModelChanged);

        public GenericNavigationPage()
        {
            InitializeComponent();

            // Both constructors attach these handlers so every instance releases view models of
            // screens that are closed.
            Popped += OnPagePopped;
            PoppedToRoot += OnPagePoppedToRoot;
        }

        public GenericNavigationPage(Page root)
            : base(root)
        {
            InitializeComponent();

            Popped += OnPagePopped;
            PoppedToRoot += OnPagePoppedToRoot;
        }

        // Can be set to true to have the ViewModel being auto-wired to the Page
        public bool AutoWireViewModel
        {
            get => (bool)GetValue(AutoWireViewModelProperty);

            set
            {
                // Returning early on an unchanged value avoids raising a redundant PropertyChanged
                // notification.
                if (AutoWireViewModel == value)
                {
                    return;
                }

                SetValue(AutoWireViewModelProperty, value);
                OnPropertyChanged(nameof(AutoWireViewModel));
            }
        }

        private void OnPagePopped(object sender, NavigationEventArgs e)
        {
            // Only a binding context that implements IDisposable is released; a null event, null
            // page or other context is ignored.
            if (e?.Page?.BindingContext is IDisposable viewModel)
            {
                viewModel.Dispose();
            }
        }

        private void OnPagePoppedToRoot(object sender, NavigationEventArgs e)
        {
            // The "PopToRootAsync"  will pop all the pages,
            // and the "Popped"  event will not be 
            // propagated to the Navigation Page, because of that
            // dispose all the ViewModels manually
            if (e is PoppedToRootEventArgs args && args.PoppedPages != null)
            {
                foreach (var page in args.PoppedPages)
                {
                    if (page?.BindingContext is IDisposable bindableObject)
                    {
                        bindableObject.Dispose();
                    }
                }
            }
        }

        private static void OnAutoWireViewModelChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // Wiring runs on every change, including a change to false; a bindable that is not an
            // Element is passed on as null.
            AutoWire.Wire(bindable as Element);
        }
    }
}
