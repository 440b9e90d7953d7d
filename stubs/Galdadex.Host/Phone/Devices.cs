// The phone's platform implementations of the app's device interfaces (what the Android project registers),
// each a stand-in in this folder, registered where the app resolves them (DependencyService).
using Galdadex.NativeServices;
using JalsaLio.NativeServices;
using SelviRel;
using Xamarin.Forms;
using XPaySDK.Forms;

namespace Galdadex.Host
{
    public sealed partial class Host
    {
        public HotspotSdk Hotspot { get; private set; }
        public Keyboard Keyboard { get; private set; }
        public CardSdk CardSdk { get; private set; }
        public Salesforce Salesforce { get; private set; }
        public Facebook Facebook { get; private set; }
        public SystemSettings SystemSettings { get; private set; }
        public WebBrowser WebBrowser { get; private set; }

        void RegisterDevices()
        {
            DependencyService.RegisterSingleton<ISelviRel>(Hotspot = new HotspotSdk());
            DependencyService.RegisterSingleton<IKeyboardService>(Keyboard = new Keyboard());
            DependencyService.RegisterSingleton<IZenrozoService>(CardSdk = new CardSdk());
            DependencyService.RegisterSingleton<ISalesforceService>(Salesforce = new Salesforce(Phone.DataFolder));
            DependencyService.RegisterSingleton<IFacebookService>(Facebook = new Facebook());
            DependencyService.RegisterSingleton<IHttpClientService>(new HttpClients());
            DependencyService.RegisterSingleton<ISystemSettings>(SystemSettings = new SystemSettings());
            DependencyService.RegisterSingleton<IWebBrowser>(WebBrowser = new WebBrowser());
        }
    }
}
