/*
 * Turns the base class's not-available flag into a colour: grey for unavailable lines and white
 * otherwise.
 */
using System;
using System.Globalization;
using JalsaLio.Services.Payment.Entities;
using Xamarin.Forms;

namespace Galdadex.Converters {
    public class PaymentItemNotAvailableColorConverter : PaymentItemNotAvailableConverter {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
            // The base Convert returns a bool on each path, so the cast holds.
            var isNotAvailable = (bool) base.Convert(value, targetType, parameter, culture);
            return isNotAvailable ? Color.FromHex("#7D7D7D") : Color.White;
        }
    }
}
