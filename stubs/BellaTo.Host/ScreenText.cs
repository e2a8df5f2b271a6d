// Stand-in for the phone's display and touch screen: the current page as numbered lines of text, and what a tap or typing on each line does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using Xamarin.Forms;

namespace BellaTo.Host
{
    /// <summary>
    /// One drawing of the screen. Every visible element gets a numbered line; Targets[n - 1] says
    /// what `tap n` and `type n TEXT` do to it. List rows are built from the list's ItemTemplate with
    /// the item as BindingContext; each item a ListView shows for the first time is reported to it
    /// (ItemAppearing) after the drawing, as a phone does when the row scrolls into view: so the end
    /// of a list coming into view may load more, which the next drawing shows. A list that can be
    /// pulled to refresh gets a "pull to refresh" line after its rows; a web view shows its address.
    /// </summary>
    sealed class ScreenText
    {
        public sealed class Target
        {
            public Action Tap;
            public Action<string> Type;
        }

        static readonly MethodInfo SendTapped = typeof(TapGestureRecognizer).GetMethod("SendTapped", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
        static readonly ConditionalWeakTable<ListView, HashSet<object>> AppearedItems = new ConditionalWeakTable<ListView, HashSet<object>>();
        static readonly ConditionalWeakTable<View, Dictionary<object, View>> ItemViews = new ConditionalWeakTable<View, Dictionary<object, View>>();

        public readonly List<Target> Targets = new List<Target>();
        public readonly List<Action> Appearing = new List<Action>();
        /// <summary>Targets 1..Blocked lie under a dialog that waits for an answer: a finger cannot reach them.</summary>
        public int Blocked;
        readonly StringBuilder _text = new StringBuilder();

        public override string ToString() => _text.ToString();

        public void Heading(string text) => _text.AppendLine(text);

        void Line(string indent, string text, Action tap = null, Action<string> type = null)
        {
            Targets.Add(new Target { Tap = tap, Type = type });
            _text.Append(indent).Append('[').Append(Targets.Count).Append("] ").AppendLine(text);
        }

        public void Page(Page page)
        {
            switch (page)
            {
                case NavigationPage nav:
                    Page(nav.CurrentPage);
                    break;
                case TabbedPage tabs:
                    Page(tabs.CurrentPage);
                    foreach (var tab in tabs.Children)
                        Line("", "tab: " + tab.Title + (tab == tabs.CurrentPage ? " (selected)" : ""),
                            () => { if (tab == tabs.CurrentPage && tabs is BellaTo.Controls.BottomNavTabPage bottomNav) bottomNav.SendTabReselected(); else tabs.CurrentPage = tab; });
                    break;
                default:
                    Heading("== " + page.Title + " (" + page.GetType().Name + ") ==");
                    if (NavigationPage.GetTitleView(page) is View titleView)
                        Walk(titleView, "", false);
                    foreach (var item in page.ToolbarItems)
                        Line("", "toolbar: " + item.Text, ((IMenuItemController)item).Activate);
                    foreach (var child in ((IElementController)page).LogicalChildren)
                        Walk(child, "", false);
                    break;
            }
        }

        public void Dialog(Dialog dialog)
        {
            if (dialog.Buttons.Count > 0)
                Blocked = Targets.Count;
            Heading("-- " + dialog.Title + " --");
            if (!string.IsNullOrEmpty(dialog.Message))
                Heading(dialog.Message);
            if (dialog.GetText != null)
                Line("", "input: " + dialog.GetText(), type: dialog.SetText);
            for (var i = 0; i < dialog.Buttons.Count; i++)
            {
                var index = i;
                Line("", "button: " + dialog.Buttons[i], () => dialog.Answer(index));
            }
        }

        /// <summary>Draws e and what it holds; named: an enclosing line already shows its texts.</summary>
        void Walk(Element e, string indent, bool named)
        {
            if (e is VisualElement visual && !visual.IsVisible)
                return;
            if (e is View view && !(view is Button) && Tap(view) is Action tap)
            {
                Line(indent, "tap: " + Name(view), tap);
                named = true;
            }
            switch (e)
            {
                case Label label:
                    if (!named && LabelText(label) is string text && text != "")
                        Line(indent, text);
                    foreach (var span in label.FormattedText?.Spans ?? Enumerable.Empty<Span>())
                        if (span.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault() is TapGestureRecognizer g)
                            Line(indent, "link: " + span.Text, () => SendTapped.Invoke(g, new object[] { label }));
                    return;
                case Entry entry:
                    Line(indent, "entry \"" + entry.Placeholder + "\": " + (entry.IsPassword ? new string('*', entry.Text?.Length ?? 0) : entry.Text), type: s => entry.Text = s);
                    return;
                case Editor editor:
                    Line(indent, "editor \"" + editor.Placeholder + "\": " + editor.Text, type: s => editor.Text = s);
                    return;
                case SearchBar search:
                    Line(indent, "search \"" + search.Placeholder + "\": " + search.Text, type: s => search.Text = s);
                    return;
                case Button button:
                    Line(indent, "button: " + (string.IsNullOrEmpty(button.Text) ? FileName(button.ImageSource) : button.Text) + (button.IsEnabled ? "" : " (disabled)"), ((IButtonController)button).SendClicked);
                    return;
                case ImageButton imageButton:
                    Line(indent, "button: " + FileName(imageButton.Source), ((IButtonController)imageButton).SendClicked);
                    return;
                case Switch toggle:
                    Line(indent, "switch: " + (toggle.IsToggled ? "on" : "off"), () => toggle.IsToggled = !toggle.IsToggled);
                    return;
                case CheckBox check:
                    Line(indent, "check box: " + (check.IsChecked ? "[x]" : "[ ]"), () => check.IsChecked = !check.IsChecked);
                    return;
                case Picker picker:
                    // Typed text selects the item equal to it; text that is not among Items gives
                    // index -1, which clears the selection, where a real picker lets the user
                    // choose only from its items.
                    Line(indent, "picker " + picker.Title + ": " + (picker.SelectedIndex >= 0 ? picker.Items[picker.SelectedIndex] : ""), type: s => picker.SelectedIndex = picker.Items.IndexOf(s));
                    return;
                case DatePicker date:
                    Line(indent, "date: " + date.Date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture), type: s => date.Date = DateTime.Parse(s, CultureInfo.InvariantCulture));
                    return;
                case ActivityIndicator busy:
                    if (busy.IsRunning)
                        Line(indent, "(loading)");
                    return;
                case ListView list:
                    Rows(list, indent);
                    return;
                case WebView web:
                    Line(indent, "web: " + (web.Source is UrlWebViewSource url ? url.Url : web.GetType().GetProperty("Uri")?.GetValue(web)));
                    return;
            }
            var children = ((IElementController)e).LogicalChildren;
            if (e is View itemsView && (e is ItemsView || children.Count == 0) && ItemsOf(itemsView) is IEnumerable items)
                Items(itemsView, items, indent);
            else
                foreach (var child in children)
                    Walk(child, indent, named);
        }

