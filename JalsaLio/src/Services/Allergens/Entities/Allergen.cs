/*
 * Allergen entity with change notification. Most setters return early on an equal value; otherwise
 * they raise OnPropertyChanging with the property name, store the value and raise
 * OnPropertyChanged. IsSelected sits beside the data fields and notifies the same way.
 */
using System;

namespace JalsaLio.Services.Allergens.Entities
{
    public class Allergen : Common.Entities.RichEntity
    {
        private Guid _allergenId;
        private Guid _brandId;
        private Guid? _fileId;
        private int _order;
        private string _name;
        private string _description;
        private bool _isSelected;

        public Guid AllergenId
        {
            get => _allergenId;
            set
            {
                // Guid comparison is by value, so assigning the same id raises neither
                // notification.
                if (_allergenId == value) return;
                OnPropertyChanging(nameof(AllergenId));
                _allergenId = value;
                OnPropertyChanged();
            }
        }

        public Guid BrandId
        {
            get => _brandId;
            set
            {
                if (_brandId == value) return;
                OnPropertyChanging(nameof(BrandId));
                _brandId = value;
                OnPropertyChanged();
            }
        }

        public Guid? FileId
        {
            get => _fileId;
            set
            {
                OnPropertyChanging(nameof(FileId));
                if (Equals(FileId, value)) return;
                _fileId = value;
                OnPropertyChanged();
            }
        }

        public int Order
        {
            get => _order;
            set
            {
                if (_order == value) return;
                OnPropertyChanging(nameof(Order));
                _order = value;
                OnPropertyChanged();
            }
        }

        public string Name
        {
            get => _name;
            set
            {
                // Ordinal comparison: null and an empty string count as different, as do strings
                // that differ only in case.
                if (string.Equals(_name, value, StringComparison.Ordinal)) return;
                OnPropertyChanging(nameof(Name));
                _name = value;
                OnPropertyChanged();
            }
        }

        public string Description
        {
            get => _description;
            set
            {
                if (string.Equals(_description, value, StringComparison.Ordinal)) return;
                OnPropertyChanging(nameof(Description));
                _description = value;
                OnPropertyChanged();
            }
        }

        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                // Setting the same selection state again does nothing, so only real toggles
                // notify.
                if (_isSelected == value) return;
                OnPropertyChanging(nameof(IsSelected));
                _isSelected = value;
                OnPropertyChanged();
            }
        }
    }
}
