/*
 * A store record whose property setters report edits through RichEntity's OnPropertyChanging and
 * OnPropertyChanged so observers can react. Most setters compare the new value with the current
 * one and notify only when they differ, calling OnPropertyChanging before the field is written and
 * OnPropertyChanged after it. FullAddress, HaveTakeAway and MainDocument are computed and hold no
 * state, so the setters of the fields they read also announce them, letting bound views refresh
 * the derived values. Documents, info entries and opening times hang off the store as plain lists.
 */
using JalsaLio.Services.Document.Entities;
using System;
using System.Linq;
using System.Collections.Generic;
using JalsaLio.Common.Entities;

namespace JalsaLio.Services.Store.Entities
{
    public class Store : RichEntity, JalsaLio.Common.ISelectable
    {
        Guid storeId;
        /// <summary>
        /// Guids are compared by value, so assigning the same Guid writes nothing and raises no
        /// notifications; the other value-typed properties follow the same compare-then-notify
        /// shape.
        /// </summary>
        public Guid StoreId { get => storeId; set { if (storeId != value) { OnPropertyChanging(nameof(StoreId)); storeId = value; OnPropertyChanged(); } } }

        Guid brandId;
        public Guid BrandId { get => brandId; set { if (brandId != value) { OnPropertyChanging(nameof(BrandId)); brandId = value; OnPropertyChanged(); } } }

        int order;
        public int Order { get => order; set { if (order != value) { OnPropertyChanging(nameof(Order)); order = value; OnPropertyChanged(); } } }

        private string name;
        /// <summary>
        /// String setters compare with StringComparison.Ordinal: a change of letter case counts as
        /// a change, two nulls count as equal, and null versus an empty string counts as a change.
        /// </summary>
        public string Name { get => name; set { if (!string.Equals(name, value, StringComparison.Ordinal)) { OnPropertyChanging(nameof(Name)); name = value; OnPropertyChanged(); } } }

        string description;
        public string Description { get => description; set { if (!string.Equals(description, value, StringComparison.Ordinal)) { OnPropertyChanging(nameof(Description)); description = value; OnPropertyChanged(); } } }

        bool enabled;
        public bool Enabled { get => enabled; set { if (enabled != value) { OnPropertyChanging(nameof(Enabled)); enabled = value; OnPropertyChanged(); } } }

        string address;
        /// <summary>
        /// Address, City, ZipCode and ProvinceCode also announce FullAddress because it is built
        /// from them, bracketing the write with the FullAddress notification outside their own. A
        /// new field added to FullAddress needs the same pair in its setter.
        /// </summary>
        public string Address { get => address; set { if (!string.Equals(address, value, StringComparison.Ordinal)) { OnPropertyChanging(nameof(FullAddress)); OnPropertyChanging(nameof(Address)); address = value; OnPropertyChanged(nameof(FullAddress)); OnPropertyChanged(); } } }

        private string city;
        public string City { get => city; set { if (!string.Equals(city, value, StringComparison.Ordinal)) { OnPropertyChanging(nameof(FullAddress)); OnPropertyChanging(nameof(City)); city = value; OnPropertyChanged(nameof(FullAddress)); OnPropertyChanged(); } } }

        private string zipCode;
        public string ZipCode { get => zipCode; set { if (!string.Equals(zipCode, value, StringComparison.Ordinal)) { OnPropertyChanging(nameof(FullAddress)); OnPropertyChanging(nameof(ZipCode)); zipCode = value; OnPropertyChanged(nameof(FullAddress)); OnPropertyChanged(); } } }

        private string provinceCode;
        public string ProvinceCode { get => provinceCode; set { if (!string.Equals(provinceCode, value, StringComparison.Ordinal)) { OnPropertyChanging(nameof(FullAddress)); OnPropertyChanging(nameof(ProvinceCode)); provinceCode = value; OnPropertyChanged(nameof(FullAddress)); OnPropertyChanged(); } } }

        private string phone;
        public string Phone { get => phone; set { if (!string.Equals(phone, value, StringComparison.Ordinal)) { OnPropertyChanging(nameof(Phone)); phone = value; OnPropertyChanged(); } } }

        private string email;
        public string Email { get => email; set { if (!string.Equals(email, value, StringComparison.Ordinal)) { OnPropertyChanging(nameof(Email)); email = value; OnPropertyChanged(); } } }

        private decimal? latitude;
        /// <summary>
        /// Equals on the nullable decimal treats two nulls as equal and otherwise compares
        /// numerically, so 1.50 and 1.5 count as the same value and nothing is written.
        /// </summary>
        public decimal? Latitude { get => latitude; set { OnPropertyChanging(nameof(Latitude)); if (!Equals(Latitude, value)) { latitude = value; OnPropertyChanged(); } } }

        private decimal? longitude;
        public decimal? Longitude { get => longitude; set { OnPropertyChanging(nameof(Longitude)); if (!Equals(Longitude, value)) { longitude = value; OnPropertyChanged(); } } }

        int maxReservationDaysViaApp;
        public int MaxReservationDaysViaApp { get => maxReservationDaysViaApp; set { if (maxReservationDaysViaApp != value) { OnPropertyChanging(nameof(MaxReservationDaysViaApp)); maxReservationDaysViaApp = value; OnPropertyChanged(); } } }

        int maxSeatsNumberViaApp;
        public int MaxSeatsNumberViaApp { get => maxSeatsNumberViaApp; set { if (maxSeatsNumberViaApp != value) { OnPropertyChanging(nameof(MaxSeatsNumberViaApp)); maxSeatsNumberViaApp = value; OnPropertyChanged(); } } }

