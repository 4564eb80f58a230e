/*
 * Keeps every setting in Application.Current.Properties under the SettingTypes keys: flags as
 * booleans, the PIN and the card history as IEncryptionService text. Setters change only the
 * in-memory dictionary and SaveSettings writes it to storage, so callers set values first and save
 * after. RefreshSettings raises SettingsChanged, which HistoryViewModel uses to reload.
 */
using System;
using CreditCardReader.Models;
using CreditCardReader.Services;
using CreditCardReader.Interfaces;
using Xamarin.Forms;
using System.Linq;
using System.Collections.Generic;

[assembly: Dependency(typeof(CreditCardReader.Services.Settings))]

namespace CreditCardReader.Services
{
    public class Settings : ISettings
    {
        public event EventHandler SettingsChanged;

        public bool AutoScan
        {
            get
            {
                // A missing key reads as false; the && short-circuits so the cast runs only on a
                // stored value, and the other flags follow the same pattern.
                return Application.Current.Properties.ContainsKey(SettingTypes.AutoScan) &&
                    (bool)Application.Current.Properties[SettingTypes.AutoScan];
            }
            set
            {
                Application.Current.Properties[SettingTypes.AutoScan] = value;
            }
        }

        public bool ContiniousScan
        {
            get
            {
                return Application.Current.Properties.ContainsKey(SettingTypes.ContiniousScan) &&
                  (bool)Application.Current.Properties[SettingTypes.ContiniousScan];
            }
            set
            {
                Application.Current.Properties[SettingTypes.ContiniousScan] = value;
            }
        }

        public bool VibrateOnScan
        {
            get
            {
                return Application.Current.Properties.ContainsKey(SettingTypes.VibrateOnScan) &&
                 (bool)Application.Current.Properties[SettingTypes.VibrateOnScan];
            }
            set
            {
                Application.Current.Properties[SettingTypes.VibrateOnScan] = value;
            }
        }

        public bool UsePin
        {
            get
            {
                return Application.Current.Properties.ContainsKey(SettingTypes.UsePin) &&
                    (bool)Application.Current.Properties[SettingTypes.UsePin];
            }
            set
            {
                Application.Current.Properties[SettingTypes.UsePin] = value;
            }
        }

        public string Pin
        {
            get
            {
                // No stored PIN reads as empty, and a stored value that fails to decrypt also
                // comes back empty from Decrypt.
                if (Application.Current.Properties.ContainsKey(SettingTypes.Pin))
                    return DependencyService.Get<IEncryptionService>().Decrypt((string)Application.Current.Properties[SettingTypes.Pin]);
                else
                    return string.Empty;
            }
            set
            {
                // An empty or null PIN is stored as an empty string.
                Application.Current.Properties[SettingTypes.Pin] = DependencyService.Get<IEncryptionService>().Encrypt(value);
            }
        }

        public bool UseHistory
        {
            get
            {
                return Application.Current.Properties.ContainsKey(SettingTypes.UseHistory) &&
                  (bool)Application.Current.Properties[SettingTypes.UseHistory];
            }
            set
            {
                Application.Current.Properties[SettingTypes.UseHistory] = value;
                // Only this setter notifies subscribers by itself, so listeners see the flag
                // before any save.
                RefreshSettings();
            }
        }

        public List<Card> History
        {
            get
            {
                try
                {
                    // Stored text is the encrypted form of the cards in Card.ToString form, joined
                    // by newlines.
                    if (Application.Current.Properties.ContainsKey(SettingTypes.History))
                    {
                        var encryptedHistory = Application.Current.Properties[SettingTypes.History].ToString();
                        // Four characters or fewer count as no history; an empty list is saved as
                        // an empty string, which lands here.
                        if (encryptedHistory.Length <= 4)
                            return new List<Card>();
                        // A card line with fewer than four fields throws in Card's constructor; a
                        // failed decrypt returns an empty string, which splits into one empty line
                        // and throws the same way.
                        return DependencyService.Get<IEncryptionService>().Decrypt(encryptedHistory).Split('\n')
                            .Select(cardData => { return new Card(cardData); }).ToList();
                    }
                }
                catch
                {
                    // A single unreadable line therefore empties the whole returned list.
                    return new List<Card>();
                }
                return new List<Card>();
            }
            set
            {
                // Rebuilds the full stored text from the list on each set; a null list throws
                // ArgumentNullException from Select.
                var rawCards = string.Join("\n", value.Select(card =>
                 {
                     return card.ToString();
                 }).ToList());
                Application.Current.Properties[SettingTypes.History] = DependencyService.
                    Get<IEncryptionService>().Encrypt(rawCards);
            }
        }

        public async System.Threading.Tasks.Task SaveSettings()
        {
            await Application.Current.SavePropertiesAsync();
        }

        public void RefreshSettings()
        {
            // Sender and arguments are both null, so handlers must not rely on them.
            SettingsChanged?.Invoke(null,null);
        }
    }
}
