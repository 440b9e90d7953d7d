/*
 * Extends the partial Affluence entity with a store's service list and slot list. Each setter
 * announces the change through RichEntity's changing and changed notifications.
 */
using System.Collections.Generic;
using JalsaLio.Common.Entities;

namespace JalsaLio.Services.Store.Entities
{
    public partial class Affluence : RichEntity
    {
        private List<StoreServices.Entities.StoreService> services;

        public List<StoreServices.Entities.StoreService> StoreServices
        {
            get => this.services;
            set
            {
                // Changing is raised before the equality check, so assigning the same list still
                // fires it, while Changed fires only when a different list is stored.
                this.OnPropertyChanging("StoreServices");
                // object.Equals compares list references here, so a new list with identical
                // contents still counts as a change and is notified.
                if (Equals(this.StoreServices, value))
                {
                    return;
                }
                this.services = value;
                OnPropertyChanged(Entities.Affluence.Props.StoreServices);
            }
        }

        private List<Slot> slots;
        public List<Slot> Slots
        {
            get => this.slots;
            set
            {
                this.OnPropertyChanging("Slots");
                if (Equals(this.Slots, value))
                {
                    return;
                }
                this.slots = value;
                OnPropertyChanged(Entities.Affluence.Props.Slots);
            }
        }
    }
}
