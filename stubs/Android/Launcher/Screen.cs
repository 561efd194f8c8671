// Stand-in for the Android device's screen and touch: renders the top activity as text, one
// visible element a line, and carries out taps, typing and the back key.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using Android.App;
using Android.Content;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;
using Application = Xamarin.Forms.Application;

namespace Launcher
{
    public class Screen
    {
        // A tappable element: its text or image name, the list row it is in, and what a tap does.
        class Target
        {
            public string Text;
            public string Row;
            public Action Tap;
        }

        readonly List<Target> targets = new List<Target>();
        StringBuilder text;

        // Closes whatever runs, then starts the activity marked MainLauncher, as Android does.
        public static Screen Start()
        {
            foreach (var activity in Activity.Stack.ToList())
                activity.Finish();
            var main = AppDomain.CurrentDomain.GetAssemblies()
                .Append(Assembly.Load("CYLEVAN.Droid"))
                .SelectMany(a => a.GetTypes())
                .First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            Android.App.Application.Context.StartActivity(new Intent(Android.App.Application.Context, main));
            return new Screen();
        }

        public string Render()
        {
            targets.Clear();
            text = new StringBuilder();
            var top = Activity.Stack.LastOrDefault();
            if (top == null)
                return "(no activity)";
            if (!(top is FormsAppCompatActivity))
            {
                var layout = top.GetType().Assembly.GetType(top.GetType().Namespace + ".Resource+Layout")?
                    .GetFields().FirstOrDefault(f => (int)f.GetRawConstantValue() == top.ContentViewResource)?.Name;
                return top.GetType().Name + " (layout " + layout + ")";
            }
            var alert = FormsAppCompatActivity.Alert;
            if (alert != null)
            {
                Line("! " + alert.Title + ": " + alert.Message);
                if (alert.Accept != null)
                    Button(alert.Accept, null, () => FormsAppCompatActivity.Answer(true));
                Button(alert.Cancel, null, () => FormsAppCompatActivity.Answer(false));
                return text.ToString().TrimEnd();
            }
            var main = Application.Current.MainPage;
            if (main is TabbedPage tabs)
                Line(string.Join(" | ", tabs.Children.Select(t => t == tabs.CurrentPage ? "*" + t.Title + "*" : t.Title)));
            var page = FormsAppCompatActivity.Shown;
            if (!string.IsNullOrEmpty(page.Title))
                Line("# " + page.Title);
            Walk(page, null);
            return text.ToString().TrimEnd();
        }

        public string Do(string command)
        {
            Render();
            var words = command.Split(' ', 2);
            var argument = words.Length > 1 ? words[1] : "";
            switch (words[0])
            {
                case "tap":
                    Tap(argument);
                    break;
                case "type":
                    // Typing sets the focused entry's whole text in one step and is dropped when
                    // no Entry has focus. A real Android keyboard changes the text key by key, so
                    // there TextChanged fires once per character.
                    if (FormsAppCompatActivity.Focused is Entry entry)
                        entry.Text = argument;
                    break;
                case "back":
                    Back();
                    break;
                default:
                    throw new ArgumentException("unknown command: " + command);
            }
            return Render();
        }

        void Tap(string argument)
        {
            var match = Regex.Match(argument, "^(.*) in (.*)$");
            var name = match.Success ? match.Groups[1].Value : argument;
            var candidates = match.Success ? targets.Where(t => t.Row != null && t.Row.Contains(match.Groups[2].Value)).ToList() : targets;
            var target = candidates.FirstOrDefault(t => t.Text == name) ?? candidates.FirstOrDefault(t => t.Text != null && t.Text.Contains(name));
            if (target != null)
            {
                target.Tap();
                return;
            }
            if (Application.Current.MainPage is TabbedPage tabs && FormsAppCompatActivity.Alert == null)
            {
                var tab = tabs.Children.FirstOrDefault(t => t.Title == name);
                if (tab != null)
                {
                    tabs.CurrentPage = tab;
                    return;
                }
            }
            throw new ArgumentException("nothing to tap: " + argument);
        }

