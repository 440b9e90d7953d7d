/*
 * Extends the partial Slot entity with a time-of-day range, the linked store service id, an
 * availability count, an optional customer cap and a formatted start time. Most setters return
 * early on an equal value, then raise Changing, write the field and raise Changed, so listeners
 * only hear about real changes.
 */
using System;
using JalsaLio.Common.Entities;

namespace JalsaLio.Services.Store.Entities
{
    public partial class Slot : RichEntity
    {
        private TimeSpan fromTime;

        public TimeSpan FromTime
        {
            get => this.fromTime;
            set
            {
                if (fromTime.Equals(value))
                {
                    return;
                }

                // FromTimeFormatted is computed from FromTime, so both names are announced; a
                // binding to the formatted text would otherwise keep showing the old time.
                this.OnPropertyChanging("FromTimeFormatted");
                this.OnPropertyChanging("FromTime");
                this.fromTime = value;
                OnPropertyChanged(Entities.Slot.Props.FromTimeFormatted);
                this.OnPropertyChanged(Entities.Slot.Props.FromTime);
            }
        }

        private TimeSpan toTime;

        public TimeSpan ToTime
        {
            get => this.toTime;
            set
            {
                if (this.toTime.Equals(value))
                {
                    return;
                }

                this.OnPropertyChanging("ToTime");
                this.toTime = value;
                OnPropertyChanged(Entities.Slot.Props.ToTime);
            }
        }

        private Guid storeServiceId;
        public Guid StoreServiceId
        {
            get => this.storeServiceId;
            set
            {
                if (this.storeServiceId == value)
                {
                    return;
                }

                this.OnPropertyChanging("StoreServiceId");
                this.storeServiceId = value;
                OnPropertyChanged(Entities.Slot.Props.StoreServiceId);
            }
        }

        private int availabiltiy;
        public int Availability
        {
            get => this.availabiltiy;
            set
            {
                if (this.availabiltiy == value)
                {
                    return;
                }

                this.OnPropertyChanging("Availability");
                this.availabiltiy = value;
                OnPropertyChanged(Entities.Slot.Props.Availability);
            }
        }

        private int? maxCustomer;
        public int? MaxCustomer
        {
            get => this.maxCustomer;
            set
            {
                // Unlike the other setters, Changing fires before the equality check, so it is
                // raised even when the value is unchanged and no Changed follows.
                this.OnPropertyChanging("MaxCustomer");
                // Lifted int? comparison: null equals null, and null differs from any number, so
                // null to 0 counts as a change.
                if (this.maxCustomer == value)
                {
                    return;
                }

                this.maxCustomer = value;
                OnPropertyChanged(Entities.Slot.Props.MaxCustomer);
            }
        }

        /// <summary>
        /// Custom TimeSpan format with an escaped colon: 9 h 5 m gives "09:05". The day part is not
        /// shown, so 1.02:30:00 also gives "02:30".
        /// </summary>
        public string FromTimeFormatted => this.FromTime.ToString("hh\\:mm");
    }
}
