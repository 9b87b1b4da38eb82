using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using PelnoNor.WPF.controls;
using PelnoNor.WPF.pages;

namespace PelnoNor.WPF
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : INotifyPropertyChanged
    {
        public UserControl CurrentView { get; private set; }

        public bool WindowClosing = false;

        public event PropertyChangedEventHandler PropertyChanged;

        public void OnStartup()
        {
            // A minimized start goes straight to the tray; resetting to Normal first makes a later
            // Show open the window unminimized.
            if (WindowState == WindowState.Minimized)
            {
                WindowState = WindowState.Normal;
                Hide();
            }
            else
            {
                Show();
            }
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            // Only a close with WindowClosing set really ends the window and disposes the tray
            // icon; others are cancelled and only hide it.
            if (WindowClosing)
            {
                TrayIcon.Dispose();
                base.OnClosing(e);
            }
            else
            {
                e.Cancel = true;
                Hide();
            }
        }
        
        private void AltF4Close(object sender, KeyEventArgs e)
        {
            if (e == null || e.Key != Key.System || e.SystemKey != Key.F4)
                return;
            e.Handled = true;
            // WindowClosing must be set before Close so OnClosing lets this close through.
            WindowClosing = true;
            Close();
        }

        protected void OnPropertyChanged(string propertyName)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Brings the window back from the tray or the taskbar.
        /// </summary>
        public void ShowWindow()
        {
            Show();
            if (WindowState == WindowState.Minimized)
            {
                WindowState = WindowState.Normal;
            }

            Activate();
        }

        private void OnTrayIconClick(object sender, RoutedEventArgs e)
        {
            ShowWindow();
        }

        public void SetCurrentView(UserControl view)
        {
            CurrentView = view;
            OnPropertyChanged("CurrentView");
        }

        public MainWindow()
        {
            // PageManager needs this window before its Instance is read.
            PageManager.Initialize(this);
            CurrentView = PageManager.Instance.DefaultPageInstance;

            RecipeManager recipeManager = RecipeManager.Instance;

            DeviceManager deviceManager = DeviceManager.Instance;

            ProviderManager providerManager = ProviderManager.Instance;

            TriggerManager triggerManager = TriggerManager.Instance;

            this.KeyDown += AltF4Close;

            InitializeComponent();

            TrayIcon.IconSource = new BitmapImage(new Uri("pack://application:,,,/NorviNix.ico"));
            TrayIcon.TrayLeftMouseUp += OnTrayIconClick;
            // The icon is otherwise made when the window is first loaded, which a start in the
            // tray never does.
            TrayIcon.ForceCreate(false);
        }
    }
}
