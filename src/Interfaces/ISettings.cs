/*
 * Settings contract shared by the view models: scan, vibration, PIN and history options plus the
 * stored card list, SaveSettings to persist them, and a SettingsChanged event raised by
 * RefreshSettings.
 */
using CreditCardReader.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace CreditCardReader.Interfaces
{
	public interface ISettings
	{
        event EventHandler SettingsChanged;

		bool AutoScan { get; set; }
		bool ContiniousScan { get; set; }
		bool VibrateOnScan { get; set; }
		bool UsePin { get; set; }
		string Pin { get; set; }
        bool UseHistory { get; set; }
		List<Card> History { get; set; }

        Task SaveSettings();
        void RefreshSettings();
    }
}
