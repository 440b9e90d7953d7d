using System.IO;
using System.Linq;
using JalsaLio.Common;
using JalsaLio.Mvvm.Base;
using JalsaLio.Services;
using Galdadex.Services;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdadex
{
    /// <summary>
    /// The app's start: the theme, the servers' addresses and options from settings.json, the
    /// container, then the loading page.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class App : Application
    {
        public App()
        {
            InitializeComponent();

            // The container is built once per process: the phone makes the App again when its
            // activity is recreated, and the services it holds stay.
            if (!DependencyContainer.IsInitialized())
            {
                var settings = LoadSettings();
                DependencyContainer.RegisterBaseServices();
                DependencyContainer.RegisterInstance<Endpoints>(settings["Endpoints"].ToObject<Endpoints>());
                DependencyContainer.RegisterInstance<Options>(settings["Options"].ToObject<Options>());
                DependencyContainer.RegisterType<INavigationService, NavigationService>();
                DependencyContainer.RegisterType<IAlertService, AlertService>();
                DependencyContainer.RegisterType<PaymentsManagedService>();
                DependencyContainer.RegisterType<SurveyManagedService>();
                // AutoWire and the pages resolve their view models through the container.
                var registerType = typeof(DependencyContainer).GetMethods().Single(m => m.Name == nameof(DependencyContainer.RegisterType) && m.GetGenericArguments().Length == 1);
                foreach (var viewModel in typeof(App).Assembly.GetTypes().Where(t => typeof(BaseViewModel).IsAssignableFrom(t) && !t.IsAbstract && !t.IsGenericTypeDefinition))
                {
                    registerType.MakeGenericMethod(viewModel).Invoke(null, null);
                }
                DependencyContainer.Build();
            }
        }

        private static JObject LoadSettings()
        {
            using (var stream = typeof(App).Assembly.GetManifestResourceStream("Galdadex.settings.json"))
            using (var reader = new StreamReader(stream))
            {
                return JObject.Parse(reader.ReadToEnd());
            }
        }

        protected override async void OnStart()
        {
            await DependencyService.Resolve<INavigationService>().InitializeAsync();
        }

        protected override void OnSleep()
        {
            DependencyService.Resolve<AppLifeCycleService>().RaiseSleepEvent();
        }

        protected override void OnResume()
        {
            DependencyService.Resolve<AppLifeCycleService>().RaiseResumeEvent();
        }
    }
}
