/*
 * Notifying link between a customer and a culinary preference, holding both ids and the optionally
 * loaded preference object, with the same skip-if-equal, changing, write, changed setters.
 */
using JalsaLio.Common.Entities;
using JalsaLio.Services.CulinaryPreference.Entities;
using System;

namespace JalsaLio.Services.Customer.Entities
{
    public class CustomerCulinaryPreference : RichEntity
    {
        private Guid _customerId;
        private Guid _culinaryPreferenceId;
        /// <summary>
        /// Fully qualified because inside this namespace the bare name CulinaryPreference resolves
        /// to the namespace JalsaLio.Services.CulinaryPreference rather than the imported type.
        /// </summary>
        private CulinaryPreference.Entities.CulinaryPreference _culinaryPreference;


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

        public Guid CulinaryPreferenceId
        {
            get => _culinaryPreferenceId;
            set
            {
                if (_culinaryPreferenceId == value)
                    return;

                OnPropertyChanging();
                _culinaryPreferenceId = value;
                OnPropertyChanged(nameof(CulinaryPreferenceId));
            }
        }

        public CulinaryPreference.Entities.CulinaryPreference CulinaryPreference
        {
            get => _culinaryPreference;
            set
            {
                // Static object.Equals handles null on either side, otherwise using the preference
                // type's own Equals.
                if (Equals(_culinaryPreference, value))
                    return;

                OnPropertyChanging();
                _culinaryPreference = value;
                OnPropertyChanged(nameof(CulinaryPreference));
            }
        }
    }
}
