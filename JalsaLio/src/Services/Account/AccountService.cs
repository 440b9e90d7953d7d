/*
 * Holds the signed-in customer, their loyalty record and their loyalty transaction, and reloads
 * all three when the login status changes or Update is called. Init must run first: it subscribes
 * to LoginStatusChanged, runs the service check, then loads. Each value is fetched in its own try
 * block, so a failed fetch is reported to App Center and keeps that property's previous value
 * while the others still load; when logged out, all three become null. Every load ends by raising
 * CustomerChanged.
 */
using JalsaLio.Services.Account.Events;
using JalsaLio.Services.Authentication;
using JalsaLio.Services.Authentication.Events;
using JalsaLio.Services.Customer;
using JalsaLio.Services.Customer.Entities;
using JalsaLio.Services.Loyalty;
using JalsaLio.Services.Loyalty.Entities;
using JalsaLio.Common;
using Microsoft.AppCenter.Crashes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace JalsaLio.Services.Account
{
    public class AccountService
    {
        private readonly AuthenticationService _authenticationService;

        public Customer.Entities.Customer Customer { get; private set; }

        public Loyalty.Entities.Loyalty Loyalty { get; private set; }

        public LoyaltyTransaction LoyaltyTransaction { get; private set; }

        public event EventHandler<CustomerChangedEventArgs> CustomerChanged;

        public AccountService(AuthenticationService authenticationService)
        {
            _authenticationService = authenticationService;
        }

        public async Task Init()
        {
            // Subscribing before the first load means a status change during Init also triggers a
            // reload; calling Init twice would subscribe the handler twice.
            _authenticationService.LoginStatusChanged += OnLoginStatusChanged;
            await CheckStatus();
            await LoadCustomer();
        }

        /// <summary>
        /// async void fits the EventHandler signature; each fetch inside LoadCustomer catches its
        /// own errors.
        /// </summary>
        private async void OnLoginStatusChanged(object sender, LoginStatusChangedEventArgs e)
        {
            await LoadCustomer();
        }

        private async Task CheckStatus()
        {
            // Only runs when logged in; a failure is logged and does not stop Init from loading
            // the customer.
            if (_authenticationService.IsLoggedIn)
            {
                var customerService = DependencyService.Resolve<CustomerService>();

                try
                {
                    await customerService.CheckServices();
                }
                catch (System.Exception e)
                {
                    Crashes.TrackError(e, new Dictionary<string, string>
                    {
                        { "Message", "Cannot do check service on init" },
                    });
                }
            }
        }

        private async Task LoadCustomer()
        {
            if (_authenticationService.IsLoggedIn)
            {
                var customerService = DependencyService.Resolve<CustomerService>();
                var loyaltyService = DependencyService.Resolve<LoyaltyService>();
                var options = DependencyService.Resolve<Options>();

                try
                {
                    Loyalty = await loyaltyService.GetForCustomer();
                }
                catch (System.Exception e)
                {
                    Crashes.TrackError(e, new Dictionary<string, string>
                    {
                        { "Message", "Cannot get loyalty data" },
                    });
                }

                try
                {
                    LoyaltyTransaction = await loyaltyService.GetTransaction();
                }
                catch (System.Exception e)
                {
                    Crashes.TrackError(e, new Dictionary<string, string>
                    {
                        { "Message", "Cannot get loyalty data" },
                    });
                }

                try
                {
                    Customer = await customerService.GetForCustomer();

                    if (Customer != null)
                    {
                        // Consent flags come from the brand entry matching Options.BrandId; with
                        // no CustomerBrands or no match, all three become false. Example: entries
                        // for brands A and B with BrandId B take B's flags.
                        var customerBrand = Customer.CustomerBrands?.FirstOrDefault(c=> c.BrandId == options.BrandId);

                        Customer.ConsentAdvertising = customerBrand?.ConsentAdvertising ?? false;
                        Customer.ConsentProgram = customerBrand?.ConsentProgram ?? false;
                        Customer.ConsentTreatment = customerBrand?.ConsentTreatment ?? false;
                    }
                }
                catch (System.Exception e)
                {
                    Crashes.TrackError(e, new Dictionary<string, string>
                    {
                        { "Message", "Cannot get customer data" },
                    });
                }
            }
            else
            {
                // Logged out: all three are cleared so listeners receive nulls.
                Loyalty = null;
                LoyaltyTransaction = null;
                Customer = null;
            }

            // Raised on every load, logged in or out, even if some fetches failed.
            RaiseCustomerChangedEvent();
        }

        /// <summary>
        /// Public reload; takes the same path as a login status change.
        /// </summary>
        public async Task Update()
        {
            await LoadCustomer();
        }

        private void RaiseCustomerChangedEvent()
        {
            // Args hold the three properties as they stand when the load ends; nothing is raised
            // if no handler is attached.
            CustomerChanged?.Invoke(this, new CustomerChangedEventArgs
                                          {
                                              Customer = Customer,
                                              LoyaltyTransaction = LoyaltyTransaction,
                                              Loyalty = Loyalty,
                                          });
        }
    }
}
