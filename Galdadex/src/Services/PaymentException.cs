/*
 * Exception subclass that only forwards a message to the base Exception.
 */
using System;

namespace Galdadex.Services
{
    public class PaymentException : Exception
    {
        public PaymentException(string message) : base(message)
        {
        }
    }
}
