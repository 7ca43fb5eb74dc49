// Stand-in device: shows what the current page holds as text, numbering what a person can act on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Xamarin.Forms;

namespace StandIn.Device
{
    /// <summary>Something on the screen that a command can act on.</summary>
    public class Target
    {
        public string Kind { get; set; }
        public string Text { get; set; }
        public Element Element { get; set; }
        public Action<string> Act { get; set; }
    }

    public class Screen
    {
        readonly StringBuilder _text = new StringBuilder();

        public List<Target> Targets { get; } = new List<Target>();

        public string Text => _text.ToString();

        /// <summary>The pages shown, from the root to the one in front.</summary>
        public static List<Page> VisibleChain(Application app)
        {
            var chain = new List<Page>();
            var page = app?.MainPage;
            if (page == null)
                return chain;
            var modal = page.Navigation.ModalStack;
            if (modal.Count > 0)
                page = modal[modal.Count - 1];
            while (page != null)
            {
                chain.Add(page);
                switch (page)
                {
                    case MasterDetailPage md:
                        page = md.IsPresented ? md.Master : md.Detail;
                        break;
                    case FlyoutPage fp:
                        page = fp.IsPresented ? fp.Flyout : fp.Detail;
                        break;
                    case NavigationPage nav:
                        page = nav.CurrentPage;
                        break;
                    case TabbedPage tabs:
                        page = tabs.CurrentPage;
                        break;
                    case CarouselPage carousel:
                        page = carousel.CurrentPage;
                        break;
                    default:
                        page = null;
                        break;
                }
            }
            return chain;
        }

        public void Render(Application app, IEnumerable<string> notifications, Action<int> tapNotification)
        {
            var chain = VisibleChain(app);
            var front = chain.LastOrDefault();
            if (front == null)
            {
                Line("(no page)");
                return;
            }
            var nav = chain.OfType<NavigationPage>().LastOrDefault();
            Line("== " + front.GetType().Name + (string.IsNullOrEmpty(front.Title) ? "" : " \"" + front.Title + "\"") + " ==");
            if (nav != null && nav.Navigation.NavigationStack.Count > 1)
                Line("(back available)");
            if (chain.Any(p => p is MasterDetailPage || p is FlyoutPage))
                Line("(menu available)");
            foreach (var item in chain.SelectMany(p => p.ToolbarItems).Where(t => t.IsEnabled))
                Add("toolbar", item.Text, item, _ => ((IMenuItemController)item).Activate());
            foreach (var view in chain.OfType<NavigationPage>().SelectMany(NativeViews.ToolbarViews))
                if (view is Android.Widget.Button button)
                    Add("toolbar", button.Text, null, _ => button.PerformClick());
                else if (view.Text != front.Title)
                    Line("toolbar: " + view.Text);
            if (front.Parent is TabbedPage tabbed)
                foreach (var tab in tabbed.Children.Where(t => t != front))
                    Add("tab", tab.Title, tab, _ => tabbed.CurrentPage = tab);
            if (front is ContentPage content && content.Content != null)
                Walk(content.Content, 0);
            var index = 0;
            foreach (var note in notifications)
            {
                var n = index++;
                Add("notification", note, null, _ => tapNotification(n));
            }
        }

        void Line(string text) => _text.AppendLine(text);

        void Add(string kind, string text, Element element, Action<string> act)
        {
            Targets.Add(new Target { Kind = kind, Text = text, Element = element, Act = act });
            Line("[" + Targets.Count + "] " + kind + (string.IsNullOrEmpty(text) ? "" : " " + text));
        }

        static readonly BindablePropertyKey IsFocusedKey = (BindablePropertyKey)typeof(VisualElement).GetField("IsFocusedPropertyKey", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);

        /// <summary>As a person does: the control takes the focus, is changed, and loses the focus.</summary>
        static void Edit(VisualElement element, Action change)
        {
            ((IVisualElementController)element).SetValueFromRenderer(IsFocusedKey, true);
            change();
            ((IVisualElementController)element).SetValueFromRenderer(IsFocusedKey, false);
        }

