/*
 * Adds swipe detection to CustomScrollView on Android. Each touch goes to a GestureDetector backed
 * by CustomGestureListener and also to the scroll view, so scrolling keeps working. The listener's
 * swipe events are hooked up when the renderer attaches to an element. Each handler forwards to
 * the matching OnAndroidSwipe method on the Forms element.
 */
using Android.Views;
using Galdadex.Android.Renderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Galdadex.Components;

[assembly: ExportRenderer(typeof(CustomScrollView), typeof(CustomScrollViewRenderer))]
namespace Galdadex.Android.Renderers
{
    public class CustomScrollViewRenderer : ScrollViewRenderer
    {
        readonly CustomGestureListener _listener;
        readonly GestureDetector _detector;

        public CustomScrollViewRenderer(global::Android.Content.Context context) : base(context)
        {
            _listener = new CustomGestureListener();
            _detector = new GestureDetector(context, _listener);
        }

        public override bool DispatchTouchEvent(MotionEvent e)
        {
            // Feeding the detector before the base dispatch lets it see every event, even those a
            // child view consumes. Returning true claims the gesture whatever the base returned.
            if (_detector != null)
            {
                _detector.OnTouchEvent(e);
                base.DispatchTouchEvent(e);
                return true;
            }
            else
            {
                return base.DispatchTouchEvent(e);
            }
        }

        public override bool OnTouchEvent(MotionEvent ev)
        {
            // The base call runs first so scrolling still happens, but the detector's result is
            // what gets returned.
            base.OnTouchEvent(ev);
            if (_detector != null)
                return _detector.OnTouchEvent(ev);
            return false;
        }

        protected override void OnElementChanged(VisualElementChangedEventArgs e)
        {
            base.OnElementChanged(e);

            // NewElement null means the renderer is detaching, so the handlers are removed and no
            // swipe reaches a stale element. OldElement null means a first attach, so they are
            // added once.
            if (e.NewElement == null)
            {
                _listener.OnSwipeLeft -= HandleOnSwipeLeft;
                _listener.OnSwipeRight -= HandleOnSwipeRight;
                _listener.OnSwipeUp -= HandleOnSwipeUp;
                _listener.OnSwipeDown -= HandleOnSwipeDown;
            }
            if (e.OldElement == null)
            {
                _listener.OnSwipeLeft += HandleOnSwipeLeft;
                _listener.OnSwipeRight += HandleOnSwipeRight;
                _listener.OnSwipeUp += HandleOnSwipeUp;
                _listener.OnSwipeDown += HandleOnSwipeDown;
            }
        }

        void HandleOnSwipeLeft(object sender, System.EventArgs e)
        {
            var element = (CustomScrollView)this.Element;
            element.OnAndroidSwipeLeft();
        }

        void HandleOnSwipeRight(object sender, System.EventArgs e)
        {
            var element = (CustomScrollView)this.Element;
            element.OnAndroidSwipeRight();
        }

        void HandleOnSwipeUp(object sender, System.EventArgs e)
        {
            var element = (CustomScrollView)this.Element;
            element.OnAndroidSwipeUp();
        }

        void HandleOnSwipeDown(object sender, System.EventArgs e)
        {
            var element = (CustomScrollView)this.Element;
            element.OnAndroidSwipeDown();
        }
    }
}
