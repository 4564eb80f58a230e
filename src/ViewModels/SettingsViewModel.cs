/*
 * Form state for the settings page: the constructor copies every value from ISettings into fields,
 * bindings edit only those fields, and SaveCommand validates the PIN and then writes all of them
 * back and saves. CancelCommand closes the modal page without writing anything back.
 */
using CreditCardReader.Interfaces;
using System;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace CreditCardReader.ViewModels
{
    public class SettingsViewModel : BaseViewModel
    {
        public SettingsViewModel()
        {
            settings = DependencyService.Get<ISettings>();
            pin = settings.Pin;
            // Starting the confirmation equal to the stored PIN lets a save pass the match check
            // when the user leaves the PIN unchanged.
            confirmPin = pin;
            autoScan = settings.AutoScan;
            continiousScan = settings.ContiniousScan;
            vibrateOnScan = settings.VibrateOnScan;
            usePin = settings.UsePin;
            useHistory = settings.UseHistory;
        }

        bool autoScan;
        public bool AutoScan
        {
            get => autoScan;
            set
            {
                autoScan = value;
                OnPropertyChanged("AutoScan");
            }
        }

        bool continiousScan;
        public bool ContiniousScan
        {
            get => continiousScan;
            set
            {
                continiousScan = value;
                OnPropertyChanged("ContiniousScan");
            }
        }

        bool vibrateOnScan;
        public bool VibrateOnScan
        {
            get => vibrateOnScan;
            set
            {
                vibrateOnScan = value;
                OnPropertyChanged("VibrateOnScan");
            }
        }

        bool usePin;
        public bool UsePin
        {
            get => usePin;
            set
            {
                usePin = value;
                OnPropertyChanged("UsePin");
            }
        }

        string pin;
        public string Pin
        {
            get => pin;
            set
            {
                pin = value;
                OnPropertyChanged("Pin");
            }
        }

        string confirmPin;
        public string ConfirmPin
        {
            get => confirmPin;
            set
            {
                confirmPin = value;
                OnPropertyChanged("ConfirmPin");
            }
        }

        bool useHistory;
        public bool UseHistory
        {
            get => useHistory;
            set
            {
                useHistory = value;
                OnPropertyChanged("UseHistory");
            }
        }

        ISettings settings;

        Command saveCommand;
        public Command SaveCommand => saveCommand ?? (saveCommand = new Command(async () =>
        {
            // All three checks take effect only when usePin is set; an empty PIN with usePin off
            // passes straight through.
            if (string.IsNullOrEmpty(pin) || string.IsNullOrEmpty(confirmPin))
            {
                if (usePin)
                {
                    await Application.Current.MainPage.DisplayAlert("Warning", "PIN or confirm PIN could not be empty.", "OK");
                    return;
                }
            }

            if (pin != confirmPin && usePin)
            {
                await Application.Current.MainPage.DisplayAlert("Warning", "PIN does not match the confirm PIN.", "OK");
                return;
            }

            // Only the character count is checked: with usePin on and PIN and confirmation both
            // "123", the two checks above pass, this one fails, and nothing is written.
            if (pin.Length != 4 && usePin)
            {
                await Application.Current.MainPage.DisplayAlert("Warning", "PIN should be 4 digits long.", "OK");
                return;
            }

            // With usePin off the stored PIN is left as it was rather than cleared.
            if (usePin)
                settings.Pin = pin;
            settings.AutoScan = autoScan;
            settings.ContiniousScan = continiousScan;
            settings.VibrateOnScan = vibrateOnScan;
            settings.UsePin = usePin;
            // This setter raises SettingsChanged at once, before the save below completes.
            settings.UseHistory = useHistory;

            // All values are set in memory before this single save, and nothing is written if any
            // check above returned.
            await settings.SaveSettings();

            // The page stays open after saving; only CancelCommand closes it.
            await Application.Current.MainPage.DisplayAlert("Settings", "Settings are saved successfully.", "OK");
        }));

        Command cancelCommand;
        public Command CancelCommand => cancelCommand ?? (cancelCommand = new Command(() =>
        {
            DependencyService.Get<INavigationService>().PopModalAsync(true);
        }));
    }
}