        static string LabelText(Label label) => label.FormattedText != null ? label.FormattedText.ToString() : label.Text;

        /// <summary>A finger on a button: Android raises Pressed, Released, then Clicked.</summary>
        static void Press(IButtonController button)
        {
            button.SendPressed();
            button.SendReleased();
            button.SendClicked();
        }

        static bool Tappable(View view, out TapGestureRecognizer tap)
        {
            tap = view.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
            return tap != null;
        }

        /// <summary>The words a person reads on a view: its own text or that of its labels.</summary>
        static string Words(Element element)
        {
            switch (element)
            {
                case Label label: return LabelText(label);
                case Button button: return button.Text;
                case Image image: return image.Source?.ToString();
            }
            if (element is VisualElement visual && !visual.IsVisible)
                return null;
            var parts = ((IElementController)element).LogicalChildren.Select(Words).Where(s => !string.IsNullOrWhiteSpace(s));
            return string.Join(" ", parts);
        }

        void Walk(Element element, int depth)
        {
            if (element is VisualElement visual && !visual.IsVisible)
                return;
            // A tappable view other than a label or an image becomes one target and its children
            // are not walked, so a button inside a tappable frame cannot be pressed here, while on
            // Android it still takes its own clicks.
            if (element is View view && Tappable(view, out var tap) && !(view is Label) && !(view is Image))
            {
                Add("tap", Words(view), view, _ => tap.SendTapped(view));
                return;
            }
            switch (element)
            {
                case Label label:
                    var text = LabelText(label);
                    if (Tappable(label, out var labelTap))
                        Add("link", text, label, _ => labelTap.SendTapped(label));
                    else if (!string.IsNullOrWhiteSpace(text))
                        Line(text);
                    if (label.FormattedText != null)
                        foreach (var span in label.FormattedText.Spans)
                        {
                            var spanTap = span.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
                            if (spanTap != null)
                                Add("link", span.Text, label, _ => spanTap.SendTapped(label));
                        }
                    return;
                case Button button:
                    if (button.IsEnabled)
                        Add("button", button.Text, button, _ => Press(button));
                    else
                        Line("(disabled) " + button.Text);
                    return;
                case ImageButton imageButton:
                    Add("button", imageButton.Source?.ToString(), imageButton, _ => Press(imageButton));
                    return;
                case Image image:
                    if (Tappable(image, out var imageTap))
                        Add("tap", "image " + image.Source, image, _ => imageTap.SendTapped(image));
                    return;
                case Entry entry:
                    Add("entry", "\"" + entry.Placeholder + "\": " + (entry.IsPassword ? new string('*', entry.Text?.Length ?? 0) : entry.Text), entry, value => Edit(entry, () => entry.Text = value));
                    return;
                case SearchBar searchBar:
                    Add("search", "\"" + searchBar.Placeholder + "\": " + searchBar.Text, searchBar, value => Edit(searchBar, () => searchBar.Text = value));
                    return;
                case Editor editor:
                    Add("editor", "\"" + editor.Placeholder + "\": " + editor.Text, editor, value => Edit(editor, () => editor.Text = value));
                    return;
                case Switch toggle:
                    if (toggle.IsEnabled)
                        Add("switch", toggle.IsToggled ? "on" : "off", toggle, _ => toggle.IsToggled = !toggle.IsToggled);
                    else
                        Line("(disabled) switch " + (toggle.IsToggled ? "on" : "off"));
                    return;
                case CheckBox check:
                    if (check.IsEnabled)
                        Add("check", check.IsChecked ? "on" : "off", check, _ => check.IsChecked = !check.IsChecked);
                    else
                        Line("(disabled) check " + (check.IsChecked ? "on" : "off"));
                    return;
                case Picker picker:
                    var choices = picker.Items.ToList();
                    // The value given is an item's index, not its text: "2" picks c from [a | b |
                    // c], and a value that is not a number makes int.Parse throw, which Program
                    // prints after "! ".
                    Add("picker", picker.Title + ": " + (picker.SelectedIndex >= 0 && picker.SelectedIndex < choices.Count ? choices[picker.SelectedIndex] : "") + " [" + string.Join(" | ", choices) + "]", picker, value => Edit(picker, () => picker.SelectedIndex = int.Parse(value)));
                    return;
                case DatePicker date:
                    // DateTime.Parse reads the value in the current culture; the yyyy-MM-dd form
                    // shown here is one it accepts.
                    Add("date", date.Date.ToString("yyyy-MM-dd"), date, value => Edit(date, () => date.Date = DateTime.Parse(value)));
                    return;
                case ActivityIndicator busy:
                    if (busy.IsRunning)
                        Line("(busy)");
                    return;
                case WebView web:
                    Line("web: " + (web.Source as UrlWebViewSource)?.Url);
                    return;
                case ListView list:
                    WalkList(list, depth);
                    return;
                case ItemsView items:
                    WalkItems(items, depth);
                    return;
            }
            var source = element.GetType().GetProperty("Source");
            if (element.GetType().Name.Contains("WebView") && source != null)
            {
                Line("web: " + source.GetValue(element));
                return;
            }
            foreach (var child in ((IElementController)element).LogicalChildren.ToList())
                Walk(child, depth + 1);
        }

