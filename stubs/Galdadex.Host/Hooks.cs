// Where stand-in controls plug into the phone: a real phone has a renderer per control; here a stand-in
// control (a list that holds item views, a popup, a scanner) tells the host how to show and operate it.
// Each list is asked in order; the first hook that answers wins, and the host's own handling comes after.
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Galdadex.Host
{
    public static class Hooks
    {
        /// <summary>The screen line for an element ("button: Pay"), "" to show no line but walk its children, null to pass.</summary>
        public static readonly List<Func<Element, string>> Describe = new List<Func<Element, string>>();
        /// <summary>Child elements to show beside the logical children (item views of a list, a popup's content).</summary>
        public static readonly List<Func<Element, IEnumerable<Element>>> Children = new List<Func<Element, IEnumerable<Element>>>();
        /// <summary>Elements open over the page (popups); shown after it, and the app is waiting on them like on a dialog.</summary>
        public static readonly List<Func<IEnumerable<Element>>> Overlays = new List<Func<IEnumerable<Element>>>();
        /// <summary>True for an overlay that only shows the app is busy (a loading popup): shown, but the app is not waiting on the user.</summary>
        public static readonly List<Func<Element, bool>> Busy = new List<Func<Element, bool>>();
        /// <summary>Taps the element; true when it handled the tap.</summary>
        public static readonly List<Func<Element, bool>> Tap = new List<Func<Element, bool>>();
        /// <summary>Types text into the element; true when it handled it.</summary>
        public static readonly List<Func<Element, string, bool>> Type = new List<Func<Element, string, bool>>();
        /// <summary>Hands scanned text to the element if it is a scanner; true when it took it.</summary>
        public static readonly List<Func<Element, string, bool>> Scan = new List<Func<Element, string, bool>>();
        /// <summary>The back key; true when a hook handled it (e.g. closed a popup).</summary>
        public static readonly List<Func<bool>> Back = new List<Func<bool>>();
    }
}
