/*
 * An ordered, named entry with an optional file, tied to a store by StoreId and held in
 * Store.StoreInfos. Edits to an entry raise notifications on the entry itself, not on the Store
 * that lists it.
 */
using JalsaLio.Common.Entities;
using System;

namespace JalsaLio.Services.Store.Entities
{
    public class StoreInfo : RichEntity
    {
        Guid storeInfoId;
        public Guid StoreInfoId { get => storeInfoId; set { if (storeInfoId != value) { OnPropertyChanging(nameof(StoreInfoId)); storeInfoId = value; OnPropertyChanged(); } } }

        Guid storeId;
        public Guid StoreId { get => storeId; set { if (storeId != value) { OnPropertyChanging(nameof(StoreId)); storeId = value; OnPropertyChanged(); } } }

        private Guid? fileId;
        /// <summary>
        /// Two nulls compare equal, so reassigning null does not call OnPropertyChanged; null and
        /// Guid.Empty are different values.
        /// </summary>
        public Guid? FileId { get => fileId; set { OnPropertyChanging(nameof(FileId)); if (!Equals(FileId, value)) { fileId = value; OnPropertyChanged(); } } }

        int order;
        /// <summary>
        /// Order is an unchecked int; nothing here sorts by it or rejects duplicates.
        /// </summary>
        public int Order { get => order; set { if (order != value) { OnPropertyChanging(nameof(Order)); order = value; OnPropertyChanged(); } } }

        private string name;
        public string Name { get => name; set { if (!string.Equals(name, value, StringComparison.Ordinal)) { OnPropertyChanging(nameof(Name)); name = value; OnPropertyChanged(); } } }

        string description;
        public string Description { get => description; set { if (!string.Equals(description, value, StringComparison.Ordinal)) { OnPropertyChanging(nameof(Description)); description = value; OnPropertyChanged(); } } }
    }
}
