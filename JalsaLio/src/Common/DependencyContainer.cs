/*
 * Builds one application-wide Autofac container and hands it to Xamarin.Forms so that
 * `DependencyService.Resolve` calls are answered from it. The static builder collects
 * registrations from `RegisterBaseServices` and the generic `RegisterInstance`/`RegisterType`
 * helpers. `Build` then turns them into `_componentsContainer` and installs the resolver. Every
 * registration therefore has to happen before `Build`, and `Resolve` only works after it.
 * `Endpoints` and `Options` are plain settings holders. Services built on `BaseService` look them
 * up when they are constructed, so instances of both need registering, typically through
 * `RegisterInstance`, before `Build`.
 */
using Autofac;
using System;
using Xamarin.Forms.Internals;
using JalsaLio.Common;
using JalsaLio.Services.Authentication;
using JalsaLio.Services.Notification;
using JalsaLio.Services.Account;
using JalsaLio.Services.Salesforce;
using JalsaLio.Services;
using JalsaLio.Services.Configuration;
using JalsaLio.Services.Content;
using JalsaLio.Services.Payment;
using JalsaLio.Services.PaymentCard;
using JalsaLio.Services.TakeAway;
using JalsaLio.Services.Store;
using JalsaLio.Services.Translation;
using JalsaLio.Services.InvoiceData;
using JalsaLio.Services.Reservation;
using JalsaLio.Services.Allergens;
using JalsaLio.Services.CulinaryPreference;
using JalsaLio.Services.Customer;
using JalsaLio.Services.Geolocation;
using JalsaLio.Services.Document;
using JalsaLio.Services.Group;
using JalsaLio.Services.Article;
using JalsaLio.Services.ArticleStore;
using JalsaLio.Services.ArticleAttribute;
using JalsaLio.Services.Loyalty;
using JalsaLio.Services.Barcode;
using JalsaLio.Services.Survey;
using JalsaLio.Services.SelviRel;

namespace JalsaLio.Common
{
    public static class DependencyContainer
    {
        /// <summary>
        /// Shared by all registration methods. Registrations added after `Build` has run are not
        /// part of the container that was already built from it.
        /// </summary>
        private static readonly ContainerBuilder ContainerBuilder = new ContainerBuilder();
        /// <summary>
        /// Stays null until `Build` runs; `IsInitialized` reports exactly this.
        /// </summary>
        private static IContainer _componentsContainer;

        public static void RegisterBaseServices()
        {
            // These first six are registered with `SingleInstance`, so every resolution shares one
            // object. `Session` and `AuthenticationService` state, such as language and HTTP
            // client, is therefore common to all services.
            ContainerBuilder.RegisterType<Session>().SingleInstance();
            ContainerBuilder.RegisterType<AuthenticationService>().SingleInstance();
            ContainerBuilder.RegisterType<NotificationService>().SingleInstance();
            ContainerBuilder.RegisterType<AccountService>().SingleInstance();
            ContainerBuilder.RegisterType<SalesforceService>().SingleInstance();
            ContainerBuilder.RegisterType<AppLifeCycleService>().SingleInstance();
            // From here on there is no lifetime call, so Autofac's default applies and each
            // resolution constructs a fresh service instance.
            ContainerBuilder.RegisterType<ConfigurationService>();
            ContainerBuilder.RegisterType<ContentService>();
            ContainerBuilder.RegisterType<PaymentService>();
            ContainerBuilder.RegisterType<PaymentCardService>();
            ContainerBuilder.RegisterType<TakeAwayService>();
            ContainerBuilder.RegisterType<StoreService>();
            ContainerBuilder.RegisterType<TranslationService>();
            ContainerBuilder.RegisterType<InvoiceDataService>();
            ContainerBuilder.RegisterType<ReservationService>();
            ContainerBuilder.RegisterType<AllergenService>();
            ContainerBuilder.RegisterType<CulinaryPreferenceService>();
            ContainerBuilder.RegisterType<CustomerService>();
            ContainerBuilder.RegisterType<GeolocationService>();
            ContainerBuilder.RegisterType<DocumentService>();
            ContainerBuilder.RegisterType<GroupService>();
            ContainerBuilder.RegisterType<ArticleService>();
            ContainerBuilder.RegisterType<ArticleStoreService>();
            ContainerBuilder.RegisterType<ArticleAttributeService>();
            ContainerBuilder.RegisterType<LoyaltyService>();
            ContainerBuilder.RegisterType<BarcodeService>();
            ContainerBuilder.RegisterType<SurveyService>();
            ContainerBuilder.RegisterType<SelviRelService>();
        }

