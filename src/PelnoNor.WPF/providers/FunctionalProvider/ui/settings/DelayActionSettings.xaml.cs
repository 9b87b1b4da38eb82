/*
 * Holds the delay length as two values: Milliseconds is the text being edited, and
 * SavedMilliseconds is the committed number. Save parses the text into the saved value. Restore
 * copies the saved value back into the text. Only the saved value is written to XML.
 * DeserializeSettings loads it back, raises the SavedMilliseconds change that displays listen for,
 * and then restores the edit text.
 */
using System;
using System.ComponentModel;
using System.Windows.Controls;

namespace PelnoNor.WPF.providers.FunctionalProvider.ui.settings
{
	public partial class DelayActionSettings : UserControl, INotifyPropertyChanged
	{
		/// <summary>
		/// Committed delay. It starts at 100 and changes only through Save or DeserializeSettings.
		/// </summary>
		public int SavedMilliseconds { get; private set; } = 100;

		/// <summary>
		/// Raw edit text. It is parsed only when PendingMilliseconds is read.
		/// </summary>
		private string _Milliseconds = "100";
		public string Milliseconds { get => _Milliseconds;
			set => _Milliseconds = value; }

		public event PropertyChangedEventHandler PropertyChanged;

		public DelayActionSettings()
		{
			InitializeComponent();
		}
		
		private void OnPropertyChanged(string propertyName)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
		
		/// <summary>
		/// Writes SavedMilliseconds, not the pending text, so unsaved edits are left out of the
		/// XML.
		/// </summary>
		public string SerializeSettings()
		{
			var settings = new SerializableDelayActionSettings()
			{
				Milliseconds = SavedMilliseconds
			};

			System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(settings.GetType());
			using (var stringWriter = new Utf8StringWriter())
			using (var writer = System.Xml.XmlWriter.Create(stringWriter, new System.Xml.XmlWriterSettings { Indent = false, Encoding = System.Text.Encoding.UTF8 }))
			{
				serializer.Serialize(writer, settings);

				return stringWriter.ToString();
			}
		}

		public bool DeserializeSettings(string settings)
		{
			System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(SerializableDelayActionSettings));

			using (var stringReader = new System.IO.StringReader(settings))
			using (var reader = System.Xml.XmlReader.Create(stringReader))
			{
				SerializableDelayActionSettings deserialized;
				// Reading the whole document once first makes malformed XML throw here, which
				// turns into a false return, before any deserialization is tried.
				try
				{
					while (reader.Read());
					// The first reader is already consumed, so a fresh reader over the same string
					// is needed for CanDeserialize and Deserialize.
					using (var stringReader2 = new System.IO.StringReader(settings))
					using (var reader2 = System.Xml.XmlReader.Create(stringReader2))
					{
						if (!serializer.CanDeserialize(reader2)) return false;
						
						deserialized =
							(SerializableDelayActionSettings)serializer.Deserialize(reader2);
					}
				}
				catch (Exception)
				{
					return false;
				}

				SavedMilliseconds = deserialized.Milliseconds;
				OnPropertyChanged("SavedMilliseconds");
				// Brings the edit text in line with the value just loaded.
				Restore();

				return true;
			}
		}
		
		/// <summary>
		/// The delay the edited text gives. Empty, non-numeric or out-of-range text parses to 0,
		/// which, like a negative number, becomes the default 100. For example, "abc" and "-5"
		/// give 100 and "250" gives 250.
		/// </summary>
		public int PendingMilliseconds
		{
			get
			{
				int.TryParse(Milliseconds, out var ms);
				return ms <= 0 ? 100 : ms;
			}
		}
		
		public void Save()
		{
			// For example, the text "abc" saves 100.
			SavedMilliseconds = PendingMilliseconds;
			OnPropertyChanged("SavedMilliseconds");
		}

		public void Restore()
		{
			Milliseconds = SavedMilliseconds.ToString();
			OnPropertyChanged("Milliseconds");
		}
	}
}
