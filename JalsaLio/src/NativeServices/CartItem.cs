/*
 * Immutable cart line holding an id, a code and a quantity, all set once by the constructor.
 */
using System;

namespace JalsaLio.NativeServices
{
    public class CartItem
    {
        public Guid Id { get; }

        public string Code { get; }

        public int Quantity { get; }

        public CartItem(Guid id, string code, int quantity)
        {
            Id = id;

            Code = code;
            Quantity = quantity;
        }
    }
}