        /// <summary>
        /// Back goes straight to the navigation stack or the activity and never calls the page's
        /// OnBackButtonPressed. Xamarin.Forms on Android lets a page use that method to handle or
        /// stop the back key.
        /// </summary>
        void Back()
        {
            var top = Activity.Stack.LastOrDefault();
            if (!(top is FormsAppCompatActivity))
                top?.Finish();
            else if (FormsAppCompatActivity.Shown.Parent is NavigationPage navigation && navigation.StackDepth > 1)
                navigation.PopAsync();
        }

        void Line(string line)
        {
            text.AppendLine(line);
        }

        void Button(string label, string row, Action tap)
        {
            Line("[" + label + "]");
            targets.Add(new Target { Text = label, Row = row, Tap = tap });
        }

        static bool Hidden(Element element)
        {
            return element is VisualElement visual && (!visual.IsVisible || visual.Opacity == 0 || visual.HeightRequest == 0);
        }

        // Renders an element and what it holds; a list row's parts go on one line.
        void Walk(Element element, List<string> row)
        {
            if (Hidden(element))
                return;
            var parts = new List<string>();
            switch (element)
            {
                case Label label:
                    parts.Add(label.FormattedText?.ToString() ?? label.Text);
                    break;
                case Xamarin.Forms.Button button:
                    var name = string.IsNullOrEmpty(button.Text) ? button.Image?.File : button.Text;
                    parts.Add("[" + name + "]");
                    targets.Add(new Target { Text = name, Tap = ((IButtonController)button).SendClicked });
                    break;
                case Entry entry:
                    parts.Add("<" + entry.Placeholder + ": " + entry.Text + ">");
                    targets.Add(new Target { Text = string.IsNullOrEmpty(entry.Text) ? entry.Placeholder : entry.Text, Tap = () => entry.Focus() });
                    break;
                case Image image:
                    parts.Add("[" + (image.Source as FileImageSource)?.File + "]");
                    break;
                case WebView web:
                    parts.Add(web.Source is HtmlWebViewSource html
                        ? Regex.Replace(Regex.Replace(html.Html, "(?s)^.*<body>|</body>.*$", ""), "<[^>]*>", " ").Trim()
                        : "(web " + (web.Source as UrlWebViewSource)?.Url + ")");
                    break;
                case ListView list:
                    WalkList(list);
                    return;
                default:
                    foreach (var child in ((IElementController)element).LogicalChildren)
                        Walk(child, row);
                    return;
            }
            if (row != null)
                row.AddRange(parts);
            else
                parts.ForEach(Line);
        }

        void WalkList(ListView list)
        {
            var items = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
            if (list.IsGroupingEnabled)
            {
                for (int i = 0; i < items.Count; i++)
                {
                    var group = items.GetGroup(i);
                    Line("== " + ((TextCell)group.HeaderContent).Text);
                    foreach (var cell in group)
                        WalkCell(list, cell);
                }
            }
            else
            {
                foreach (var cell in items)
                    WalkCell(list, cell);
            }
        }

        void WalkCell(ListView list, Cell cell)
        {
            var row = new List<string>();
            // A row tap only sets SelectedItem. A tap on a real ListView also raises ItemTapped,
            // which nothing here raises.
            var rowTarget = new Target { Tap = () => list.SelectedItem = cell.BindingContext };
            targets.Add(rowTarget);
            if (cell is TextCell textCell)
                row.Add(textCell.Text + (string.IsNullOrEmpty(textCell.Detail) ? "" : " - " + textCell.Detail));
            else if (cell is ViewCell viewCell)
                Walk(viewCell.View, row);
            rowTarget.Text = rowTarget.Row = string.Join(" ", row);
            foreach (var target in targets.Skip(targets.IndexOf(rowTarget) + 1))
                target.Row = rowTarget.Row;
            Line("• " + rowTarget.Text);
        }
    }
}
