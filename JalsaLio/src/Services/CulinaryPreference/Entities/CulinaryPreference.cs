/*
 * Models a culinary preference belonging to a brand, with an optional image file id, a display
 * order, a name, a description and a selection flag. Each setter raises PropertyChanging and
 * PropertyChanged through the base class, and returns without raising PropertyChanged when the new
 * value equals the stored one, so bound views react only to real changes.
 */
using System;

namespace JalsaLio.Services.CulinaryPreference.Entities
{
    public class CulinaryPreference : Common.Entities.RichEntity
    {
        #region Private properties

        private Guid _culinaryPreferenceId;
        private Guid _brandId;
        /// <summary>
        /// Null means no file is set; Equals(null, null) is true, so assigning null over null
        /// raises no PropertyChanged.
        /// </summary>
        private Guid? _fileId;
        private int _order;
        private string _name;
        private string _description;
        private bool _isSelected;

        #endregion
        #region Properties

        public Guid CulinaryPreferenceId
        {
            get => _culinaryPreferenceId;
            set
            {
                // Guid equality compares the whole value, so reassigning the same id raises no
                // events.
                if (_culinaryPreferenceId == value)
                    return;

                OnPropertyChanging(nameof(CulinaryPreferenceId));
                _culinaryPreferenceId = value;
                OnPropertyChanged(nameof(CulinaryPreferenceId));
            }
        }

        public Guid BrandId
        {
            get => _brandId;
            set
            {
                if (_brandId == value)
                    return;

                OnPropertyChanging(nameof(BrandId));
                _brandId = value;
                OnPropertyChanged(nameof(BrandId));
            }
        }

        public Guid? FileId
        {
            get => _fileId;
            set
            {
                OnPropertyChanging(nameof(FileId));
                if (Equals(FileId, value))
                    return;

                _fileId = value;
                OnPropertyChanged(nameof(FileId));
            }
        }

        /// <summary>
        /// Order is compared as a plain int, so reassigning the current position raises no events.
        /// </summary>
        public int Order
        {
            get => _order;
            set
            {
                if (_order == value)
                    return;

                OnPropertyChanging(nameof(Order));
                _order = value;
                OnPropertyChanged(nameof(Order));
            }
        }

        public string Name
        {
            get => _name;
            set
            {
                // Ordinal comparison is case-sensitive: "Vegan" to "vegan" counts as a change and
                // raises both events, while null to null does not.
                if (string.Equals(_name, value, StringComparison.Ordinal))
                    return;

                OnPropertyChanging(nameof(Name));
                _name = value;
                OnPropertyChanged(nameof(Name));
            }
        }

        public string Description
        {
            get => _description;
            set
            {
                // The same ordinal, case-sensitive rule as Name applies to the description text.
                if (string.Equals(_description, value, StringComparison.Ordinal))
                    return;

                OnPropertyChanging(nameof(Description));
                _description = value;
                OnPropertyChanged(nameof(Description));
            }
        }

        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                // Toggling to the value already held is ignored, so a repeated selection raises no
                // events.
                if (_isSelected == value)
                    return;

                OnPropertyChanging(nameof(IsSelected));
                _isSelected = value;
                OnPropertyChanged(nameof(IsSelected));
            }
        }

        #endregion
    }
}
