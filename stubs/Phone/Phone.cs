// Stand-in for the phone: it hands the device (NFC card reader, clipboard, vibrator) to the real
// App, shows the current screen as text and takes the typed taps of a person.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using CreditCardReader.Interfaces;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace CreditCardReader.Phone
{
    public class Phone : ICardReader
    {
        private readonly TextWriter output;
        private readonly List<(string Text, Action Tap)> taps = new List<(string, Action)>();
        private readonly List<InputView> fields = new List<InputView>();
        private readonly List<Switch> switches = new List<Switch>();
        private WeakReference<ICreditCardCallback> scan;
        private AlertArguments alert;

        public Phone(string propertiesPath, TextWriter output)
        {
            this.output = output;
            // Awaited app code goes on at once on this thread, as on the phone's main thread.
            SynchronizationContext.SetSynchronizationContext(new SynchronizationContext());
            var platform = new HeadlessPlatform(propertiesPath, output);
            Device.PlatformServices = platform;
            DependencyService.RegisterSingleton<ISystemResourcesProvider>(platform);
            DependencyService.RegisterSingleton<IDeserializer>(platform);
            DependencyService.RegisterSingleton<ICardReader>(this);
            // Alerts from DisplayAlert arrive through this message, which a Xamarin.Forms platform
            // answers with a dialog; here the newest one is kept until ok, yes or no answers it.
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, alert) => this.alert = alert);
            this.App = new App();
        }

        public App App { get; }

        public void BeginScan(WeakReference<ICreditCardCallback> accountCallback)
        {
            this.scan = accountCallback;
            this.output.WriteLine("Scanning: hold a card to the phone.");
        }

        public void EndScan()
        {
            this.scan = null;
            this.output.WriteLine("Scan ended.");
        }

        /// <summary>
        /// Writes the text out instead of putting it on a clipboard.
        /// </summary>
        public void Copy(string content) => this.output.WriteLine("Clipboard: " + content);

        /// <summary>
        /// Writes a line instead of vibrating.
        /// </summary>
        public void Vibrate() => this.output.WriteLine("The phone vibrates.");

        /// <summary>
        /// Runs one typed command; false when the program ends.
        /// </summary>
        public bool Run(string line)
        {
            this.Screen();
            var words = line.Trim().Split(' ', 2);
            var rest = words.Length > 1 ? words[1] : string.Empty;
            if (this.alert != null && !new[] { "ok", "yes", "no", "quit" }.Contains(words[0]))
            {
                this.output.WriteLine("Answer the alert first: ok, yes or no.");
                return true;
            }

            switch (words[0])
            {
                case "tab":
                    var tabs = (TabbedPage)this.App.MainPage;
                    var tab = tabs.Children.FirstOrDefault(page => page.Title == rest);
                    if (tab == null || this.TopPage() != tabs)
                        this.output.WriteLine("No tab " + rest + " on the screen.");
                    else
                        tabs.CurrentPage = tab;
                    break;
                case "tap":
                    var last = rest.LastIndexOf(' ');
                    if (last > 0 && int.TryParse(rest.Substring(last + 1), out var n))
                        rest = rest.Substring(0, last);
                    else
                        n = 1;
                    var found = this.taps.Where(item => item.Text == rest).Skip(n - 1).FirstOrDefault();
                    if (found.Tap == null)
                        this.output.WriteLine("No button or link " + rest + " " + n + " on the screen.");
                    else
                        found.Tap();
                    break;
                case "type":
                    var typed = rest.Split(' ', 2);
                    if (int.TryParse(typed[0], out var field) && field >= 1 && field <= this.fields.Count)
                        this.fields[field - 1].Text = typed.Length > 1 ? typed[1] : string.Empty;
                    else
                        this.output.WriteLine("No text field " + typed[0] + " on the screen.");
                    break;
                case "switch":
                    if (int.TryParse(rest, out var number) && number >= 1 && number <= this.switches.Count)
                        this.switches[number - 1].IsToggled = !this.switches[number - 1].IsToggled;
                    else
                        this.output.WriteLine("No switch " + rest + " on the screen.");
                    break;
                case "card":
                    var card = (rest + ";;;;").Split(';');
                    if (this.scan != null && this.scan.TryGetTarget(out var callback))
                        callback.OnAccountRecieved(card[0], card[1], card[2], card[3], card[4]);
                    else
                        this.output.WriteLine("No scan is running: the card is not read.");
                    break;
                case "ok":
                case "yes":
                case "no":
                    var answered = this.alert;
                    this.alert = null;
                    if (answered == null)
                        this.output.WriteLine("No alert is open.");
                    else
                        answered.SetResult(words[0] != "no");
                    break;
                case "back":
                    // False means nothing on the page handled back, which on a phone closes the
                    // app, so the command loop ends.
                    if (!this.TopPage().SendBackButtonPressed())
                    {
                        this.output.WriteLine("The app is left.");
                        return false;
                    }

                    break;
                case "quit":
                    return false;
                default:
                    this.output.WriteLine("Commands: tab, tap, type, switch, card, ok, yes, no, back, quit.");
                    break;
            }

            return true;
        }

        /// <summary>
        /// What a person sees: the tabs or the modal page on top, its controls, and an open alert.
        /// </summary>
        public string Screen()
        {
            this.taps.Clear();
            this.fields.Clear();
            this.switches.Clear();
            foreach (var page in this.App.MainPage.Navigation.ModalStack.Concat(((TabbedPage)this.App.MainPage).Children).Append(this.App.MainPage))
            {
                // Marks every page as shown, as a platform's renderer does for the pages it draws.
                page.IsPlatformEnabled = true;
            }

            var text = new StringBuilder();
            Page top = this.TopPage();
            if (top is TabbedPage tabs)
            {
                text.AppendLine("Tabs: " + string.Join("  ", tabs.Children.Select(page => page == tabs.CurrentPage ? "[" + page.Title + "]" : page.Title)));
                top = tabs.CurrentPage;
            }

            text.AppendLine("----------------------------------------");
            text.AppendLine(this.Show(top));
            if (this.alert != null)
            {
                text.AppendLine("Alert: " + this.alert.Title + ": " + this.alert.Message + "  (" + string.Join(" / ", new[] { this.alert.Accept, this.alert.Cancel }.Where(answer => answer != null)) + ")");
            }

            return text.ToString();
        }

        private Page TopPage()
        {
            var modal = this.App.MainPage.Navigation.ModalStack;
            return modal.Count > 0 ? modal[modal.Count - 1] : this.App.MainPage;
        }

        // The text of an element and what it holds; null when nothing of it is seen.
        private string Show(Element element)
        {
            if (element is VisualElement visual && !visual.IsVisible)
                return null;

            switch (element)
            {
                case ContentPage page:
                    return this.Show(page.Content);
                case ContentView view:
                    return this.Show(view.Content);
                case ListView list:
                    var rows = new StringBuilder();
                    for (var i = 0; i < list.TemplatedItems.Count; i++)
                    {
                        var row = this.Show(((ViewCell)list.TemplatedItems[i]).View) ?? string.Empty;
                        rows.AppendLine("row " + (i + 1) + ":").AppendLine("  " + row.Replace("\n", "\n  "));
                    }

                    return rows.ToString().TrimEnd();
                case Layout<View> layout:
                    var horizontal = layout is StackLayout stack && stack.Orientation == StackOrientation.Horizontal;
                    var lines = layout.Children
                        .Select((child, i) => (Line: layout is Grid ? Grid.GetRow(child) : horizontal ? 0 : i, Text: this.Show(child)))
                        .Where(item => !string.IsNullOrEmpty(item.Text))
                        .GroupBy(item => item.Line)
                        .OrderBy(group => group.Key)
                        .Select(group => string.Join("  ", group.Select(item => item.Text)));
                    return string.Join("\n", lines);
                case Label label:
                    var link = label.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
                    if (link == null)
                        return label.Text;
                    this.taps.Add((label.Text, () => link.Command?.Execute(link.CommandParameter)));
                    return "<" + label.Text + ">";
                case Button button:
                    this.taps.Add((button.Text, button.SendClicked));
                    return "[" + button.Text + "]";
                case Switch toggle:
                    this.switches.Add(toggle);
                    return "[switch " + this.switches.Count + ": " + (toggle.IsToggled ? "on" : "off") + "]";
                case Entry entry:
                    this.fields.Add(entry);
                    var shown = entry.IsPassword ? new string('*', (entry.Text ?? string.Empty).Length) : entry.Text;
                    return "[field " + this.fields.Count + (string.IsNullOrEmpty(entry.Placeholder) ? "" : " (" + entry.Placeholder + ")") + ": " + shown + "]";
                case Editor editor:
                    this.fields.Add(editor);
                    return "[field " + this.fields.Count + ":]\n  " + (editor.Text ?? string.Empty).TrimEnd('\n').Replace("\n", "\n  ");
                default:
                    return null;
            }
        }
    }
}
