/*
 * Stores a reservation's identifiers, customer contact details, date, seating, status, note and
 * linked store and customer objects as change-tracked properties on RichEntity. Most setters
 * follow the same order: return if the value is equal, call OnPropertyChanging, write the backing
 * field, then call FieldChanged with the matching name from the nested Fields class. The nullable
 * RoomId, CustomerId and SeatsNumber setters call OnPropertyChanging before they compare.
 * HaveNotes has no field of its own; it is computed from Note, and Note's setter announces it.
 */
using System;
using JalsaLio.Common.Entities;
using JalsaLio.Extensions;
using JalsaLio.Services.Customer.Entities;
using JalsaLio.Services.Store.Entities;
using Newtonsoft.Json;
using Formatting = Newtonsoft.Json.Formatting;

namespace JalsaLio.Services.Reservation.Entities
{
    /// <summary>
    /// Change-tracked reservation; each setter returns early on an equal value so no change
    /// notification fires for it.
    /// </summary>
    public class Reservation : RichEntity
    {
        private Guid _reservationId;
        private Guid _storeId;
        private Guid _storeServiceId;
        private Guid? _roomId;
        private Guid? _customerId;
        private string _customerName;
        private string _customerCity;
        private string _customerPhone;
        private string _customerEmail;
        private DateTime _reservationDate;
        private int? _seatsNumber;
        private string _tableNumber;
        private StatusEnum _status;
        private string _note;
        /// <summary>
        /// The qualified form Store.Entities.Store names the entity type; a bare Store here would
        /// resolve to the JalsaLio.Services.Store namespace.
        /// </summary>
        private Store.Entities.Store _store;
        private Customer.Entities.Customer _customer;

        public Guid ReservationId
        {
            get => _reservationId;
            set
            {
                if(_reservationId == value) return;
                OnPropertyChanging();
                _reservationId = value;
                FieldChanged(Fields.ReservationId);
            }
        }

        public Guid StoreId
        {
            get => _storeId;
            set
            {
                if(_storeId == value) return;
                OnPropertyChanging();
                _storeId = value;
                FieldChanged(Fields.StoreId);
            }
        }

        public Guid StoreServiceId
        {
            get => _storeServiceId;
            set
            {
                if(_storeServiceId == value) return;
                OnPropertyChanging();
                _storeServiceId = value;
                FieldChanged(Fields.StoreServiceId);
            }
        }

        /// <summary>
        /// Unlike most setters here, change notification is raised before the equality check, so
        /// setting the same value still calls OnPropertyChanging without recording a field change.
        /// </summary>
        public Guid? RoomId
        {
            get => _roomId;
            set
            {
                OnPropertyChanging(nameof(RoomId));
                // Reads through the getter and uses lifted Guid? equality: assigning null over
                // null returns here after the changing notification, while null to a Guid, or one
                // Guid to another, goes on to record the change.
                if(RoomId == value) return;
                _roomId = value;
                FieldChanged(Fields.RoomId);
            }
        }

        public Guid? CustomerId
        {
            get => _customerId;
            set
            {
                // Same order as RoomId: OnPropertyChanging fires even when the id is unchanged,
                // for example when null is assigned over null.
                OnPropertyChanging(nameof(CustomerId));
                if (CustomerId == value) return;
                _customerId = value;
                FieldChanged(Fields.CustomerId);
            }
        }

        public string CustomerName
        {
            get => _customerName;
            set
            {
                // The ordinal comparison is case-sensitive, so changing "Ana" to "ana" counts as a
                // change and is recorded.
                if(string.Equals(_customerName, value, StringComparison.Ordinal)) return;
                OnPropertyChanging();
                _customerName = value;
                FieldChanged(Fields.CustomerName);
            }
        }

        public string CustomerCity
        {
            get => _customerCity;
            set
            {
                if(string.Equals(_customerCity, value, StringComparison.Ordinal)) return;
                OnPropertyChanging();
                _customerCity = value;
                FieldChanged(Fields.CustomerCity);
            }
        }

        public string CustomerPhone
        {
            get => _customerPhone;
            set
            {
                if(string.Equals(_customerPhone, value, StringComparison.Ordinal)) return;
                OnPropertyChanging();
                _customerPhone = value;
                FieldChanged(Fields.CustomerPhone);
            }
        }

        public string CustomerEmail
        {
            get => _customerEmail;
            set
            {
                // Uses the default string.Equals, which is also an ordinal comparison.
                if(string.Equals(_customerEmail, value)) return;
                OnPropertyChanging();
                _customerEmail = value;
                FieldChanged(Fields.CustomerEmail);
            }
        }

        public DateTime ReservationDate
        {
            get => _reservationDate;
            set
            {
                // DateTime.Equals compares ticks only and ignores Kind, so a value with the same
                // ticks but a different Kind is treated as unchanged and raises no notifications.
                if(DateTime.Equals(_reservationDate, value)) return;
                OnPropertyChanging();
                _reservationDate = value;
                FieldChanged(Fields.ReservationDate);
            }
        }

