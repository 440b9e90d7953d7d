// What the renderers of the stand-in controls (Syncfusion's popup, list, rotator, picker and calendar,
// ZXing's scanner, the map) and of Xamarin.Forms' CollectionView/CarouselView do on the phone, plugged in
// through Hooks: open popups show over the page and the back key closes the top one; an ItemsView gets one
// view per item from its template; list, rotator, picker and ItemsView items show as "item:" lines (with the text of an item that is a bare label,
// the source of one that is an image) a tap selects; a segmented control shows its segments, the selected one
// marked; a map shows its pins, a tap on one clicks it; a button showing only an image shows its image;
// typing into a rotator shows slide N, into a picker chooses an item, into a calendar picks a day; the
// camera scans.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using Syncfusion.ListView.XForms;
using Syncfusion.SfCalendar.XForms;
using Syncfusion.SfPicker.XForms;
using Syncfusion.SfRotator.XForms;
using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.PopupLayout;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using ZXing.Net.Mobile.Forms;

namespace Galdadex.Host
{
    static class Controls
    {
        static bool _hooked;
        static readonly ConditionalWeakTable<Pin, Label> PinViews = new ConditionalWeakTable<Pin, Label>();
        static readonly ConditionalWeakTable<ItemsView, List<(object Item, View View)>> Made = new ConditionalWeakTable<ItemsView, List<(object, View)>>();

        public static void Hook()
        {
            if (_hooked) return;
            _hooked = true;
            Hooks.Overlays.Add(() => SfPopupLayout.OpenPopups.Select(p => (Element)p.PopupView));
            // a popup that stays open with nothing to tap is a loading popup: the app is busy, not waiting on the user
            Hooks.Busy.Add(e => e is PopupView { Parent: SfPopupLayout { StaysOpen: true } } view && !Tappable(view));
            Hooks.Back.Add(() =>
            {
                var popup = SfPopupLayout.OpenPopups.LastOrDefault();
                if (popup == null) return false;
                popup.TapOutside();
                return true;
            });
            // asked before the children are walked: the item views become the ItemsView's logical children
            Hooks.Describe.Add(e => { if (e is ItemsView items) Materialise(items); return null; });
            Hooks.Describe.Add(e => Item(e) is var (owner, index) && owner != null
                ? owner is SfPicker picker ? $"item: {((Label)e).Text}{(Equals(picker.SelectedItem, picker.ItemsSource.Cast<object>().ElementAt(index)) ? " (selected)" : "")}" : e is Label label ? $"item: {label.Text}" : e is Image image ? "item: image " + ScreenWriter.Source(image.Source) : "item:"
                : null);
            Hooks.Describe.Add(e => e switch
            {
                Map map => "map: " + map.VisibleRegion,
                ZXingScannerView scanner => "scanner: " + (scanner.IsScanning && scanner.IsAnalyzing ? "on (scan <text>)" : "off"),
                // a field made of a layout around an entry: the entry shows the text
                Layout when !(e is IButtonController) && e.GetType().GetProperty("Text") != null && Inputs(e).Any() => "",
                Label l when l.StyleId == "pin" => "pin: " + l.Text,
                Label l when l.Parent?.Parent is SfSegmentedControl s => $"segment: {l.Text}{(((StackLayout)l.Parent).Children.IndexOf(l) == s.SelectedIndex ? " (selected)" : "")}",
                IButtonController when e is View && string.IsNullOrEmpty(e.GetType().GetProperty("Text")?.GetValue(e) as string)
                    && e.GetType().GetProperty("ImageSource")?.GetValue(e) is FileImageSource image => $"button: [{image.File}]" + ((View)e is { IsEnabled: false } ? " (disabled)" : ""),
                _ => null,
            });
            Hooks.Children.Add(e => e is Map map ? map.Pins.Select(pin => (Element)PinViews.GetValue(pin, PinView)) : null);
            Hooks.Tap.Add(e =>
            {
                var (owner, index) = Item(e);
                switch (owner)
                {
                    case SfListView list: list.TapItem(index); return true;
                    case SfRotator rotator: rotator.TapItem(index); return true;
                    case SfPicker picker: picker.TapItem(index); return true;
                    case SelectableItemsView items when !((View)e).GestureRecognizers.Any():
                        var item = Made.GetOrCreateValue(items)[index].Item;
                        if (items.SelectionMode == Xamarin.Forms.SelectionMode.Multiple)
                        {
                            if (!items.SelectedItems.Remove(item)) items.SelectedItems.Add(item);
                        }
                        else if (items.SelectionMode == Xamarin.Forms.SelectionMode.Single) items.SelectedItem = item;
                        return true;
                }
                return false;
            });
            Hooks.Type.Add((e, text) =>
            {
                switch (Owner(e))
                {
                    case SfRotator rotator:
                        rotator.SelectedIndex = Index(text, rotator.ItemViews.Count);
                        return true;
                    case SfPicker picker:
                        var items = picker.ItemViews.Select(v => ((Label)v).Text).ToList();
                        var found = items.FindIndex(t => string.Equals(t, text, StringComparison.OrdinalIgnoreCase));
                        picker.TapItem(found >= 0 ? found : Index(text, items.Count));
                        return true;
                    case SfCalendar calendar:
                        if (!DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out var day)) throw new ArgumentException($"'{text}' is no date (yyyy-MM-dd).");
                        if (!calendar.Select(day)) throw new InvalidOperationException($"The calendar takes no {day:yyyy-MM-dd}.");
                        return true;
                }
                return false;
            });
            Hooks.Scan.Add((e, text) => e is ZXingScannerView scanner && scanner.Scan(text));
        }

