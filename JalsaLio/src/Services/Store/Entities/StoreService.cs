/*
 * A store service entry with an id and an optional MaxCustomer count, declared in the
 * StoreServices namespace.
 */
using JalsaLio.Common.Entities;
using System;

namespace JalsaLio.Services.StoreServices.Entities
{
    public class StoreService : RichEntity
    {
        Guid storeServiceId;
        public Guid StoreServiceId { get => storeServiceId; set { if (storeServiceId != value) { OnPropertyChanging(nameof(StoreServiceId)); storeServiceId = value; OnPropertyChanged(); } } }

        int? maxCustomer;
        /// <summary>
        /// Null stays distinct from 0.
        /// </summary>
        public int? MaxCustomer { get => maxCustomer; set { OnPropertyChanging(nameof(MaxCustomer)); if (!Equals(MaxCustomer, value)) { maxCustomer = value; OnPropertyChanged(); } } }
    }
}
