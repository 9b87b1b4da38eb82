/*
 * Keeps the sidebar's tab and device selections in step with the page the page manager shows. The
 * device list is rebuilt from the device manager's connected and then disconnected devices, each
 * paired with its trigger action count, whenever either collection or any trigger action list
 * changes. Clicks on the logo, a tab or a device set the page and clear the other list's
 * selection. PageChanged events raised elsewhere move the selections to match the new page. Each
 * update replaces the lists rather than editing them, so bindings learn of changes only through
 * PropertyChanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using PelnoNor.Localization;
using Tomlyn;
using WPFLocalizeExtension.Extensions;

namespace PelnoNor.WPF.controls {
  // Sidebar for the application.
  public partial class SideBar : INotifyPropertyChanged {
    public List<Tab> Tabs { get; }
    public bool HasDevice { get; private set; }

    public List<DeviceWithActionCount> SidebarDeviceList { get; private set; } = new List<DeviceWithActionCount>();

    public event PropertyChangedEventHandler PropertyChanged;

    private readonly PageManager _pageManager = PageManager.Instance;
    private readonly DeviceManager _deviceManager = DeviceManager.Instance;
    private readonly TriggerManager _triggerManager = TriggerManager.Instance;

    public SideBar() {
      _pageManager.PageChanged += OnExternalPageChange;
      Tabs = new List<Tab>() {
        new Tab(
            "BookIcon",
            "BookIconBold",
            new LocalizableString(new LocExtension("NorviNix:localization.AlvonixLoc:Sidebar.RecipesTabTitle")),
            _pageManager.RecipePageTitlePanel),
        new Tab(
            "CodeIcon",
            "CodeIconBold",
            new LocalizableString(new LocExtension("NorviNix:localization.AlvonixLoc:Sidebar.ProvidersTabTitle")),
            _pageManager.ProviderPageTitlePanel),
        new Tab(
            "SettingsIcon",
            "SettingsIconBold",
            new LocalizableString(new LocExtension("NorviNix:localization.AlvonixLoc:Sidebar.SettingsTabTitle")),
            _pageManager.SettingsPageTitlePanel),
        new Tab(
            "MessageIcon",
            "MessageIconBold",
            new LocalizableString(new LocExtension("NorviNix:localization.AlvonixLoc:Sidebar.HelpTabTitle")),
            _pageManager.HelpPageTitlePanel),
      };

      // Tabs is filled before this call so the XAML bindings can read it, since no change notice
      // is raised for it.
      InitializeComponent();

      // This must follow InitializeComponent because UpdateDeviceList reads DeviceList, which
      // InitializeComponent creates.
      UpdateDeviceList();

      _deviceManager.ConnectedDevices.CollectionChanged += OnConnectedDevicesChanged;
      _deviceManager.DisconnectedDevices.CollectionChanged += OnDisconnectedDevicesChanged;
      // Only the action lists present now are hooked here; lists added later are hooked in
      // OnTriggerListChanged.
      foreach (var kvp in _triggerManager.TriggerActionLists) {
        kvp.Value.CollectionChanged += OnTriggerActionListChanged;
      }

      _triggerManager.TriggerActionLists.CollectionChanged += OnTriggerListChanged;
    }

    private void OnPropertyChanged(string propertyName) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

    private void OnConnectedDevicesChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e) => UpdateDeviceList();

    private void OnDisconnectedDevicesChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e) => UpdateDeviceList();

    private void UpdateDeviceList() {
      // The old list is copied before it is replaced, so the old selected index can still be
      // turned into a device.
      var oldList = new List<DeviceWithActionCount>(SidebarDeviceList);
      var oldIndex = DeviceList.SelectedIndex;

      // Connected devices come first, so a device's index shifts when it moves between the two
      // collections.
      SidebarDeviceList = _deviceManager.ConnectedDevices.Concat(_deviceManager.DisconnectedDevices)
                                        .Select(d => new DeviceWithActionCount(d, _triggerManager.GetDeviceActionCount(d)))
                                        .ToList();
      OnPropertyChanged(nameof(SidebarDeviceList));

      HasDevice = SidebarDeviceList.Any();
      OnPropertyChanged(nameof(HasDevice));

      // An index of -1 means nothing was selected, so there is no selection to carry over.
      if (oldIndex == -1) {
        return;
      }

      var oldDevice = oldList[oldIndex].Device;
      // The rebuilt list holds new wrappers, so the old selection is found again by UniqueString;
      // for example, a device at index 0 that disconnects moves to the end and is reselected
      // there.
      var newDeviceWithActionCount = SidebarDeviceList.FirstOrDefault(d => d.Device.UniqueString == oldDevice.UniqueString);
      // If the device is in neither collection, the selection is cleared and the default page is
      // shown.
      if (newDeviceWithActionCount == null) {
        DeviceList.SelectedIndex = -1;
        _pageManager.SetPage(_pageManager.DefaultPageInstance);
        return;
      } else {
        DeviceList.SelectedIndex = SidebarDeviceList.IndexOf(newDeviceWithActionCount);
        // The device page is rebuilt only when the Disabled flag has changed; otherwise the open
        // page is kept.
        if (oldDevice.Disabled != newDeviceWithActionCount.Device.Disabled) {
          _pageManager.SetPage(new PelnoNor.WPF.pages.DevicePage(newDeviceWithActionCount.Device));
        }
      }
    }

    /// <summary>
    /// Removing the handler before adding it leaves each list with one handler, whether it was
    /// hooked before or is new.
    /// </summary>
    private void OnTriggerListChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e) {
      foreach (var kvp in _triggerManager.TriggerActionLists) {
        kvp.Value.CollectionChanged -= OnTriggerActionListChanged;
        kvp.Value.CollectionChanged += OnTriggerActionListChanged;
      }

      UpdateActionCounts();
    }

    private void OnTriggerActionListChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e) => UpdateActionCounts();

    /// <summary>
    /// Only the counts are recomputed; order and devices stay the same, so the old selected index
    /// is still valid and is written back after the new list is published.
    /// </summary>
    private void UpdateActionCounts() {
      var oldList = new List<DeviceWithActionCount>(SidebarDeviceList);
      var oldIndex = DeviceList.SelectedIndex;

      SidebarDeviceList = oldList.Select(d => new DeviceWithActionCount(d.Device, _triggerManager.GetDeviceActionCount(d.Device)))
                                 .ToList();
      OnPropertyChanged(nameof(SidebarDeviceList));

      HasDevice = SidebarDeviceList.Any();
      OnPropertyChanged(nameof(HasDevice));

      DeviceList.SelectedIndex = oldIndex;
    }

    private void OnDeviceSelect(object sender, MouseButtonEventArgs e) {
      if (e.ChangedButton != MouseButton.Left) {
        return;
      }

      // The clicked item's Tag carries its bound wrapper; clicks without one are ignored.
      if ((sender as ContentControl).Tag is not DeviceWithActionCount deviceWithActionCount) {
        return;
      }

      TabList.SelectedIndex = -1;
      // IndexOf finds the wrapper by reference, which works because the Tag came from the current
      // list.
      DeviceList.SelectedIndex = SidebarDeviceList.IndexOf(deviceWithActionCount);
      _pageManager.SetPage(new PelnoNor.WPF.pages.DevicePage(deviceWithActionCount.Device));
    }

    private void OnTabSelect(object sender, MouseButtonEventArgs e) {
      if (e.ChangedButton != MouseButton.Left) {
        return;
      }

      if ((sender as ContentControl).Tag is not Tab newTab) {
        return;
      }

      DeviceList.SelectedIndex = -1;
      TabList.SelectedIndex = Tabs.IndexOf(newTab);
      // A tab without a page only changes the selection.
      if (newTab.Page == null) {
        return;
      }

      _pageManager.SetPage(newTab.Page);
    }

    private void OnLogoClick(object sender, MouseButtonEventArgs e) {
      if (e.ChangedButton != MouseButton.Left) {
        return;
      }

      DeviceList.SelectedIndex = -1;
      TabList.SelectedIndex = -1;
      _pageManager.SetPage(_pageManager.DefaultPageInstance);
    }

    /// <summary>
    /// Runs for every page change, including those this control starts, and keeps both lists in
    /// step with the page now shown.
    /// </summary>
    private void OnExternalPageChange(object sender, DisposableUserControl e) {
      switch (e) {
        case PelnoNor.WPF.pages.DevicePage _: {
          TabList.SelectedIndex = -1;
          // Unlike UpdateDeviceList, this matches the device by reference; if no match is found,
          // the device selection is left as it was.
          var deviceWithActionCount = SidebarDeviceList.FirstOrDefault(d => d.Device == ((PelnoNor.WPF.pages.DevicePage)e).Device);
          if (deviceWithActionCount != null) {
            DeviceList.SelectedIndex = SidebarDeviceList.IndexOf(deviceWithActionCount);
          }
          break;
        }
        case PelnoNor.WPF.pages.DefaultPage _: {
          DeviceList.SelectedIndex = -1;
          TabList.SelectedIndex = -1;
          break;
        }
        case TitlePanel panel: {
          // Only title panels that wrap a provider, recipe or settings page move the tab
          // selection, which is found by comparing each tab's panel with the new page by
          // reference.
          if (panel.PanelContent is PelnoNor.WPF.pages.ProviderPage or PelnoNor.WPF.pages.RecipePage or PelnoNor.WPF.pages.SettingsPage) {
            DeviceList.SelectedIndex = -1;
            var tab = Tabs.FirstOrDefault(tab => tab.Page == e);
            if (tab != null) {
              TabList.SelectedIndex = Tabs.IndexOf(tab);
            }
          }
          break;
        }
      }
    }
  }
}
