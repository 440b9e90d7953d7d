/*
 * Notifying link between a customer and an allergen, holding both ids and an optional loaded
 * Allergen object.
 */
using JalsaLio.Common.Entities;
using JalsaLio.Services.Allergens.Entities;
using System;

namespace JalsaLio.Services.Customer.Entities
{
    public class CustomerAllergen : RichEntity
    {
        private Guid _customerId;
        private Guid _allergenId;
        private Allergen _allergen;

        /// <summary>
        /// Setters skip equal values and otherwise raise changing, write, then changed.
        /// </summary>
        public Guid CustomerId
        {
            get => _customerId;
            set
            {
                if (_customerId == value)
                    return;

                OnPropertyChanging();
                _customerId = value;
                OnPropertyChanged(nameof(CustomerId));
            }
        }

        public Guid AllergenId
        {
            get => _allergenId;
            set
            {
                if (_allergenId == value)
                    return;

                OnPropertyChanging();
                _allergenId = value;
                OnPropertyChanged(nameof(AllergenId));
            }
        }

        public Allergen Allergen
        {
            get => _allergen;
            set
            {
                // Static object.Equals treats two nulls as equal and otherwise defers to the
                // Allergen instance's Equals.
                if (Equals(_allergen, value))
                    return;

                OnPropertyChanging();
                _allergen = value;
                OnPropertyChanged(nameof(Allergen));
            }
        }
    }
}
