/*
 * Routes vertical swipes to one bindable SwipeCommand from two sources. The first is a
 * Xamarin.Forms swipe recognizer attached to the view; the second is the AndroidSwipeUp and
 * AndroidSwipeDown events, which fire when their On methods are called. The command runs with a
 * null parameter and is not told the direction.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace Galdadex.Components
{
    public class CustomScrollView : ScrollView
    {
        public CustomScrollView()
        {
            var swipe = new SwipeGestureRecognizer
            {
                Direction = SwipeDirection.Up | SwipeDirection.Down
            };

            swipe.Swiped += this.OnSwipeGestureSwiped;

            // Only the up and down events are subscribed, so raising AndroidSwipeLeft or
            // AndroidSwipeRight never reaches SwipeCommand from this class.
            this.AndroidSwipeDown += this.OnAndroidAndroidAndroidSwipe;
            this.AndroidSwipeUp += this.OnAndroidAndroidAndroidSwipe;

            this.GestureRecognizers.Add(swipe);
        }

        public static readonly BindableProperty SwipeCommandProperty = BindableProperty.Create(propertyName: nameof(SwipeCommand), returnType: typeof(ICommand), declaringType: typeof(CustomScrollView), defaultValue: null);

        public ICommand SwipeCommand
        {
            get { return (ICommand)GetValue(SwipeCommandProperty); }
            set
            {
                if (object.Equals(SwipeCommand, value))
                    return;

                SetValue(SwipeCommandProperty, value);
                OnPropertyChanged(nameof(SwipeCommand));
            }
        }

        public event EventHandler AndroidSwipeLeft;
        public event EventHandler AndroidSwipeRight;
        public event EventHandler AndroidSwipeUp;
        public event EventHandler AndroidSwipeDown;

        /// <summary>
        /// Nothing in this class calls these. Each raises its event with null EventArgs and does
        /// nothing when there are no subscribers.
        /// </summary>
        public void OnAndroidSwipeLeft() => AndroidSwipeLeft?.Invoke(this, null);
        public void OnAndroidSwipeRight() => AndroidSwipeRight?.Invoke(this, null);
        public void OnAndroidSwipeUp() => AndroidSwipeUp?.Invoke(this, null);
        public void OnAndroidSwipeDown() => AndroidSwipeDown?.Invoke(this, null);

        /// <summary>
        /// A null SwipeCommand makes this a no-op.
        /// </summary>
        void OnAndroidAndroidAndroidSwipe(object sender, EventArgs e) => SwipeCommand?.Execute(null);

        void OnSwipeGestureSwiped(object sender, SwipedEventArgs e) => SwipeCommand?.Execute(null);
    }
}
