using System;
using JalsaLio.Common;
using Xamarin.Forms;

namespace Galdadex.Utils
{
    /// <summary>
    /// Gives a page its view model by name, the reverse of NavigationService's mapping:
    /// Galdadex.Pages.X.YPage is bound to Galdadex.Mvvm.X.YViewModel, resolved through the container
    /// so view models with constructor parameters get them.
    /// </summary>
    public static class AutoWire
    {
        public static void Wire(Element view)
        {
            // Only a page switched to auto-wiring gets a view model; turning it off, or an element
            // whose name has no view model, leaves the binding context as it is.
            if (view == null)
            {
                return;
            }

            var autoWire = view is Pages.GenericNavigationPage navigationPage
                ? navigationPage.AutoWireViewModel
                : (bool)view.GetValue(Pages.BasePage.AutoWireViewModelProperty);
            if (!autoWire)
            {
                return;
            }

            var viewModelType = GetViewModelTypeForView(view.GetType());
            if (viewModelType == null)
            {
                return;
            }

            view.BindingContext = DependencyContainer.Resolve(viewModelType);
        }

        public static Type GetViewModelTypeForView(Type viewType)
        {
            var name = viewType.FullName;
            if (name == null || !name.EndsWith("Page", StringComparison.Ordinal) || !name.Contains(".Pages."))
            {
                return null;
            }

            var viewName = name.Replace(".Pages.", ".Mvvm.");
            var viewModelName = viewName.Substring(0, viewName.Length - "Page".Length) + "ViewModel";
            return viewType.Assembly.GetType(viewModelName);
        }
    }
}
