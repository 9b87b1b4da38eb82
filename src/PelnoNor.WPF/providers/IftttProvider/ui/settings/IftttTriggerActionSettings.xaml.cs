/*
 * Manages IFTTT sign-in for a trigger action and exposes its state (error, loading, login, email,
 * ID) as bindable properties. Login obtains tokens through the client's token cache, reads the
 * email and requests an ID. RefreshSettings then packs the tokens and ID into working settings,
 * which persist only after Save. Restore, also run after DeserializeSettings, loads saved tokens
 * and checks them with RefreshToken. If the check fails, everything is cleared and empty settings
 * are saved. Logout deletes the ID remotely before clearing the token.
 */
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using PelnoNor.WPF.providers.IftttProvider.actions;
using PelnoNor.WPF.providers.IftttProvider.utils;

namespace PelnoNor.WPF.providers.IftttProvider.ui.settings
{
	public partial class IftttTriggerActionSettings : UserControl, INotifyPropertyChanged
	{
		public readonly IftttClient IftttClient;
		public readonly IftttTriggerAction _Action;

		private string _error;
		private bool _hasError;
		private bool _loggedIn;
		private bool _loginLoading;
		private string _email;
		private string _iftttId;
		private bool _hasId;

		/// <summary>
		/// Any non-null value, even an empty string, sets HasError. Only null clears it.
		/// </summary>
		public string Error
		{
			get => _error;
			set
			{
				_error = value;
				HasError = _error != null;
				OnPropertyChanged("Error");
			}
		}

		public bool HasError
		{
			get => _hasError;
			set
			{
				_hasError = value;
				OnPropertyChanged("HasError");
			}
		}

		public bool LoggedIn
		{
			get => _loggedIn;
			set
			{
				_loggedIn = value;
				OnPropertyChanged("LoggedIn");
			}
		}

		public bool LoginLoading
		{
			get => _loginLoading;
			set
			{
				_loginLoading = value;
				OnPropertyChanged("LoginLoading");
			}
		}

		public string Email
		{
			get => _email;
			set
			{
				_email = value;
				OnPropertyChanged("Email");
			}
		}

		/// <summary>
		/// HasId follows whether the ID is null.
		/// </summary>
		public string IftttId
		{
			get => _iftttId;
			set
			{
				_iftttId = value;
				HasId = _iftttId != null;
				OnPropertyChanged("IftttId");
			}
		}

