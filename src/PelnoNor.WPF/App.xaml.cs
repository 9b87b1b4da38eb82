/*
 * Makes the program run as a single copy and sets up its logging, crash reports and window at
 * startup. A named mutex detects an already running copy; a later copy asks the first one over a
 * named pipe to show its window, then shuts down. The first copy reports unhandled exceptions,
 * listens on that pipe, applies the saved language and opens the main window. On exit, that copy
 * turns each connected device that supports the colour command to black.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Security.Principal;
using System.Threading;
using System.Windows;
using CrashReporterDotNET;
using log4net;
using PelnoNor.WPF.utils;
using WPFLocalizeExtension.Engine;

namespace PelnoNor.WPF
{
    public partial class App : Application
    {
        private static readonly ILog Log = LogManager.GetLogger("App");

        private static ReportCrash _reportCrash;

        private readonly string _instancePipeName = "{NorviNix_22D4DFAC-4F8A-45F2-A05D-D3035CB61871}";
        /// <summary>
        /// Passing true asks for ownership at creation, so the first copy already holds the mutex
        /// before the check in startup.
        /// </summary>
        private readonly Mutex _instanceMutex = new Mutex(true, "{NorviNix_FA8FB9D0-9F86-4742-90C1-2CEFC4291865}");

        /// <summary>
        /// Set once during startup and read again on exit to decide whether this copy owns the
        /// devices.
        /// </summary>
        private bool _isOtherInstanceRunning;

        private void AppStartup(object sender, StartupEventArgs e)
        {
            // Apply log configuration
            log4net.Config.XmlConfigurator.Configure(Application.GetResourceStream(new Uri("pack://application:,,,/log4net.config"))?.Stream);

            // Any of these exceptions leaves the flag false, so startup carries on as the first
            // copy.
            try
            {
                // A zero timeout makes this a non-blocking test: it succeeds at once for the
                // owning copy and fails while another process holds the mutex.
                _isOtherInstanceRunning = !_instanceMutex.WaitOne(TimeSpan.Zero, true);
            }
            catch (ObjectDisposedException)
            {
            }
            catch (ArgumentOutOfRangeException)
            {
            }
            catch (AbandonedMutexException)
            {
            }
            catch (InvalidOperationException)
            {
            }

            if (_isOtherInstanceRunning)
            {
                Log.Info("Opening existing instance.");
                var client = new SingleInstancePipeClient();
                client.CallOpenApplication(_instancePipeName);
                // Returning right after the shutdown request keeps the rest of startup from
                // running in this copy.
                Current.Shutdown();
                return;
            }

            Log.Info("Application started.");

            // Event handler to log unhandled exceptions
            AppDomain.CurrentDomain.UnhandledException += CurrentDomainOnUnhandledException;

            // Crash report setup
            _reportCrash = new ReportCrash("support@product.example")
            {
                Silent = true,
                ShowScreenshotTab = true,
                IncludeScreenshot = false
            };
            // Reports that earlier failed to send are retried here while the reporter is still in
            // silent mode.
            _reportCrash.RetryFailedReports();

            // Setup a handler for calls from other instances
            var pipeServer = new SingleInstancePipeServer();
            pipeServer.OpenApplicationRequested += (o, args) =>
                Current.Dispatcher.BeginInvoke(new Action(() => (Current.MainWindow as MainWindow)?.ShowWindow()));
            pipeServer.ListenToInstanceCalls(_instancePipeName);

            // Start the main window
            var configManager = ConfigManager.Instance;
            // The saved language is set before the window builds its pages, so they open in it
            // (their labels follow later changes); the settings page falls back to English the same way.
            LocalizeDictionary.Instance.SetCurrentThreadCulture = true;
            LocalizeDictionary.Instance.Culture = new CultureInfo(configManager.ConfigModel.ApplicationSettings.Language ?? "en-US");
            var mainWindow = new MainWindow();
            if (configManager.ConfigModel.ApplicationSettings.StartMinimized)
            {
                Log.Info("Starting window in minimized state.");
                mainWindow.WindowState = WindowState.Minimized;
            }

            // Minimizing is set before this call so the window starts in the saved state.
            mainWindow.OnStartup();
        }

        private static void CurrentDomainOnUnhandledException(object sender, UnhandledExceptionEventArgs unhandledExceptionEventArgs)
        {
            SendReport((Exception) unhandledExceptionEventArgs.ExceptionObject);
        }

        private void AppExit(object sender, ExitEventArgs e)
        {
            // A second copy leaves the devices to the first one.
            if (_isOtherInstanceRunning)
                return;

            // If connected to a device then reset colour to black when exitting
            var setColorCapableDevices = DeviceManager.Instance.ConnectedDevices.Where(d => d.HasCommand("SetColorCommand"));
            foreach (var setColorCapableDevice in setColorCapableDevices)
            {
                setColorCapableDevice.SendCommand("SetColorCommand", new SetColorCommandArgs(System.Windows.Media.Colors.Black, 255));
            }
        }

        private static void SendReport(Exception exception)
        {
            // Exceptions raised before the reporter is created at startup are not sent.
            if (_reportCrash == null)
                return;
            // Silent mode is switched off so that crashes show the reporter's dialog.
            _reportCrash.Silent = false;
            _reportCrash.Send(exception);
        }
    }
}