        static bool Tappable(Element e) =>
            e.LogicalChildren.Any(c => c is IButtonController or InputView || c is View { GestureRecognizers.Count: > 0 } || Tappable(c));

        static IEnumerable<InputView> Inputs(Element e) =>
            e.LogicalChildren.SelectMany(c => c is InputView input ? new[] { input } : Inputs(c));

        // a pin on the map, as the screen shows it; a tap clicks it
        static Label PinView(Pin pin)
        {
            var view = new Label { Text = pin.Label, StyleId = "pin" };
            view.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => pin.SendMarkerClick()) });
            return view;
        }

        // what the renderer does: a view per item of ItemsSource made from ItemTemplate, kept while the item stays
        static void Materialise(ItemsView items)
        {
            var made = Made.GetOrCreateValue(items);
            var now = new List<(object Item, View View)>();
            foreach (var item in items.ItemsSource?.Cast<object>() ?? Enumerable.Empty<object>())
            {
                var old = made.FindIndex(m => ReferenceEquals(m.Item, item));
                if (old >= 0) { now.Add(made[old]); made.RemoveAt(old); continue; }
                var template = items.ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, items) : items.ItemTemplate;
                var view = template?.CreateContent() as View ?? new Label { Text = item?.ToString() };
                view.BindingContext = item;
                items.AddLogicalChild(view);
                now.Add((item, view));
            }
            foreach (var gone in made) items.RemoveLogicalChild(gone.View);
            made.Clear();
            made.AddRange(now);
        }

        static int Index(string text, int count) =>
            int.TryParse(text, out var n) && n >= 1 && n <= count ? n - 1 : throw new ArgumentException($"Choose 1 to {count}, not '{text}'.");

        // the list, rotator, picker or calendar the element is, or is inside of
        static Element Owner(Element e)
        {
            for (; e != null; e = e.Parent)
                if (e is SfListView or SfRotator or SfPicker or SfCalendar) return e;
            return null;
        }

        // the list, rotator or picker whose item view the element is, and its index
        static (Element Owner, int Index) Item(Element e)
        {
            if (!(e is View view)) return (null, -1);
            for (var p = e.Parent; p != null; p = p.Parent)
            {
                IReadOnlyList<View> views = p switch
                {
                    SfListView l => l.ItemViews, SfRotator r => r.ItemViews, SfPicker k => k.ItemViews,
                    ItemsView v => Made.GetOrCreateValue(v).Select(m => m.View).ToList(), _ => null,
                };
                if (views == null) continue;
                var index = views.ToList().IndexOf(view);
                return index >= 0 ? (p, index) : (null, -1);
            }
            return (null, -1);
        }
    }
}