        void WalkList(ListView list, int depth)
        {
            var cells = list.TemplatedItems;
            var groups = list.IsGroupingEnabled ? Enumerable.Range(0, cells.Count).Select(i => ((ITemplatedItemsList<Cell>)cells).GetGroup(i)).ToList() : null;
            if (groups == null)
            {
                for (var i = 0; i < cells.Count; i++)
                    AddRow(list, cells[i], -1, i, depth);
                return;
            }
            for (var g = 0; g < groups.Count; g++)
            {
                var header = groups[g].HeaderContent;
                if (header is TextCell textHeader)
                    Line("-- " + textHeader.Text);
                else if (header is ViewCell viewHeader && viewHeader.View != null)
                    Line("-- " + Words(viewHeader.View));
                for (var i = 0; i < groups[g].Count; i++)
                    AddRow(list, groups[g][i], g, i, depth);
            }
        }

        void AddRow(ListView list, Cell cell, int group, int index, int depth)
        {
            string text = cell is TextCell textCell ? textCell.Text + " " + textCell.Detail : cell is ViewCell viewCell && viewCell.View != null ? Words(viewCell.View) : cell.BindingContext?.ToString();
            Add("row", text, cell, _ =>
            {
                // A tap recognizer on the row's own view takes the tap, as on Android.
                if (cell is ViewCell tapped && tapped.View != null && Tappable(tapped.View, out var viewTap))
                    viewTap.SendTapped(tapped.View);
                else if (group >= 0)
                    list.NotifyRowTapped(group, index, cell);
                else
                    list.NotifyRowTapped(index, cell);
            });
            if (cell is ViewCell inner && inner.View != null)
                foreach (var child in Inside(inner.View))
                    Walk(child, depth + 1);
        }

        /// <summary>The tappable or editable views inside a row, beside the row itself.</summary>
        static IEnumerable<Element> Inside(View view) =>
            ((IElementController)view).LogicalChildren.Where(c => c is Button || c is Switch || c is Entry || (c is View v && v.GestureRecognizers.Count > 0) || c is Layout);

        void WalkItems(ItemsView items, int depth)
        {
            if (items.ItemsSource == null)
                return;
            var template = items.ItemTemplate;
            foreach (var item in items.ItemsSource.Cast<object>().ToList())
            {
                var chosen = template is DataTemplateSelector selector ? selector.SelectTemplate(item, items) : template;
                if (!(chosen?.CreateContent() is View view))
                {
                    Line(item?.ToString());
                    continue;
                }
                // Each render makes a fresh view for every item and lists all items at once, so
                // nothing set on an earlier render's item view carries over to the next.
                view.BindingContext = item;
                view.Parent = items;
                var current = item;
                if (items is SelectableItemsView selectable && selectable.SelectionMode != SelectionMode.None)
                    Add("item", Words(view), view, _ => selectable.SelectedItem = current);
                else
                    Walk(view, depth + 1);
            }
        }
    }
}