        /// <summary>ListView rows: its own cells (TemplatedItems builds them from the ItemTemplate).</summary>
        void Rows(ListView list, string indent)
        {
            if (list.Header is View header)
                Walk(header, indent, false);
            var cells = list.TemplatedItems;
            for (var i = 0; i < cells.Count; i++)
            {
                var index = i;
                var cell = cells[i];
                var view = (cell as ViewCell)?.View;
                var text = cell is TextCell textCell ? textCell.Text + " | " + textCell.Detail : view != null ? Texts(view) : cell.BindingContext?.ToString();
                Line(indent, "item: " + text + (list.SelectedItem != null && Equals(list.SelectedItem, cell.BindingContext) ? " (selected)" : ""), () => list.NotifyRowTapped(index, cell));
                if (view != null)
                    Walk(view, indent + "  ", true);
                // Each item is reported to its ListView only once for the life of that list, keyed
                // by its BindingContext, so equal items count once; on a phone ItemAppearing comes
                // again whenever a row scrolls back into view.
                if (AppearedItems.GetOrCreateValue(list).Add(cell.BindingContext))
                    Appearing.Add(() => list.SendCellAppearing(cell));
            }
            if (list.IsPullToRefreshEnabled && list.IsEnabled)
                Line(indent, "pull to refresh" + (list.IsRefreshing ? " (refreshing)" : ""), list.BeginRefresh);
            if (list.Footer is View footer)
                Walk(footer, indent, false);
        }

