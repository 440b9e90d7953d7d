/*
 * Wraps the customer calls of the core service, plus a small local cache for the e-mail used while
 * a PIN flow is pending. Each call resolves the shared Options from the Xamarin.Forms
 * DependencyService, and also the Session where the language is sent. It URL-encodes every value
 * it places in the query string and hands the relative path to the Get, Post or Put helpers
 * inherited from CrudService. Most paths carry the brand id from Options, and many add the user
 * client id. The three Add/GetTemporary pairs keep an e-mail in Akavache's UserAccount cache for a
 * configured lifetime and read it back, giving null once it is gone.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Reactive;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Akavache;
using Newtonsoft.Json;
using Xamarin.Forms;
using JalsaLio.Common;
using JalsaLio.Services.Customer.Entities;

namespace JalsaLio.Services.Customer
{
    public class CustomerService : CrudService<Entities.Customer>
    {
        /// <summary>
        /// Entity matches the customer/ prefix that every path built below starts with.
        /// </summary>
        protected override string Endpoint => Endpoints.CoreService;
        protected override string Entity => "customer";
        protected override bool FilterBrand => true;

        /// <summary>
        /// Reads the signed-in customer's own record; this path sends neither the brand id nor any
        /// query values.
        /// </summary>
        public async Task<Entities.Customer> GetForCustomer()
        {
            return await Get<Entities.Customer>("customer/forCustomer");
        }

        public async Task SaveForCustomer(Entities.Customer customer)
        {
            // Replaces the entity's list of properties to serialize with these profile and consent
            // fields before the entity goes out as the PUT body; the list stays assigned on the
            // caller's object after the call returns.
            customer.ShouldSerialize = new List<string>
            {
                "FirstName",
                "LastName",
                "ConsentAdvertising",
                "ConsentProgram",
                "ConsentTreatment",
                "BornDate",
                "Sex",
                "Phone",
                "Address",
                "CivicNumber",
                "City",
                "ZipCode",
                "ProvinceCode",
                "Profession",
                "Note"
            };
            var session = DependencyService.Resolve<Session>();
            var options = DependencyService.Resolve<JalsaLio.Common.Options>();
            // The language is encoded because it becomes a query value, just as in PreRegister,
            // Register and GetPin.
            string language = WebUtility.UrlEncode(session.GetCurrentLanguage());
            // With brand id B and language it, the path is customer/forCustomer/B?language=it.
            string path = string.Format($"customer/forCustomer/{options.BrandId}?language={language}");
            await Put(path, null, customer);
        }

        public async Task DeleteAccount()
        {
            var options = DependencyService.Resolve<Common.Options>();
            // Sends no body; the brand id is the only query value.
            await Post($"customer/deleteAccount?brandId={options.BrandId}");
        }

        public async Task PreRegister(string email)
        {
            var session = DependencyService.Resolve<Common.Session>();
            var options = DependencyService.Resolve<Common.Options>();
            string language = WebUtility.UrlEncode(session.GetCurrentLanguage());
            string clientId = WebUtility.UrlEncode(options.UserClientId);
            string uriEmail = WebUtility.UrlEncode(email);
            await Post($"customer/preregister/{options.BrandId}?email={uriEmail}&language={language}&clientId={clientId}");
        }

        /// <summary>
        /// Returns the Post task directly instead of awaiting it, so the caller awaits the
        /// CheckPinResponse itself.
        /// </summary>
        public Task<CheckPinResponse> CheckPin(string email)
        {
            var options = DependencyService.Resolve<Common.Options>();
            string uriClientId = WebUtility.UrlEncode(options.UserClientId);
            string uriEmail = WebUtility.UrlEncode(email);
            string path = $"customer/checkPin/{options.BrandId}?email={uriEmail}&clientId={uriClientId}";
            return Post<CheckPinResponse>(path);
        }

        public async Task Register(Register data)
        {
            var session = DependencyService.Resolve<Common.Session>();
            var options = DependencyService.Resolve<Common.Options>();
            string language = WebUtility.UrlEncode(session.GetCurrentLanguage());
            string clientId = WebUtility.UrlEncode(options.UserClientId);
            // The Register data travels as the request body, while language and client id go in
            // the query.
            await Post($"customer/register/{options.BrandId}?language={language}&clientId={clientId}", null, data);
        }

        public async Task GetPin(string email)
        {
            var session = DependencyService.Resolve<Common.Session>();
            var options = DependencyService.Resolve<Common.Options>();
            string language = WebUtility.UrlEncode(session.GetCurrentLanguage());
            string clientId = WebUtility.UrlEncode(options.UserClientId);
            string uriEmail = WebUtility.UrlEncode(email);
            // Unlike the preregister and register paths, this one carries no brand id.
            await Post($"customer/getPin?language={language}&clientId={clientId}&email={uriEmail}");
        }

        public async Task ChangePassword(string oldPassword, string newPassword)
        {
            var options = DependencyService.Resolve<Common.Options>();
            string clientId = WebUtility.UrlEncode(options.UserClientId);
            string uriOldPassword = WebUtility.UrlEncode(oldPassword);
            string uriNewPassword = WebUtility.UrlEncode(newPassword);
            // Both passwords go as query values, so they are encoded; an unencoded '&' or '='
            // inside a password would split into extra parameters.
            await Put($"customer/changePassword?clientId={clientId}&oldPassword={uriOldPassword}&newPassword={uriNewPassword}");
        }

        public async Task ResetPassword(string email, string newPassword)
        {
            var options = DependencyService.Resolve<JalsaLio.Common.Options>();
            string clientId = WebUtility.UrlEncode(options.UserClientId);
            string uriEmail = WebUtility.UrlEncode(email);
            string uriNewPassword = WebUtility.UrlEncode(newPassword);
            // Same encoding as ChangePassword, but this path also carries the brand id and
            // identifies the account by e-mail instead of the old password.
            await Put($"customer/resetPassword/{options.BrandId}?clientId={clientId}&email={uriEmail}&newPassword={uriNewPassword}");
        }

        public async Task ChangeEmail(string pin, string newEmail)
        {
            var options = DependencyService.Resolve<Common.Options>();
            string clientId = WebUtility.UrlEncode(options.UserClientId);
            string uriPin = WebUtility.UrlEncode(pin);
            string uriNewEmail = WebUtility.UrlEncode(newEmail);
            // The pin is encoded too, so a pin containing reserved characters reaches the query
            // unchanged.
            await Put($"customer/changeEmail/{options.BrandId}?clientId={clientId}&pin={uriPin}&newEmail={uriNewEmail}");
        }

        public async Task<Entities.Customer> CheckServices(string password = null)
        {
            var options = DependencyService.Resolve<Common.Options>();
            // Only null, the default, selects the bare path; an empty string is not null and
            // yields ?password= with an empty value.
            if (password == null)
            {
                return await Get<Entities.Customer>($"customer/checkServices/{options.BrandId}");
            }
            string uriPassword = WebUtility.UrlEncode(password);
            return await Get<Entities.Customer>($"customer/checkServices/{options.BrandId}?password={uriPassword}");
        }

        public async Task AskSupport(SupportRequest supportRequest)
        {
            // The support request is the body; no brand id or other query value is added.
            await Post("customer/askSupport", null, supportRequest);
        }

        public async Task AddTemporaryRegistrationEmail(string email)
        {
            var session = DependencyService.Resolve<Session>();
            // The lifetime comes from the PIN_EXPIRATION_SECONDS setting; a value of 300 keeps the
            // entry for five minutes, after which Akavache treats the key as absent.
            int expirationSeconds = session.GetConfigInt("PIN_EXPIRATION_SECONDS", 0, true);
            var expiration = TimeSpan.FromSeconds(expirationSeconds);
            // Inserting under the same key overwrites any earlier e-mail and restarts its
            // lifetime.
            await BlobCache.UserAccount.InsertObject("register_email", email, expiration);
        }

        public async Task<string> GetTemporaryRegistrationEmail()
        {
            // Akavache's GetObject fails with KeyNotFoundException for a missing or expired key;
            // this catch turns that, and any other failure, into null.
            try
            {
                return await BlobCache.UserAccount.GetObject<string>("register_email");
            }
            catch
            {
                return null;
            }
        }

        public async Task AddTemporaryChangeEmail(string email)
        {
            var session = DependencyService.Resolve<Session>();
            int expirationSeconds = session.GetConfigInt("PIN_EXPIRATION_SECONDS", 0, true);
            var expiration = TimeSpan.FromSeconds(expirationSeconds);
            // A key of its own, separate from register_email, so a change-email and a registration
            // can be pending at the same time.
            await BlobCache.UserAccount.InsertObject("change_email", email, expiration);
        }

        public async Task<string> GetTemporaryChangeEmail()
        {
            // Same null-on-failure read as GetTemporaryRegistrationEmail, for the change_email
            // key.
            try
            {
                return await BlobCache.UserAccount.GetObject<string>("change_email");
            }
            catch
            {
                return null;
            }
        }

        public async Task AddTemporaryResetPasswordEmail(string email)
        {
            var session = DependencyService.Resolve<Session>();
            int expirationSeconds = session.GetConfigInt("PIN_EXPIRATION_SECONDS", 0, true);
            var expiration = TimeSpan.FromSeconds(expirationSeconds);
            // Stored under a third key, so the reset-password e-mail never overwrites the other
            // two.
            await BlobCache.UserAccount.InsertObject("reset_password_email", email, expiration);
        }

        public async Task<string> GetTemporaryResetPasswordEmail()
        {
            // Returns null when the reset-password entry is missing, has expired, or cannot be
            // read.
            try
            {
                return await BlobCache.UserAccount.GetObject<string>("reset_password_email");
            }
            catch
            {
                return null;
            }
        }
    }
}
