/*
 * A Xamarin.Forms page that starts card scans through the platform card reader service and
 * receives the scanned fields back through its callback. It strips formatting characters from
 * those fields and shows them in a label. Settings read once in the constructor decide whether
 * each scan vibrates, ends scanning, and appends a Card to the saved history. The last card number
 * shown is kept for the copy button.
 */
using CreditCardReader.Interfaces;
using CreditCardReader.Models;

using Xamarin.Forms;

namespace CreditCardReader
{
	public partial class MainPage : ContentPage, ICreditCardCallback
	{
		private string ccNumber = string.Empty;

		private ISettings settings;

		public MainPage()
		{
			this.InitializeComponent();

			DependencyService.Get<INavigationService>().Init(this.Navigation);
			NavigationPage.SetHasNavigationBar(this, false);

			this.settings = DependencyService.Get<ISettings>();
		}

		public void OnAccountRecieved(string ccNumber, string name, string expDate, string iban, string desc)
		{
			if (this.settings.VibrateOnScan)
				DependencyService.Get<ICardReader>().Vibrate();

			if (!string.IsNullOrEmpty(ccNumber))
			{
				// This assigns the parameter, which hides the field; the field itself is set only
				// on the UI thread below.
				ccNumber = ccNumber.Replace("\n", "");
				ccNumber = ccNumber.Replace("|", "");
			}

			if (!string.IsNullOrEmpty(name))
			{
				name = name.Replace("\n", "");
				name = name.Replace("|", "");
			}

			if (!string.IsNullOrEmpty(expDate))
			{
				expDate = expDate.Replace("\n", "");
				expDate = expDate.Replace("|", "");
			}

			if (!string.IsNullOrEmpty(desc))
			{
				// For the description only "P" followed by a newline is removed, so a newline
				// without a preceding "P" stays in the text.
				desc = desc.Replace("P\n", "");
				desc = desc.Replace("|", "");
				desc = desc.Replace("P\u0010", "");
				desc = desc.Replace("P \u0010", "");
				desc = desc.Replace("\n\u0010", "");
			}

			if (!string.IsNullOrEmpty(iban))
			{
				iban = iban.Replace("\n", "");
				iban = iban.Replace("|", "");
			}

			// The label is reset only when a card number is present; otherwise the other fields
			// are appended to the previous scan's text.
			Device.BeginInvokeOnMainThread(() =>
			{
				if (!string.IsNullOrEmpty(ccNumber))
				{
					this.tbTag.Text = "Credit card No: " + ccNumber + "\n";
					this.ccNumber = ccNumber;
					this.btnCopy.IsVisible = true;
				}

				if (!string.IsNullOrEmpty(name))
				{
					this.tbTag.Text += "Card holder name: " + name + "\n";
				}

				if (!string.IsNullOrEmpty(expDate))
				{
					this.tbTag.Text += "Expiry date: " + expDate + "\n";
				}

				if (!string.IsNullOrEmpty(desc))
				{
					this.tbTag.Text += "Card description: " + desc;
				}

				if (!string.IsNullOrEmpty(iban))
				{
					this.tbTag.Text += "IBAN: " + iban + "\n";
				}
			});

			if (!this.settings.ContiniousScan)
				DependencyService.Get<ICardReader>().EndScan();

			if (this.settings.UseHistory)
			{
				var history = this.settings.History;

				// Number falls back to the IBAN, then to empty; a scan with no card number but an
				// IBAN stores the IBAN.
				history.Add(new Card
				{
					Name = string.IsNullOrEmpty(name) ? string.Empty : name,
					Number = string.IsNullOrEmpty(ccNumber) ? (string.IsNullOrEmpty(iban) ? string.Empty : iban) : ccNumber,
					ExpDate = string.IsNullOrEmpty(expDate) ? string.Empty : expDate,
					Desc = string.IsNullOrEmpty(desc) ? string.Empty : desc,
				});

				// The list is written back, then saved, then reloaded, in that order.
				this.settings.History = history;
				this.settings.SaveSettings();
				this.settings.RefreshSettings();
			}
		}

		private void About_Clicked(object sender, System.EventArgs e)
		{
			var aboutPage = new AboutPage();
			Navigation.PushModalAsync(aboutPage);
		}

		public void Emulate_Clicked(object sender, System.EventArgs e)
		{
			// The reader gets a weak reference, so it does not keep this page alive.
			DependencyService.Get<ICardReader>().BeginScan(new System.WeakReference<ICreditCardCallback>(this));
		}

		private void Copy_Clicked(object sender, System.EventArgs e)
		{
			// Copies the last non-empty card number shown, or an empty string before any card
			// number has been shown.
			DependencyService.Get<ICardReader>().Copy(this.ccNumber);
		}
	}
}