        /// <summary>CollectionView/CarouselView items, or any view with an ItemsSource and ItemTemplate and no children of its own.</summary>
        void Items(View owner, IEnumerable items, string indent)
        {
            var template = owner.GetType().GetProperty("ItemTemplate")?.GetValue(owner) as DataTemplate;
            var views = ItemViews.GetOrCreateValue(owner);
            var selectable = owner as SelectableItemsView;
            foreach (var item in items)
            {
                // A view is built once per item and kept for as long as its owner lives, so
                // anything set on that view stays with its item; a real CollectionView recycles
                // row views as they scroll.
                if (template != null && !views.ContainsKey(item))
                {
                    var t = template is DataTemplateSelector selector ? selector.SelectTemplate(item, owner) : template;
                    var created = (View)t.CreateContent();
                    created.BindingContext = item;
                    if (owner is ItemsView itemsView)
                        itemsView.AddLogicalChild(created);
                    else
                        created.Parent = owner;
                    views[item] = created;
                }
                views.TryGetValue(item, out var view);
                Action select = null;
                if (selectable != null && selectable.SelectionMode == SelectionMode.Single)
                    select = () => selectable.SelectedItem = item;
                else if (selectable != null && selectable.SelectionMode == SelectionMode.Multiple)
                    select = () => selectable.SelectedItems.Add(item);
                var selected = selectable != null && (Equals(selectable.SelectedItem, item) || selectable.SelectedItems.Contains(item));
                Line(indent, "item: " + (view != null ? Texts(view) : item?.ToString()) + (selected ? " (selected)" : ""), select);
                if (view != null)
                    Walk(view, indent + "  ", true);
            }
        }

        static IEnumerable ItemsOf(View view)
            => view.GetType().GetProperty("ItemTemplate") != null ? view.GetType().GetProperty("ItemsSource")?.GetValue(view) as IEnumerable : null;

        /// <summary>What tapping the view does: its first TapGestureRecognizer's command and Tapped event.</summary>
        static Action Tap(View view)
        {
            // Only the first TapGestureRecognizer is used, and one tap fires it whatever its
            // NumberOfTapsRequired, where a phone needs that many taps.
            var g = view.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
            return g == null ? null : () => SendTapped.Invoke(g, new object[] { view });
        }

        /// <summary>A tappable view is named by the texts in it, else by its image's file name.</summary>
        static string Name(View view)
        {
            var texts = Texts(view);
            return texts != "" ? texts : string.Join(" ", Images(view));
        }

        static string Texts(Element e)
        {
            var texts = new List<string>();
            Collect(e, texts, null);
            return string.Join(" | ", texts);
        }

        static IEnumerable<string> Images(Element e)
        {
            var files = new List<string>();
            Collect(e, null, files);
            return files;
        }

        static void Collect(Element e, List<string> texts, List<string> images)
        {
            if (e is VisualElement visual && !visual.IsVisible)
                return;
            if (texts != null && e is Label label && LabelText(label) is string text && text != "")
                texts.Add(text);
            if (texts != null && e is Button button && !string.IsNullOrEmpty(button.Text))
                texts.Add(button.Text);
            if (images != null && e is View view && ImageOf(view) is ImageSource source)
                images.Add(FileName(source));
            foreach (var child in ((IElementController)e).LogicalChildren)
                Collect(child, texts, images);
        }

        static string LabelText(Label label)
            => label.FormattedText != null ? string.Concat(label.FormattedText.Spans.Select(s => s.Text)) : label.Text;

        /// <summary>Image.Source, or the Source of an image-like view (a stand-in's cached image).</summary>
        static ImageSource ImageOf(View view)
            => view is Image image ? image.Source : view.GetType().GetProperty("Source")?.GetValue(view) as ImageSource;

        static string FileName(ImageSource source)
        {
            switch (source)
            {
                case FileImageSource file: return Path.GetFileName(file.File);
                case UriImageSource uri: return uri.Uri == null ? "image" : Path.GetFileName(uri.Uri.AbsolutePath);
                case null: return "";
                default: return "image";
            }
        }
    }
}
