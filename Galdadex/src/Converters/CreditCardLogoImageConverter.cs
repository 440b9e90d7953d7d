/*
 * Maps a card brand enum to the file name of its logo image. ProvideValue returns the converter
 * itself, so XAML can use it inline, and ConvertBack hands the value back unchanged.
 */
using System;
using System.Globalization;
using JalsaLio.Services.PaymentCard.Entities;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdadex.Converters
{

    public class CreditCardLogoImageConverter : IValueConverter, IMarkupExtension
    {
        public object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A value of any other type gives null, so no logo image is shown.
            if (!(value is CustomerCard.CardTypeEnum cardType))
            {
                return null;
            }

            switch (cardType)
            {
                // Others has no logo and returns null, the same as an unlisted brand.
                case CustomerCard.CardTypeEnum.Others:
                    return null;
                case CustomerCard.CardTypeEnum.Visa:
                    return "visa.png";
                case CustomerCard.CardTypeEnum.Mastercard:
                    return "mastercard.png";
                case CustomerCard.CardTypeEnum.AmericanExpress:
                    return "american_express.png";
                case CustomerCard.CardTypeEnum.DinersClub:
                    return "dinersclub.png";
                case CustomerCard.CardTypeEnum.Discover:
                    return "discover.png";
                case CustomerCard.CardTypeEnum.Jcb:
                    return "jcb.png";
                // An enum value with no case here also gives null.
                default:
                    return null;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
