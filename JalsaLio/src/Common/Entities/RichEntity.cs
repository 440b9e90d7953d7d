/*
 * Adds creation and update audit fields to BaseEntity; each setter returns early on an equal
 * value, otherwise raises PropertyChanging, stores, then raises PropertyChanged. The JSON resolver
 * in Session.cs never serializes these four properties.
 */
using System;

namespace JalsaLio.Common.Entities
{
    public class RichEntity : BaseEntity
    {
        #region Properties

        private System.DateTime _created;

        public System.DateTime Created
        {
            get => _created;
            set {
                // Unlike RowVersion, no PropertyChanging event fires for an unchanged value, so
                // listeners only ever see changing and changed as a pair.
                if (DateTime.Equals(_created, value))
                    return;

                // Raised before the store so handlers can still read the old value.
                OnPropertyChanging(nameof(Created));
                _created = value;
                OnPropertyChanged(nameof(Created));
            }
        }

        private System.Guid _createdUserId;

        public System.Guid CreatedUserId
        {
            get => _createdUserId;
            set {
                if (_createdUserId == value)
                    return;

                OnPropertyChanging(nameof(CreatedUserId));
                _createdUserId = value;
                OnPropertyChanged(nameof(CreatedUserId));
            }
        }

        private System.DateTime _updated;

        public System.DateTime Updated
        {
            get => _updated;
            set {
                if (DateTime.Equals(_updated, value))
                    return;

                OnPropertyChanging(nameof(Updated));
                _updated = value;
                OnPropertyChanged(nameof(Updated));
            }
        }

        private System.Guid _updatedUserId;

        public System.Guid UpdatedUserId
        {
            get => _updatedUserId;
            set {
                if (_updatedUserId == value)
                    return;

                OnPropertyChanging(nameof(UpdatedUserId));
                _updatedUserId = value;
                OnPropertyChanged(nameof(UpdatedUserId));
            }
        }
        #endregion
    }
}
