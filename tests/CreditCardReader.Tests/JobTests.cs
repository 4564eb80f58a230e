/*
 * Drives the real App through the text Phone with typed commands and checks what it prints and
 * shows. Each test gets its own temporary properties file, deleted in Dispose. Start builds a new
 * Phone, and so a new App, on that same file, so a second Start shows what survived a restart. Run
 * captures the output of its commands and adds the screen after it. SaveSettings and
 * StartWithHistory chain these steps into setups that several tests share.
 */
using System;
using System.IO;
using CreditCardReader.Models;
using CreditCardReader.Phone;
using Xunit;

// Application.Current, DependencyService and MessagingCenter are process-wide.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CreditCardReader.Tests
{
    /// <summary>
    /// Each job of the app, typed into the phone as a person would; Start is a (re)start of the
    /// program with the same properties file.
    /// </summary>
    public class JobTests : IDisposable
    {
        /// <summary>
        /// A card command splits on ';' into number, holder, expiry, a fourth field and
        /// description. Here the fourth field is empty; ScanCleansFieldsAndAppendsACardWithNoNumber
        /// fills it.
        /// </summary>
        private const string Visa = "card 4111 1111 1111 1111;JANE DOE;12/27;;Visa debit";
        private const string Master = "card 5500 0000 0000 0004;JOHN ROE;01/28;;Master";

        /// <summary>
        /// xUnit makes a new instance for each test, so each test has its own file. File.Delete
        /// does not throw when a test never saved one.
        /// </summary>
        private readonly string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".properties");
        private readonly StringWriter output = new StringWriter();
        private Phone.Phone phone;

        public void Dispose() => File.Delete(this.file);

        // What the phone printed while the commands ran, then the screen.
        private string Run(params string[] commands)
        {
            // Clearing the buffer keeps only this call's output in the result. Phone.Run builds
            // the screen first but does not print it.
            this.output.GetStringBuilder().Clear();
            foreach (var command in commands)
            {
                // False would mean the app was left or quit. Tests that expect that call phone.Run
                // directly.
                Assert.True(this.phone.Run(command), command);
            }

            return this.output + this.phone.Screen();
        }

        private string Start(params string[] commands)
        {
            // The new Phone registers itself with DependencyService and builds a new App that
            // reads the same file.
            this.phone = new Phone.Phone(this.file, this.output);
            return this.Run(commands);
        }

        private string SaveSettings(params string[] commands)
        {
            this.Run("tab Settings");
            this.Run(commands);
            // Save reports success in an alert, and the next line answers it with ok.
            Assert.Contains("Settings are saved successfully.", this.Run("tap Save"));
            return this.Run("ok", "tab Home");
        }

        private void StartWithHistory()
        {
            this.Start();
            // Turns on the first Settings switch.
            // HistoryListsSavedCardsEncryptedAndFollowsTheSetting shows that the list of read
            // cards follows it.
            this.SaveSettings("switch 1");
            // Each card needs its own Scan tap: without continuous scanning, the scan ends after
            // one card.
            this.Run("tap Scan", Visa, "tap Scan", Master, "tab History");
        }

        [Fact]
        public void LaunchShowsTheTabsWithHomeSelectedAndNoCopy()
        {
            var screen = this.Start();

            // Tabs print in order, with the current one in brackets.
            Assert.Contains("Tabs: [Home]  History  Settings", screen);
            Assert.Contains("[Scan]", screen);
            Assert.DoesNotContain("[Copy]", screen);
        }

        [Fact]
        public void ScanShowsOneCardAndEnds()
        {
            var screen = this.Start("tap Scan", Visa);

            // The two-space indents come from how Phone prints an Editor's text lines.
            Assert.Contains("Credit card No: 4111 1111 1111 1111\n  Card holder name: JANE DOE\n  Expiry date: 12/27\n  Card description: Visa debit", screen);
            Assert.Contains("[Copy]", screen);
            // Vibration is off until Settings switch 4 is on.
            Assert.DoesNotContain("vibrates", screen);
            // The first card ended the scan, so the second is refused.
            Assert.Contains("No scan is running", this.Run(Master));
        }

        [Fact]
        public void ScanCleansFieldsAndAppendsACardWithNoNumber()
        {
            // '|' separates fields in Card's text form, and the scan drops it from number and
            // name, as 41111111 and JANEDOE show.
            this.Start("tap Scan", "card 4111|1111;JANE|DOE;;;");
            // This card has no number, only a fourth field and a description. The expected text
            // keeps the first card's number and name and puts the new description and field after
            // them.
            var screen = this.Run("tap Scan", "card ;;;DE89 3704;Savings");

            Assert.Contains("Credit card No: 41111111\n  Card holder name: JANEDOE\n  Card description: SavingsIBAN: DE89 3704", screen);
        }

        [Fact]
        public void CopyPutsTheLastCardNumberOnTheClipboard()
        {
            this.Start("tap Scan", Master, "tap Scan", Visa);

            // Only the last card read, the Visa, is copied.
            Assert.Contains("Clipboard: 4111 1111 1111 1111", this.Run("tap Copy"));
        }

        [Fact]
        public void AboutOpensEachLinkAndBackReturnsHome()
        {
            // Labels with a tap gesture print in angle brackets and can be tapped by their text.
            Assert.Contains("<savetheemoji.com>", this.Start("tap About"));

            Assert.Contains("Browser opens https://www.vendor.example", this.Run("tap www.vendor.example"));
            Assert.Contains("Browser opens https://savetheemoji.com", this.Run("tap savetheemoji.com"));
            // About sits on the modal stack, so back pops it and the tabs show again.
            Assert.Contains("Tabs: [Home]", this.Run("back"));
        }

        [Fact]
        public void HistoryListsSavedCardsEncryptedAndFollowsTheSetting()
        {
            this.StartWithHistory();

            // Numbers show as XXXX plus their last four digits. Row 2's buttons come after the end
            // of this string.
            var rows = "row 1:\n  XXXX1111\n  JANE DOE\n  12/27\n  Visa debit\n  [Copy]  [Edit]  [Delete]\nrow 2:\n  XXXX0004\n  JOHN ROE\n  01/28\n  Master";
            Assert.Contains(rows, this.Run());
            Assert.Contains(rows, this.Start("tab History"));
            // No card digits reach the properties file in plain text.
            Assert.DoesNotContain("1111", File.ReadAllText(this.file));

            // With the switch off, the list shows no rows, and a card read then is not kept:
            // turning it back on gives no third row.
            this.SaveSettings("switch 1");
            this.Run("tap Scan", "card 3782 8224 6310 005;;;;");
            Assert.DoesNotContain("row 1", this.Run("tab History"));
            this.SaveSettings("switch 1");
            Assert.DoesNotContain("row 3", this.Run("tab History"));
        }

        [Fact]
        public void HistoryCopyPutsThatCardsNumberOnTheClipboard()
        {
            this.StartWithHistory();

            // Copy 2 is the second Copy button on the History screen, so it belongs to the second
            // row.
            Assert.Contains("Clipboard: 5500 0000 0000 0004", this.Run("tap Copy 2"));
        }

        [Fact]
        public void HistoryEditSavesOrCancels()
        {
            this.StartWithHistory();

            var edit = this.Run("tap Edit 2");
            // Fields are numbered in screen order, and each shows its placeholder.
            Assert.Contains("[field 1 (Type card number): 5500 0000 0000 0004]\n[field 2 (Type card holder name): JOHN ROE]\n[field 3 (Type card expiry date): 01/28]\n[field 4 (Type card description): Master]", edit);
            // Cancel drops the typed name.
            Assert.Contains("JOHN ROE", this.Run("type 2 JOHN SMITH", "tap Cancel"));
            this.Run("tap Edit 2", "type 2 JOHN SMITH", "tap Save");

            // After saving, the History tab is still current and shows the new name, which
            // survives a restart.
            Assert.Contains("Tabs: Home  [History]", this.Run());
            Assert.Contains("JOHN SMITH", this.Run());
            Assert.Contains("JOHN SMITH", this.Start("tab History"));
        }

        [Fact]
        public void HistoryDeleteAsksFirst()
        {
            this.StartWithHistory();

            Assert.Contains("Alert: Warning: Are you sure you want to delete this card?  (Yes / No)", this.Run("tap Delete 1"));
            Assert.Contains("JANE DOE", this.Run("no"));
            Assert.DoesNotContain("JANE DOE", this.Run("tap Delete 1", "yes"));
            var screen = this.Start("tab History");
            Assert.DoesNotContain("JANE DOE", screen);
            Assert.Contains("JOHN ROE", screen);
        }

        [Fact]
        public void SettingsWarnOnBadPinAndHoldAfterARestart()
        {
            // Switch 5 turns the PIN on. Each Save then fails in turn: both fields empty, then 12
            // against 13, then 12 and 12, which is too short.
            this.Start("tab Settings", "switch 5");
            Assert.Contains("PIN or confirm PIN could not be empty.", this.Run("tap Save"));
            Assert.Contains("PIN does not match the confirm PIN.", this.Run("ok", "type 1 12", "type 2 13", "tap Save"));
            Assert.Contains("PIN should be 4 digits long.", this.Run("ok", "type 2 12", "tap Save"));
            this.Run("ok");
            // No Save succeeded, so nothing was written.
            Assert.False(File.Exists(this.file));

            // Switch 5 is still on from earlier in this session, so only the PIN is typed.
            this.SaveSettings("switch 1", "switch 3", "switch 4", "type 1 1234", "type 2 1234");
            Assert.DoesNotContain("1234", File.ReadAllText(this.file));
            // The restart opens the PIN keypad, and 1, 2, 3, 4 unlock it.
            this.Start("tap 1", "tap 2", "tap 3", "tap 4");
            // The settings held after the restart. The PIN field shows one star for each character
            // it holds.
            Assert.Contains("[switch 1: on]\nAuto start scanning after launch  [switch 2: off]\nContinious scanning  [switch 3: on]\nVibrate on successful scan  [switch 4: on]\nUse PIN for login  [switch 5: on]\nEnter PIN  [field 1: ****]", this.Run("tab Settings"));
        }

        [Fact]
        public void PinLockOpensOnlyForTheRightPin()
        {
            this.Start();
            this.SaveSettings("switch 5", "type 1 1234", "type 2 1234");

            var locked = this.Start();
            // The PIN page is on top of the tabs, so no tab row prints. PinView prints four empty
            // dots and then its keypad rows.
            Assert.Contains("Enter your PIN\n○○○○\n[1]  [2]  [3]", locked);
            Assert.DoesNotContain("Tabs:", locked);
            // The fourth wrong digit fails validation, raises the warning and clears the digits,
            // so ok shows four empty dots again.
            Assert.Contains("Alert: Warning: PIN is not correct.", this.Run("tap 9", "tap 9", "tap 9", "tap 9"));
            Assert.Contains("○○○○", this.Run("ok"));
            Assert.Contains("Tabs: [Home]", this.Run("tap 1", "tap 2", "tap 3", "tap 4"));

            this.Start();
            // Back on the PIN page leaves the app.
            Assert.False(this.phone.Run("back"));
        }

        [Fact]
        public void AutoScanRunsAtLaunchOrAfterThePin()
        {
            this.Start();
            this.SaveSettings("switch 2");
            // With auto start on, the card is read with no Scan tap.
            Assert.Contains("JANE DOE", this.Start(Visa));

            // This saves on the restarted Phone, where auto start is still on.
            this.SaveSettings("switch 5", "type 1 1234", "type 2 1234");
            this.Start();
            // With a PIN set, scanning starts only once the right PIN is in.
            Assert.Contains("Scanning", this.Run("tap 1", "tap 2", "tap 3", "tap 4"));
        }

        [Fact]
        public void ContinuousScanTakesCardsInARowAndVibrates()
        {
            this.Start();
            this.SaveSettings("switch 3", "switch 4");

            Assert.Contains("The phone vibrates.", this.Run("tap Scan", Visa));
            // With continuous scanning, the second card is read without another Scan tap.
            var screen = this.Run(Master);
            Assert.Contains("The phone vibrates.", screen);
            Assert.Contains("Credit card No: 5500 0000 0000 0004", screen);
        }

        [Fact]
        public void CardTextRoundTripsAndMasksShortNumbers()
        {
            // The text form is number|expiry|holder|description, an order unlike the card
            // command's.
            var card = new Card("4111 1111 1111 1111|12/27|JANE DOE|Visa");

            Assert.Equal("4111 1111 1111 1111|12/27|JANE DOE|Visa", card.ToString());
            Assert.Equal("XXXX1111", card.MaskedNumber);
            // A number shorter than four digits is kept whole after XXXX.
            Assert.Equal("XXXX12", new Card { Number = "12" }.MaskedNumber);
        }
    }
}
