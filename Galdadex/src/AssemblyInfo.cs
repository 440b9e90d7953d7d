using Xamarin.Forms.Xaml;

// Every XAML view is compiled at build time (XamlC), so markup and compiled-binding errors fail
// the build instead of the page's creation.
[assembly: XamlCompilation(XamlCompilationOptions.Compile)]
