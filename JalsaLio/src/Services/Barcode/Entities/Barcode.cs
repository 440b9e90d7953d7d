/*
 * Holds a barcode's ID, its promotion ID and its EAN code. Each setter does nothing when the value
 * is unchanged. Otherwise it raises a changing notification, stores the value, then raises a
 * changed notification named by the Prop constants.
 */
using System;
using JalsaLio.Common.Entities;

namespace JalsaLio.Services.Barcode.Entities
   {
   public class Barcode : RichEntity
      {
      Guid barcodeId;
      Guid promotionId;
      string eanCode;

      public Guid BarcodeId
         {
         get => barcodeId;
         set
            {
            if (barcodeId == value)
               return;

            OnPropertyChanging(nameof(BarcodeId));

            barcodeId = value;
            OnPropertyChanged(Prop.BarcodeId);
            }
         }

      public Guid PromotionId
         {
         get => promotionId;
         set
            {
            if (promotionId == value)
               return;

            OnPropertyChanging(nameof(PromotionId));

            promotionId = value;
            OnPropertyChanged(Prop.PromotionId);
            }
         }

      public string EanCode
         {
         get => eanCode;
         set
            {
            // The comparison is ordinal, so a value that differs only in case counts as a change
            // and raises both notifications.
            if (string.Equals(eanCode, value, StringComparison.Ordinal))
               return;

            OnPropertyChanging(nameof(EanCode));

            eanCode = value;
            OnPropertyChanged(Prop.EanCode);
            }
         }
      }

      /// <summary>
      /// Names of the properties Barcode raises PropertyChanged for.
      /// </summary>
      public static class Prop
      {
         /// <summary>
         /// Each constant equals the nameof string the setters pass to OnPropertyChanging, so
         /// listeners see the same name for both notifications.
         /// </summary>
         public const string BarcodeId = nameof(Barcode.BarcodeId);
         public const string EanCode = nameof(Barcode.EanCode);
         public const string PromotionId = nameof(Barcode.PromotionId);
      }
   }
