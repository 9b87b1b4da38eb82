using System;
using System.Diagnostics;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using log4net;
using PelnoNor.Devices;
using PelnoNor.Localization;
using PelnoNor.Providers;
using PelnoNor.Providers.Actions;
using PelnoNor.Providers.UI;
using PelnoNor.WPF.providers.WindowsProvider.ui.settings;
using PelnoNor.WPF.providers.WindowsProvider.ui.smallDisplays;
using WPFLocalizeExtension.Extensions;
using Action = PelnoNor.Providers.Actions.Action;

namespace PelnoNor.WPF.providers.WindowsProvider.actions
{
    /// <summary>
    /// Action that runs the configured command through a hidden cmd.exe and shows its combined
    /// output in the settings panel.
    /// </summary>
    public class CommandPromptCommandAction : Action
    {
        private readonly CommandPromptCommandActionFactory _factory;
        private readonly WindowsProvider _provider;
        
        private readonly CommandPromptCommandActionSettings _commandPromptCommandActionSettings = new CommandPromptCommandActionSettings();
        public override UserControl Settings => _commandPromptCommandActionSettings;

        private readonly CommandPromptCommandActionSmallDisplay _smallDisplay;

        public override IActionFactory Factory => _factory;
        public override IProvider Provider => _provider;
        public override LocalizableString Name { get; }
        public override LocalizableString Description { get; }
        public override ProviderIcon ProviderIcon { get; }
        public override UserControl SmallDisplay => _smallDisplay;

        public CommandPromptCommandAction(CommandPromptCommandActionFactory factory, WindowsProvider provider)
        {
            _factory = factory;
            _provider = provider;
            Name = _factory.Name;
            Description = _factory.Description;
            ProviderIcon = provider.Icon?.Copy();

            // The small display is built on the same settings control, so both show the same
            // command and output.
            _smallDisplay = new CommandPromptCommandActionSmallDisplay(_commandPromptCommandActionSettings);
        }

        /// <summary>
        /// Returns false when the stored settings cannot be read; the factory then discards the
        /// action.
        /// </summary>
        public bool LoadSettings(string settings)
        {
            return _commandPromptCommandActionSettings.DeserializeSettings(settings);
        }

        public override string GetSettings()
        {
            return _commandPromptCommandActionSettings.SerializeSettings();
        }

        public override bool Execute(IDevice device)
        {
            string processed;
            
            using var process = new Process
            {
                StartInfo =
                {
                    UseShellExecute = false,
                    CreateNoWindow = true,
                    FileName = "cmd.exe",
                    Arguments = "/C < NUL " + _commandPromptCommandActionSettings.SavedCommand,
                    RedirectStandardOutput = true,
                    RedirectStandardError = true
                }
            };

            var outputBuilder = new StringBuilder();
            var errorBuilder = new StringBuilder();

            process.OutputDataReceived += (_, args) =>
            {
                // Data is null on the final event when the stream closes, so each line is prefixed
                // with a newline and the trailing blank is trimmed off below.
                outputBuilder.Append(Environment.NewLine + args.Data);
            };

            process.ErrorDataReceived += (_, args) =>
            {
                errorBuilder.Append(Environment.NewLine + args.Data);
            };

            process.Start();
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
            // Both streams are read asynchronously before waiting, so a full output pipe cannot
            // block the child while this thread waits on it.
            process.WaitForExit();

            process.CancelOutputRead();
            process.CancelErrorRead();

            // Trimming removes the leading newline added by the first Append; for lines "a" and
            // "b" the builder holds "\r\na\r\nb" and this gives "a\r\nb".
            var output = outputBuilder.ToString().Trim('\r', '\n');
            var error = errorBuilder.ToString().Trim('\r', '\n');

            // If both streams are empty, processed is the empty string; when both have text, they
            // are separated by a blank line.
            if (output.Equals(""))
            {
                processed = error;
            }else if (error.Equals(""))
            {
                processed = output;
            }
            else
            {
                processed = output + "\n\n" + error;
            }
            
            // The output is set through the dispatcher because this method may run off the UI
            // thread; Invoke blocks until the text is set.
            Application.Current.Dispatcher.Invoke(() =>
            {
                _commandPromptCommandActionSettings.SetOutputText(processed);
            });
            
            return true;
        }

        /// <summary>
        /// Runs the same steps as Execute on the current, possibly unsaved, command.
        /// </summary>
        public override bool ExecuteUnsaved(IDevice device)
        {
            string processed;
            
            using var process = new Process
            {
                StartInfo =
                {
                    UseShellExecute = false,
                    CreateNoWindow = true,
                    FileName = "cmd.exe",
                    Arguments = "/C < NUL " + _commandPromptCommandActionSettings.Command,
                    RedirectStandardOutput = true,
                    RedirectStandardError = true
                }
            };

            var outputBuilder = new StringBuilder();
            var errorBuilder = new StringBuilder();

            process.OutputDataReceived += (_, args) =>
            {
                outputBuilder.Append(Environment.NewLine + args.Data);
            };

            process.ErrorDataReceived += (_, args) =>
            {
                errorBuilder.Append(Environment.NewLine + args.Data);
            };

            process.Start();
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
            process.WaitForExit();

            process.CancelOutputRead();
            process.CancelErrorRead();

            var output = outputBuilder.ToString().Trim('\r', '\n');
            var error = errorBuilder.ToString().Trim('\r', '\n');

            if (output.Equals(""))
            {
                processed = error;
            }else if (error.Equals(""))
            {
                processed = output;
            }
            else
            {
                processed = output + "\n\n" + error;
            }
            
            Application.Current.Dispatcher.Invoke(() =>
            {
                _commandPromptCommandActionSettings.SetOutputText(processed);
            });
            
            return true;
        }

        public override void SaveSettings()
        {
            _commandPromptCommandActionSettings.Save();
        }

        public override void RestoreSaved()
        {
            _commandPromptCommandActionSettings.Restore();
        }

        /// <summary>
        /// Only the small display is disposed here; repeated calls return early.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (Disposed)
                return;
            if (disposing)
                _smallDisplay.Dispose();
            Disposed = true;
        }
    }
}
