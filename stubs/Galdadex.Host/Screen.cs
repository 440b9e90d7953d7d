// Stands in for the phone's display: the visible page written as text, one numbered line per view that
// shows something (labels, entries, buttons, images, switches, list rows, tappable areas), then whatever is
// open over the page (popups from Hooks.Overlays, alerts, action sheets, prompts).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Galdadex.Host
{
    /// <summary>A numbered line of the screen.</summary>
    public sealed class ScreenItem
    {
        public int Number { get; internal set; }
        public Element Element { get; internal set; }
        public string Text { get; internal set; }
        public override string ToString() => $"{Number} {Text}";
    }

    sealed class ScreenWriter
    {
        readonly StringBuilder _text = new StringBuilder();
        readonly HashSet<Element> _seen = new HashSet<Element>();
        public readonly List<ScreenItem> Items = new List<ScreenItem>();
        public readonly List<Element> Visited = new List<Element>();
        public readonly Dictionary<Cell, (ListView List, int Index)> Rows = new Dictionary<Cell, (ListView, int)>();
        /// <summary>Where the topmost popup's items start: a finger reaches only those while a popup is open.</summary>
        public int Reachable { get; set; }

        public void Line(string text, int depth = 0) => _text.Append(' ', depth * 2).AppendLine(text);
        public override string ToString() => _text.ToString();

        public void Page(IReadOnlyList<Page> chain)
        {
            var page = chain.Last();
            Line($"== {(string.IsNullOrEmpty(page.Title) ? page.GetType().Name : page.Title)} =={(page.IsBusy ? " (busy)" : "")}");
            foreach (var tabs in chain.OfType<TabbedPage>())
                Line("tabs: " + string.Join(" | ", tabs.Children.Select(c => c == tabs.CurrentPage ? $"[{c.Title}]" : c.Title)));
            foreach (var tool in chain.SelectMany(p => p.ToolbarItems)) Add(tool, "toolbar: " + tool.Text, 0);
            foreach (var child in Children(page)) Walk(child, 0);
        }

        public void Walk(Element element, int depth, string shown = null)
        {
            if (!_seen.Add(element) || element is VisualElement { IsVisible: false }) return;
            Visited.Add(element);
            var line = Hooks.Describe.Select(h => h(element)).FirstOrDefault(l => l != null) ?? Describe(element);
            // a label or image inside a control that already shows its text or image (a button's caption, "[icon.png]") is no line of its own
            if (!string.IsNullOrEmpty(line) && !(shown != null && (element is Label && line.EndsWith(": " + shown) || element is Image && shown.Contains($"[{line.Substring(line.IndexOf(':') + 1).Trim()}]")))) { Add(element, line, depth++); shown = line.Substring(line.IndexOf(':') + 1).Trim(); }
            if (element is ListView list) Rows_(list, depth);
            foreach (var child in Children(element)) Walk(child, depth, shown);
        }

        void Add(Element element, string text, int depth)
        {
            var item = new ScreenItem { Number = Items.Count + 1, Element = element, Text = text };
            Items.Add(item);
            Line($"{item.Number,2} {text}", depth);
        }

        static IEnumerable<Element> Children(Element element) =>
            element.LogicalChildren.Concat(Hooks.Children.SelectMany(h => h(element) ?? Enumerable.Empty<Element>()));

        void Rows_(ListView list, int depth)
        {
            var cells = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
            for (var i = 0; i < cells.Count; i++)
            {
                var cell = cells[i];
                Rows[cell] = (list, i);
                if (!_seen.Add(cell)) continue;
                Visited.Add(cell);
                switch (cell)
                {
                    case TextCell t: Add(cell, "row: " + t.Text + (string.IsNullOrEmpty(t.Detail) ? "" : " - " + t.Detail), depth); break;
                    case ViewCell v: Add(cell, "row:", depth); if (v.View != null) Walk(v.View, depth + 1); break;
                    case SwitchCell s: Add(cell, $"row: {s.Text} {(s.On ? "on" : "off")}", depth); break;
                    default: Add(cell, "row: " + cell.GetType().Name, depth); break;
                }
            }
        }

        static string Describe(Element element)
        {
            string Off(VisualElement v) => v.IsEnabled ? "" : " (disabled)";
            switch (element)
            {
                case Label l: var text = l.FormattedText?.ToString() ?? l.Text; return string.IsNullOrEmpty(text) ? null : "label: " + text;
                case Entry e: return "entry: " + Shown(e.Text, e.Placeholder, e.IsPassword) + Off(e);
                case Editor e: return "editor: " + Shown(e.Text, e.Placeholder, false) + Off(e);
                case SearchBar s: return "search: " + Shown(s.Text, s.Placeholder, false) + Off(s);
                case Button b: return "button: " + b.Text + Off(b);
                case ImageButton b: return "image button: " + Source(b.Source) + Off(b);
                case Switch s: return "switch: " + (s.IsToggled ? "on" : "off") + Off(s);
                case CheckBox c: return "checkbox: " + (c.IsChecked ? "[x]" : "[ ]") + Off(c);
                // The date is always written as yyyy-MM-dd, whereas the phone's DatePicker formats
                // it by its Format property.
                case DatePicker d: return "date: " + d.Date.ToString("yyyy-MM-dd") + Off(d);
                // Every item is listed on one line, whereas the phone shows only the selected item
                // or the title until the picker is opened.
                case Picker p: return $"picker: {(p.SelectedIndex >= 0 ? p.Items[p.SelectedIndex] : $"({p.Title})")} [{string.Join(" | ", p.Items)}]" + Off(p);
                case ActivityIndicator a: return a.IsRunning ? "busy..." : null;
                case Image i when i.Source != null: return "image: " + Source(i.Source);
                case View v when v.GestureRecognizers.OfType<TapGestureRecognizer>().Any(): return "tap:";
            }
            // a control no renderer here knows: show its Text if it has one
            if (!(element is View view && element.GetType().GetProperty("Text")?.GetValue(element) is string s2 && s2.Length > 0)) return null;
            return view is IButtonController ? "button: " + s2 + Off(view) : $"{element.GetType().Name}: {s2}";
        }

        static string Shown(string text, string placeholder, bool password) =>
            !string.IsNullOrEmpty(text) ? (password ? new string('*', text.Length) : text) : $"({placeholder})";

        internal static string Source(ImageSource source) => source switch
        {
            FileImageSource f => f.File, UriImageSource u => u.Uri?.ToString(), FFImageLoading.Forms.UriImageSource u => u.Uri?.ToString(),
            null => "(none)", _ => source.GetType().Name,
        };
    }
}