        int maxSeatsNumber;
        public int MaxSeatsNumber { get => maxSeatsNumber; set { if (maxSeatsNumber != value) { OnPropertyChanging(nameof(MaxSeatsNumber)); maxSeatsNumber = value; OnPropertyChanged(); } } }

        string externalId;
        public string ExternalId { get => externalId; set { if (!string.Equals(externalId, value, StringComparison.Ordinal)) { OnPropertyChanging(nameof(ExternalId)); externalId = value; OnPropertyChanged(); } } }

        bool enableReservations;
        public bool EnableReservations { get => enableReservations; set { if (enableReservations != value) { OnPropertyChanging(nameof(EnableReservations)); enableReservations = value; OnPropertyChanged(); } } }

        private bool enableTakeAway;
        /// <summary>
        /// EnableTakeAway and WondShopIdToAlign both feed HaveTakeAway, so each of their setters
        /// announces it alongside its own name.
        /// </summary>
        public bool EnableTakeAway { get => enableTakeAway; set { if (enableTakeAway != value) { OnPropertyChanging(nameof(HaveTakeAway)); OnPropertyChanging(nameof(EnableTakeAway)); enableTakeAway = value; OnPropertyChanged(nameof(HaveTakeAway)); OnPropertyChanged(); } } }

        private decimal distance;
        public decimal Distance { get => distance; set { if (!decimal.Equals(distance, value)) { OnPropertyChanging(nameof(Distance)); distance = value; OnPropertyChanged(); } } }

        string wondShopIdToAlign;
        public string WondShopIdToAlign { get => wondShopIdToAlign; set { if (!string.Equals(wondShopIdToAlign, value, StringComparison.Ordinal)) { OnPropertyChanging(nameof(HaveTakeAway)); OnPropertyChanging(nameof(WondShopIdToAlign)); wondShopIdToAlign = value; OnPropertyChanged(nameof(HaveTakeAway)); OnPropertyChanged(); } } }

        string wondCustomerIdToAlign;
        /// <summary>
        /// WondCustomerIdToAlign plays no part in HaveTakeAway, so its setter announces only
        /// itself.
        /// </summary>
        public string WondCustomerIdToAlign { get => wondCustomerIdToAlign; set { if (!string.Equals(wondCustomerIdToAlign, value, StringComparison.Ordinal)) { OnPropertyChanging(nameof(WondCustomerIdToAlign)); wondCustomerIdToAlign = value; OnPropertyChanged(); } } }

        /// <summary>
        /// True only when a shop id is set and take-away is enabled; EnableTakeAway true with
        /// WondShopIdToAlign null or empty gives false.
        /// </summary>
        public bool HaveTakeAway => !string.IsNullOrEmpty(WondShopIdToAlign) && EnableTakeAway;

        /// <summary>
        /// Null parts become empty text while the separators stay; with Address "A", City "B",
        /// ZipCode "C" and ProvinceCode "D" the result is "A, B C (D)".
        /// </summary>
        public string FullAddress => $"{Address}, {City} {ZipCode} ({ProvinceCode})";

        List<StoreDocument> storeDocuments;
        /// <summary>
        /// Lists are compared by reference, so assigning a different list with the same items
        /// counts as a change, while adding, removing or editing items in the current list raises
        /// nothing. Replacing the list also announces MainDocument.
        /// </summary>
        public List<StoreDocument> StoreDocuments { get => storeDocuments; set { OnPropertyChanging(nameof(MainDocument)); OnPropertyChanging(nameof(StoreDocuments)); if (!Equals(StoreDocuments, value)) { storeDocuments = value; OnPropertyChanged(nameof(MainDocument)); OnPropertyChanged(); } } }

        /// <summary>
        /// Returns the first document flagged IsMain in list order, or null when the list is null
        /// or none is flagged. Flipping IsMain on a listed document does not announce MainDocument
        /// here.
        /// </summary>
        public StoreDocument MainDocument => StoreDocuments?.FirstOrDefault(d => d.IsMain);

        bool isSelected;
        public bool IsSelected { get => isSelected; set { if (isSelected != value) { OnPropertyChanging(nameof(IsSelected)); isSelected = value; OnPropertyChanged(); } } }

        private Guid? menuFileId;
        /// <summary>
        /// Null stays distinct from any Guid, including Guid.Empty, and two nulls compare equal.
        /// </summary>
        public Guid? MenuFileId { get => menuFileId; set { OnPropertyChanging(nameof(MenuFileId)); if (!Equals(MenuFileId, value)) { menuFileId = value; OnPropertyChanged(); } } }

        private Guid? mapFileId;
        public Guid? MapFileId { get => mapFileId; set { OnPropertyChanging(nameof(MapFileId)); if (!Equals(MapFileId, value)) { mapFileId = value; OnPropertyChanged(); } } }

        private List<StoreInfo> storeInfos;
        public List<StoreInfo> StoreInfos { get => storeInfos; set { OnPropertyChanging(nameof(StoreInfos)); if (!Equals(StoreInfos, value)) { storeInfos = value; OnPropertyChanged(); } } }

        private List<StoreOpeningTime> storeOpeningTimes;
        public List<StoreOpeningTime> StoreOpeningTimes { get => storeOpeningTimes; set { OnPropertyChanging(nameof(StoreOpeningTimes)); if (!Equals(StoreOpeningTimes, value)) { storeOpeningTimes = value; OnPropertyChanged(); } } }
    }
}
