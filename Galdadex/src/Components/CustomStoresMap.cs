/*
 * Keeps the map's store pins in step with a bound collection of stores. Assigning Stores moves the
 * change subscription from the old collection to the new one and rebuilds the pins. Later adds,
 * removes or resets in an observable collection rebuild them again through the same ShowStores
 * path. _storePins records which pins this class added, so a rebuild takes only those out of the
 * shared Pins list. Each pin's tap handler holds its own store and hands it to StoreTapCommand
 * after checking CanExecute.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Input;
using JalsaLio.Services.Store.Entities;
using Xamarin.Forms;
using Xamarin.Forms.Maps;

namespace Galdadex.Components
{
    /// <summary>
    /// A map of many stores: one pin per store with coordinates; tapping a pin runs StoreTapCommand
    /// with that store. Position recentres the map as on CustomMap.
    /// </summary>
    public class CustomStoresMap : CustomMap
    {
        /// <summary>
        /// Typed as a plain IEnumerable, so any list can be bound; only its Store items become
        /// pins.
        /// </summary>
        public static readonly BindableProperty StoresProperty =
            BindableProperty.Create(
                propertyName: nameof(Stores),
                returnType: typeof(IEnumerable),
                declaringType: typeof(CustomStoresMap),
                defaultValue: null,
                propertyChanged: StoresPropertyChanged);

        public static readonly BindableProperty StoreTapCommandProperty =
            BindableProperty.Create(
                propertyName: nameof(StoreTapCommand),
                returnType: typeof(ICommand),
                declaringType: typeof(CustomStoresMap),
                defaultValue: null);

        /// <summary>
        /// The pins this class put on the map, kept apart from Pins so a rebuild removes exactly
        /// these and nothing CustomMap added.
        /// </summary>
        private readonly List<Pin> _storePins = new List<Pin>();

        /// <summary>
        /// The map opens on the given region with no store pins; they appear once Stores is set.
        /// </summary>
        public CustomStoresMap(MapSpan region)
        {
            MoveToRegion(region);
        }

        public IEnumerable Stores
        {
            get => (IEnumerable)GetValue(StoresProperty);
            set => SetValue(StoresProperty, value);
        }

        public ICommand StoreTapCommand
        {
            get => (ICommand)GetValue(StoreTapCommandProperty);
            set => SetValue(StoreTapCommandProperty, value);
        }

        /// <summary>
        /// Unsubscribing the old collection keeps a replaced list from redrawing this map later. A
        /// list without change events is drawn once and redrawn only when Stores itself is set
        /// again.
        /// </summary>
        private static void StoresPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var map = (CustomStoresMap)bindable;
            if (oldValue is INotifyCollectionChanged oldCollection)
            {
                oldCollection.CollectionChanged -= map.OnStoresCollectionChanged;
            }
            if (newValue is INotifyCollectionChanged newCollection)
            {
                newCollection.CollectionChanged += map.OnStoresCollectionChanged;
            }
            // Runs on every assignment, including null, which leaves no store pins.
            map.ShowStores();
        }

        private void OnStoresCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            ShowStores();
        }

        /// <summary>
        /// Rebuilds from scratch on each call, so a single added store still redraws every pin.
        /// </summary>
        private void ShowStores()
        {
            // Only store pins are replaced; the pin CustomMap sets for Position stays.
            foreach (var oldPin in _storePins)
            {
                Pins.Remove(oldPin);
            }
            _storePins.Clear();

            if (Stores == null)
            {
                return;
            }

            // A store without coordinates has no place on the map.
            foreach (var store in Stores.OfType<Store>().Where(s => s.Latitude.HasValue && s.Longitude.HasValue))
            {
                // Latitude and longitude are cast to double for Position; items that are not Store
                // were already dropped by OfType.
                var pin = new Pin
                {
                    Label = store.Name,
                    Type = PinType.Place,
                    Position = new Position((double)store.Latitude.Value, (double)store.Longitude.Value)
                };
                // The lambda captures this iteration's store, so each pin passes its own store.
                // The command is read at tap time, so a command bound after the pins were made is
                // still used.
                pin.MarkerClicked += (sender, e) =>
                {
                    // A null command, or one whose CanExecute is false, makes the tap do nothing.
                    if (StoreTapCommand?.CanExecute(store) == true)
                    {
                        StoreTapCommand.Execute(store);
                    }
                };
                _storePins.Add(pin);
                Pins.Add(pin);
            }
        }
    }
}
