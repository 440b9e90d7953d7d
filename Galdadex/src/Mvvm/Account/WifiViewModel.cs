/*
 * Adds a command that opens the device's Wi-Fi settings through a native service resolved in the
 * constructor.
 */
using System;
using System.Windows.Input;
using JalsaLio.NativeServices;
using Xamarin.Forms;

namespace Galdadex.Mvvm.Account
{
	public class WifiViewModel : JalsaLio.Mvvm.WifiViewModel
	{
		private readonly ISystemSettings _systemSettings;

		public WifiViewModel()
		{
			_systemSettings = DependencyService.Resolve<ISystemSettings>();
			OpenSettings = new Command(DoOpenSettings);
		}
		public ICommand OpenSettings { get; }

		private void DoOpenSettings()
		{
			// Any exception from the native call is passed to OnShowError instead of escaping the
			// command.
			try
			{
				_systemSettings.OpenWifiSettings();
			}
			catch (Exception ex)
			{
				OnShowError(ex);
			}
		}
	}
}
