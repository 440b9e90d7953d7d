/*
 * Returns a promotion's barcode from the user-account cache when a copy can be read; otherwise it
 * asks the couponing endpoint to consume one and caches it for a year.
 */
using System;
using System.Threading.Tasks;
using Akavache;
using System.Reactive.Linq;
using JalsaLio.Common;
using JalsaLio.Services.Barcode.Entities;

namespace JalsaLio.Services.Barcode
   {
   public class BarcodeService : CrudService<Entities.Barcode>
      {
      protected override string Endpoint => Endpoints.CouponingService;
      protected override bool FilterBrand => true;
      protected override string Entity => "barcode";

      public async Task<Entities.Barcode> Consume(Guid promotionId)
         {
         // Akavache throws when the key is missing or expired, so any failure falls through to the
         // server call.
         try
            {
            return await BlobCache.UserAccount.GetObject<Entities.Barcode>($"barcode_{promotionId}");
            }
         catch
            {
            // ignored
            }

         var barcode = await Get<Entities.Barcode>("barcode/consume", promotionId);
         await BlobCache.UserAccount.InsertObject($"barcode_{promotionId}", barcode, TimeSpan.FromDays(365));
         return barcode;
         }
      }
   }