        public int? SeatsNumber
        {
            get => _seatsNumber;
            set
            {
                // Lifted int? comparison: assigning 4 over 4 notifies changing and then returns,
                // while null to 4 records a change.
                OnPropertyChanging(nameof(SeatsNumber));
                if(SeatsNumber == value) return;
                _seatsNumber = value;
                FieldChanged(Fields.SeatsNumber);
            }
        }

        public string TableNumber
        {
            get => _tableNumber;
            set
            {
                if(string.Equals(_tableNumber, value, StringComparison.Ordinal)) return;
                OnPropertyChanging();
                _tableNumber = value;
                FieldChanged(Fields.TableNumber);
            }
        }

        public StatusEnum Status
        {
            get => _status;
            set
            {
                // A new Reservation starts with Acquired, the enum's zero value, so assigning
                // Acquired to it returns here and records nothing.
                if(_status == value) return;
                OnPropertyChanging();
                _status = value;
                FieldChanged(Fields.Status);
            }
        }

        /// <summary>
        /// Also announces HaveNotes because it is derived from Note and has no setter of its own.
        /// </summary>
        public string Note
        {
            get => _note;
            set
            {
                if(string.Equals(_note, value, StringComparison.Ordinal)) return;
                // Both changing notifications come before the write, so their handlers still see
                // the old Note and the old HaveNotes. For example, going from null to "x" turns
                // HaveNotes from false to true.
                OnPropertyChanging(nameof(HaveNotes));
                OnPropertyChanging();
                _note = value;
                // HaveNotes is reported before Note, after the new value has been stored.
                FieldChanged(Fields.HaveNotes);
                FieldChanged(Fields.Note);
            }
        }

        public Store.Entities.Store Store
        {
            get => _store;
            set
            {
                // The static object.Equals handles null on either side: two nulls count as equal,
                // and otherwise it calls the Store type's Equals, which is reference identity
                // unless that type overrides it.
                if(Equals(_store, value)) return;
                OnPropertyChanging();
                _store = value;
                FieldChanged(Fields.Store);
            }
        }

        public Customer.Entities.Customer Customer
        {
            get => _customer;
            set
            {
                // Same null-safe comparison as Store, here using the Customer type's Equals.
                if(Equals(_customer, value)) return;
                OnPropertyChanging();
                _customer = value;
                FieldChanged(Fields.Customer);
            }
        }

        /// <summary>
        /// Only null or empty counts as no notes; a note of " " (whitespace only) makes this true.
        /// </summary>
        public bool HaveNotes => !string.IsNullOrEmpty(Note);

        /// <summary>
        /// The member order defines the underlying integer values, so reordering changes what
        /// stored or exchanged numbers mean.
        /// </summary>
        public enum StatusEnum
        {
            /// <summary>
            /// Acquired is 0 and is the default value of the enum, so it is the status of any
            /// Reservation whose Status was never set.
            /// </summary>
            Acquired,
            Confirmed,
            Cancelled,
            Arrived,
            NotArrived,
            /// <summary>
            /// CancelledByCustomer is 5; new statuses belong after it so existing numbers keep
            /// their meaning.
            /// </summary>
            CancelledByCustomer,
        }

        /// <summary>
        /// Names of the properties Reservation raises PropertyChanged for.
        /// </summary>
        public static class Fields
        {
            /// <summary>
            /// Each constant is the nameof its property, so renaming a property also renames the
            /// string that the setters pass to FieldChanged.
            /// </summary>
            public const string Customer = nameof(Reservation.Customer);
            public const string CustomerCity = nameof(Reservation.CustomerCity);
            public const string CustomerEmail = nameof(Reservation.CustomerEmail);
            public const string CustomerId = nameof(Reservation.CustomerId);
            public const string CustomerName = nameof(Reservation.CustomerName);
            public const string CustomerPhone = nameof(Reservation.CustomerPhone);
            /// <summary>
            /// Listed even though HaveNotes has no setter, because Note's setter raises
            /// FieldChanged with this name.
            /// </summary>
            public const string HaveNotes = nameof(Reservation.HaveNotes);
            public const string Note = nameof(Reservation.Note);
            public const string ReservationDate = nameof(Reservation.ReservationDate);
            public const string ReservationId = nameof(Reservation.ReservationId);
            public const string RoomId = nameof(Reservation.RoomId);
            public const string SeatsNumber = nameof(Reservation.SeatsNumber);
            public const string Status = nameof(Reservation.Status);
            public const string Store = nameof(Reservation.Store);
            public const string StoreId = nameof(Reservation.StoreId);
            public const string StoreServiceId = nameof(Reservation.StoreServiceId);
            public const string TableNumber = nameof(Reservation.TableNumber);
        }
    }
}
