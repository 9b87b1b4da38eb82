/*
 * Shows the delay settings' committed value as text such as "250 milliseconds". It subscribes to
 * the settings' PropertyChanged in the constructor and rebuilds the text only when
 * SavedMilliseconds changes. Dispose removes that handler.
 */
using System;
using System.ComponentModel;
using PelnoNor.WPF.controls;
using PelnoNor.WPF.providers.FunctionalProvider.ui.settings;

namespace PelnoNor.WPF.providers.FunctionalProvider.ui.smallDisplays
{
	public partial class DelayActionSmallDisplay : DisposableUserControl, INotifyPropertyChanged
	{
		public string Milliseconds { get; private set; } = "";

		private readonly DelayActionSettings _settings;

		public event PropertyChangedEventHandler PropertyChanged;

		public DelayActionSmallDisplay(DelayActionSettings settings)
		{
			_settings = settings;
			_settings.PropertyChanged += OnSettingsPropertyChanged;
			
			// Fills the text before the markup is loaded, so it is never shown empty.
			UpdateMilliseconds();

			InitializeComponent();
		}
		
		private void OnPropertyChanged(string propertyName)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		private void OnSettingsPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Unsaved edits to the settings' Milliseconds text are ignored. Only committed values
			// are shown.
			if (e.PropertyName != "SavedMilliseconds") return;

			UpdateMilliseconds();
		}

		private void UpdateMilliseconds()
		{
			Milliseconds = String.Format("{0} milliseconds", _settings.SavedMilliseconds);
			OnPropertyChanged("Milliseconds");
		}

		protected override void Dispose(bool disposing)
		{
			if (Disposed) return;

			if (disposing)
			{
				// Unhooking stops the settings object from keeping this display alive through its
				// event.
				_settings.PropertyChanged -= OnSettingsPropertyChanged;
			}
				
			Disposed = true;
		}
	}
}