		public bool HasId
		{
			get => _hasId;
			set
			{
				_hasId = value;
				OnPropertyChanged("HasId");
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;

		public IftttTriggerActionSettings(IftttTriggerAction action)
		{
			IftttClient = new IftttClient(this);
			_Action = action;

			InitializeComponent();
		}

		private void OnPropertyChanged(string propertyName)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		#region Settings

		/// <summary>
		/// The saved and working settings. Save and Restore assign the same object reference
		/// between these fields, so after either call they share one instance.
		/// </summary>
		private SerializableIftttTriggerActionSettings _savedSettings;
		private SerializableIftttTriggerActionSettings _settings;

		public string SerializeSettings()
		{
			// With nothing loaded or refreshed yet, an empty settings object is serialized.
			_settings ??= new SerializableIftttTriggerActionSettings();
			
			var serializer = new System.Xml.Serialization.XmlSerializer(_settings.GetType());
			using var stringWriter = new Utf8StringWriter();
			using var writer = System.Xml.XmlWriter.Create(stringWriter, new System.Xml.XmlWriterSettings
			{
				Indent = false,
				Encoding = System.Text.Encoding.UTF8
			});

			serializer.Serialize(writer, _settings);
			return stringWriter.ToString();
		}

		public bool DeserializeSettings(string settings)
		{
			var serializer = new System.Xml.Serialization.XmlSerializer(typeof(SerializableIftttTriggerActionSettings));

			using (var stringReader = new System.IO.StringReader(settings))
			using (var reader = System.Xml.XmlReader.Create(stringReader))
			{
				// As in the delay settings, a first full read rejects malformed XML, and a second
				// reader does the actual deserialization.
				try
				{
					while (reader.Read());
					
					using (var stringReader2 = new System.IO.StringReader(settings))
					using (var reader2 = System.Xml.XmlReader.Create(stringReader2))
					{
						if (!serializer.CanDeserialize(reader2)) return false;

						_savedSettings = (SerializableIftttTriggerActionSettings) serializer.Deserialize(reader2);
					}
				}
				catch (System.Exception)
				{
					return false;
				}

				Restore();
				return true;
			}
		}

		public void Save()
		{
			_savedSettings = _settings;
		}

		public void Restore()
		{
			_settings = _savedSettings;
			// A missing token or ID counts as signed out, so the UI state and the token cache are
			// both reset.
			if (_settings == null || _settings.SecureToken == null || _settings.IftttId == null)
			{
				Error = "No data to load, please sign in";
				LoggedIn = false;
				IftttId = null;
				Email = null;
				IftttClient.TokenCache.ClearToken();
				return;
			}

			IftttClient.TokenCache.LoadTokens(_settings.SecureToken);
			IftttId = _settings.IftttId;
			Email = IftttClient.TokenCache.GetEmail();

			// LoginLoading remains true only until RefreshToken resolves. On failure RefreshToken
			// resets it itself.
			LoginLoading = true;

			// A failed check has already cleared state and overwritten the saved settings, so this
			// method just stops.
			if (!RefreshToken()) return;

			LoggedIn = true;
			LoginLoading = false;
		}

		#endregion

		private async void LoginClick(object sender, RoutedEventArgs routedEventArgs)
		{
			Error = null;
			LoginLoading = true;
			try
			{
				// An AuthException ends the login with its message shown. A false result stops
				// quietly.
				LoggedIn = await IftttClient.TokenCache.Login();
			}
			catch (AuthException e)
			{
				LoggedIn = false;
				Error = e.Message;
				LoginLoading = false;
				return;
			}

			if (!LoggedIn)
			{
				LoginLoading = false;
				return;
			}

			Email = IftttClient.TokenCache.GetEmail();

			IftttId = await GenerateId();
			// If no ID comes back, the login is undone. RefreshSettings still runs, so the working
			// settings then hold the cleared token and a null ID.
			if (IftttId == null)
			{
				Error = "Couldn't acquire ID, please try again in a moment";
				IftttClient.TokenCache.ClearToken();
				LoggedIn = false;
				Email = null;
			}

			RefreshSettings();
			LoginLoading = false;
		}

		private async void LogoutClick(object sender, RoutedEventArgs routedEventArgs)
		{
			Error = null;
			LoginLoading = true;

			// The ID is cleared only after the remote deletion finishes, and only then is the
			// token cleared.
			await DeleteId();

			IftttClient.TokenCache.ClearToken();

			LoggedIn = false;
			Email = null;

			RefreshSettings();
			LoginLoading = false;
		}

		private async Task<string> GenerateId()
		{
			Error = null;
			// Task.Run moves the client call off the UI thread. The outer await resumes on the
			// caller's context, so the property setters that follow run there.
			return await Task.Run(async () => await IftttClient.GetId().ConfigureAwait(false));
		}

		private async Task DeleteId()
		{
			if (IftttId == null) return;
			await Task.Run(async () => await IftttClient.DeleteId(IftttId).ConfigureAwait(false));
			IftttId = null;
		}

		/// <summary>
		/// Only replaces the working settings. Save is needed before they are committed or
		/// serialized.
		/// </summary>
		public void RefreshSettings()
		{
			_settings = new SerializableIftttTriggerActionSettings
			{
				SecureToken = IftttClient.TokenCache.SaveTokens(),
				IftttId = IftttId
			};
		}

		/// <summary>
		/// Returns true when the cache reports valid or refreshed tokens. Otherwise it signs out
		/// and commits the emptied settings through Save. An AuthException's message stays in
		/// Error, while a plain false result leaves Error as it was.
		/// </summary>
		public bool RefreshToken()
		{
			var success = false;

			try
			{
				success = IftttClient.TokenCache.CheckIfValidAndRefreshIfNeeded();
			}
			catch (AuthException e)
			{
				Error = e.Message;
			}

			if (success)
			{
				Error = null;
				return true;
			}

			LoggedIn = false;
			LoginLoading = false;
			IftttId = null;
			IftttClient.TokenCache.ClearToken();

			RefreshSettings();
			Save();

			return false;
		}

		private void CopyIdClicked(object sender, MouseButtonEventArgs e)
		{
			// With no ID, nothing is copied and the clipboard is left unchanged.
			if (IftttId == null) return;
			Clipboard.SetText(IftttId);
		}
	}
}
