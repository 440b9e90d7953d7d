/*
 * An ordered, named entry tied to a store by StoreId and held in Store.StoreOpeningTimes. It keeps
 * only Name and Description text, so no times are parsed or checked here.
 */
using JalsaLio.Common.Entities;
using System;

namespace JalsaLio.Services.Store.Entities
{
    public class StoreOpeningTime : RichEntity
    {
        Guid storeOpeningTimeId;
        public Guid StoreOpeningTimeId { get => storeOpeningTimeId; set { if (storeOpeningTimeId != value) { OnPropertyChanging(nameof(StoreOpeningTimeId)); storeOpeningTimeId = value; OnPropertyChanged(); } } }

        Guid storeId;
        public Guid StoreId { get => storeId; set { if (storeId != value) { OnPropertyChanging(nameof(StoreId)); storeId = value; OnPropertyChanged(); } } }

        int order;
        /// <summary>
        /// Order is an unchecked int; duplicates and negatives are accepted, and any sorting
        /// happens outside this class.
        /// </summary>
        public int Order { get => order; set { if (order != value) { OnPropertyChanging(nameof(Order)); order = value; OnPropertyChanged(); } } }

        private string name;
        public string Name { get => name; set { if (!string.Equals(name, value, StringComparison.Ordinal)) { OnPropertyChanging(nameof(Name)); name = value; OnPropertyChanged(); } } }

        string description;
        public string Description { get => description; set { if (!string.Equals(description, value, StringComparison.Ordinal)) { OnPropertyChanging(nameof(Description)); description = value; OnPropertyChanged(); } } }
    }
}