        /// <summary>
        /// Registers an existing object under `T` only, via `As&lt;T&gt;`, so lookups by the
        /// object's concrete type will not find it.
        /// </summary>
        public static void RegisterInstance<T>(object instance)
        {
            ContainerBuilder.RegisterInstance(instance).As<T>();
        }

        public static void RegisterType<T>() where T : class
        {
            ContainerBuilder.RegisterType<T>();
        }

        /// <summary>
        /// Maps an interface to an implementation, so resolving `TInterface` creates a new `T` each
        /// time.
        /// </summary>
        public static void RegisterType<TInterface, T>() where T : class, TInterface where TInterface : class
        {
            ContainerBuilder.RegisterType<T>().As<TInterface>();
        }

        /// <summary>
        /// Call once, after all registrations. It builds the container and makes it the resolver
        /// behind Xamarin.Forms' `DependencyService`.
        /// </summary>
        public static void Build()
        {
            _componentsContainer = ContainerBuilder.Build();
            // Types unknown to the container yield null instead of an Autofac exception, leaving
            // those types to Xamarin.Forms' own handling.
            DependencyResolver.ResolveUsing(type =>
            {
                if (_componentsContainer.IsRegistered(type))
                {
                    return _componentsContainer.Resolve(type);
                }
                return null;
            });
        }

        public static bool IsInitialized()
        {
            return _componentsContainer != null;
        }

        /// <summary>
        /// Unlike the resolver installed in `Build`, this throws for unregistered types. Before
        /// `Build` it fails on the null container.
        /// </summary>
        public static object Resolve(Type type)
        {
            return _componentsContainer.Resolve(type);
        }
    }

    /// <summary>
    /// Base addresses of the backend services. A service's `Endpoint` override picks one, and
    /// `BuildUrl` prefixes every request path with it.
    /// </summary>
    public class Endpoints
    {
        public string AuthenticationService { get; set; }
        public string CoreService { get; set; }
        public string ConfigService { get; set; }
        public string PaymentService { get; set; }
        public string NotificationService { get; set; }
        public string DocumentService { get; set; }
        public string LoyaltyService { get; set; }

        public string CouponingService { get; set; }
    }

    /// <summary>
    /// App-wide request settings read by `BaseService`. `BrandId` feeds brand filtering in
    /// `CrudService`, and `VerboseServerResponse` selects the detailed error message format.
    /// </summary>
    public class Options
    {
        public Guid BrandId { get; set; }
        /// <summary>
        /// Fixed value that forms the version segment of every URL, as in `Endpoint/api/v1/entity`.
        /// </summary>
        public string ApiVersion => "v1";
        public string ConfigPrefix { get; set; }
        public int ApplicationId { get; set; }
        public bool IgnoreSslValidation { get; set; }
        public bool VerboseServerResponse { get; set; }

        // OAuth guest credentials
        public string GuestClientId { get; set; }
        public string GuestClientSecret { get; set; }
        public string GuestGrantType { get; set; }

        // OAuth user credentials
        public string UserClientId { get; set; }
        public string UserClientSecret { get; set; }
        public string UserGrantType { get; set; }
    }
}
