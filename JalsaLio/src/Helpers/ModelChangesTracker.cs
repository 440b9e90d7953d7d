/*
 * Records the values an observed object's properties had before they first changed, so edits can
 * be detected, rolled back or accepted. `Track` subscribes to the object's `PropertyChanging`
 * event, and `OnPropertyChanging` stores the pre-change value once per property name. Only
 * properties that are writable with a public setter are stored. `Reset` writes the stored
 * originals back, skipping properties marked `IgnoreTracker`, and `Apply` drops them to accept the
 * current values. For example, changing Name from "A" to "B" to "A" still counts as changed,
 * because the key stays until `Reset` or `Apply`.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using JalsaLio.Helpers.Attributes;

namespace JalsaLio.Helpers
{
    public class ModelChangesTracker
    {
        private INotifyPropertyChanging _baseEntity;
        private readonly Dictionary<string, object> _changes = new Dictionary<string, object>();

        /// <summary>
        /// Detaches from the previously tracked object and clears its history before attaching to
        /// the new one. Passing null just stops tracking.
        /// </summary>
        public void Track(INotifyPropertyChanging baseEntity)
        {
            if (_baseEntity != null)
            {
                _baseEntity.PropertyChanging -= OnPropertyChanging;
            }

            _changes.Clear();
            _baseEntity = baseEntity;

            if (_baseEntity != null)
            {
                baseEntity.PropertyChanging += OnPropertyChanging;
            }
        }

        public bool IsChanged()
        {
            return _changes.Count > 0;
        }

        public bool IsChanged(string propertyName)
        {
            return _changes.ContainsKey(propertyName);
        }

        public void Reset()
        {
            if (_baseEntity == null)
            {
                return;
            }

            var properties = _baseEntity.GetType().GetProperties();

            foreach (var item in _changes)
            {
                var property = properties.FirstOrDefault(p => p.Name == item.Key);

                // Marked properties keep their current values even though their originals were
                // recorded.
                if (property != null && property.CanWrite && property.GetSetMethod(true).IsPublic && !property.GetCustomAttributes(typeof(IgnoreTrackerAttribute), true).Any())
                {
                    // If the entity raises `PropertyChanging` here, the handler returns early
                    // because the key already exists, so `_changes` is not modified during this
                    // loop.
                    property.SetValue(_baseEntity, item.Value);
                }
            }

            _changes.Clear();
        }

        public void Apply()
        {
            _changes.Clear();
        }

        public void Apply(string propertyName)
        {
            _changes.Remove(propertyName);
        }

        private void OnPropertyChanging(object sender, PropertyChangingEventArgs e)
        {
            if (_baseEntity == null)
            {
                return;
            }

            // Keeps the earliest value, so a later change does not overwrite the original recorded
            // for that property.
            if (_changes.ContainsKey(e.PropertyName))
            {
                return;
            }

            var property = _baseEntity.GetType().GetProperties().FirstOrDefault(p => p.Name == e.PropertyName);

            if (property != null && property.CanWrite && property.GetSetMethod(true).IsPublic)
            {
                _changes[e.PropertyName] = property.GetValue(_baseEntity);
            }
        }
    }
}
