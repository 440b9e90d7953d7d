/*
 * Resolves the platform SelviRel implementation once at construction and forwards calls to it.
 * Start connects only when a customer is logged in, using the customer ID as the user key. The
 * callback-based unlock and logout calls are turned into tasks.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using SelviRel;
using JalsaLio.Services.Authentication;
using Xamarin.Forms;

namespace JalsaLio.Services.SelviRel
   {
   /// <summary>
   /// Wraps the platform SelviRel implementation and ties the connection to the signed-in
   /// customer.
   /// </summary>
   public class SelviRelService
      {
      readonly ISelviRel                selviRel;
      readonly AuthenticationService authenticationService;


      public SelviRelService(AuthenticationService authenticationService)
         {
         selviRel = DependencyService.Resolve<ISelviRel>();
         this.authenticationService = authenticationService;
         }

      public void Init()
         {
         selviRel.SetCredentials("YOUR_PRIDELIN_USERNAME", "YOUR_PRIDELIN_API_KEY");
         }

      public void Start()
         {
         // With no signed-in customer, Start returns without starting anything.
         if (!authenticationService.IsLoggedIn)
            return;

         Guid userId = authenticationService.CustomerId;
         // The customer GUID is passed in its default string form, with an empty extra-data
         // dictionary.
         selviRel.Start(userId.ToString(), new Dictionary<string, string>());
         }

      public void Stop()
         {   
         selviRel.Stop();
         }

      public ConnectivityStatus GetStatus()
         {
         return selviRel.GetCurrentConnectivityStatus();
         }

      public Task<bool> UnlockHttps()
         {
         // The returned task completes only once a callback runs: true on success, false on
         // failure. Failure never faults the task.
         var t = new TaskCompletionSource<bool>();

         selviRel.HttpsUnlock(
            () => { t.SetResult(true); },
            () => { t.SetResult(false); });

         return t.Task;
         }

      public Task<bool> Logout()
         {
         // Same pattern as UnlockHttps, so a failed logout shows up as false rather than as an
         // exception.
         var t = new TaskCompletionSource<bool>();

         selviRel.Logout(
            () => { t.SetResult(true); },
            () => { t.SetResult(false); });

         return t.Task;
         }
      }
   }
