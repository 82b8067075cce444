/*
 * Adds WPF menu items and toolbar buttons for the platform commands to a host's Tools menu and
 * platform toolbar. The host supplies both controls through two getter delegates, which must be
 * set before any Merge or Add call; while a delegate is null, the calls that depend on it do
 * nothing. Each entry is built from one command id. That id selects the tooltip text and the
 * ICommand, and it also forms the icon path Resources\{id}.png, which CreateImage loads. Menu
 * entries are appended to the single menu returned for "ToolsMenu", whichever menu group is being
 * merged.
 */
namespace torneTec.FirmwareManager.Gui
{
  using System;
  using System.Collections;
  using System.Windows.Controls;
  using System.Windows.Input;
  using System.Windows.Media.Imaging;
  using torneTec.InterfaceDefinitions.PlatformManagement;

  /// <summary>
  /// Holds no state apart from the two delegates, so each call builds new controls and appends them
  /// to whatever the delegates return at that moment.
  /// </summary>
  public sealed class ResourceManager : IMenuResource, IToolbarResource
  {
    #region  public (and ctor) 

    /// <summary>
    /// Called only with the key "ToolsMenu". If the delegate is left null, or it returns null,
    /// every menu merge is a no-op.
    /// </summary>
    public Func<string, MenuItem> MenuItemGetterFunctor { get; set; }
    /// <summary>
    /// Called only with the key "toolBarPlatform", and only from AddToolbarResource for the
    /// platform toolbar id.
    /// </summary>
    public Func<string, ToolBar> ToolbarGetterFunctor { get; set; }

    #endregion  public (and ctor)

    #region  private

    /// <summary>
    /// Returns null when the delegate is unset or finds no menu, so every caller checks the result
    /// before adding items.
    /// </summary>
    private MenuItem GetToolsMenu()
    {
      MenuItem toolsMenu = null;
      if (MenuItemGetterFunctor != null)
      {
        toolsMenu = MenuItemGetterFunctor("ToolsMenu");
      }

      return toolsMenu;
    }

    private ToolBar GetPlatformToolbar()
    {
      ToolBar platformToolbar = null;
      if (ToolbarGetterFunctor != null)
      {
        platformToolbar = ToolbarGetterFunctor("toolBarPlatform");
      }

      return platformToolbar;
    }

    /// <summary>
    /// Maps a numeric command id to its localized tooltip string. Toolbar buttons pass arbitrary
    /// uint ids converted to int, so an id outside the six known commands falls to the default and
    /// gets an empty tooltip instead of null.
    /// </summary>
    private static string GetToolTipText(int command)
    {
      switch (command)
      {
        case (int)CommandId.RegisterPlatform:
          return Properties.Resources.ToolTipRegisterPlatform;

        case (int)CommandId.RefreshInterfaceConnections:
          return Properties.Resources.ToolTipRefreshInterfaceConnections;

        case (int)CommandId.RefreshPlatformConfiguration:
          return Properties.Resources.ToolTipRefreshPlatformConfiguration;

        case (int)CommandId.ManageRecentPlatforms:
          return Properties.Resources.ToolTipManageRecentPlatformConfiguration;

        case (int)CommandId.ClearSystem:
          return Properties.Resources.ToolTipClearSystem;

        case (int)CommandId.CreateSupportInfo:
          return Properties.Resources.ToolTipCreateSupportInfo;

        default:
          return string.Empty;
      }
    }

    /// <summary>
    /// Uses the same id set as GetToolTipText. ManageRecentPlatforms maps to the command named
    /// ManageRecentPlatformConfiguration. An unknown id returns null, which leaves the button with
    /// no command attached.
    /// </summary>
    private static ICommand GetCommand(int command)
    {
      switch (command)
      {
        case (int)CommandId.RegisterPlatform:
          return AppCommands.RegisterPlatform;
        case (int)CommandId.RefreshInterfaceConnections:
          return AppCommands.RefreshInterfaceConnections;
        case (int)CommandId.RefreshPlatformConfiguration:
          return AppCommands.RefreshPlatformConfiguration;
        case (int)CommandId.ManageRecentPlatforms:
          return AppCommands.ManageRecentPlatformConfiguration;
        case (int)CommandId.ClearSystem:
          return AppCommands.ClearSystem;
        case (int)CommandId.CreateSupportInfo:
          return AppCommands.CreateSupportInfo;

        default:
          return null;
      }
    }

    #endregion  private

    #region  IMenuResource

    /// <summary>
    /// Adding and merging behave the same: both append to the existing Tools menu, and neither
    /// creates a new menu.
    /// </summary>
    public void AddMenuResource(int menuId)
    {
      this.MergeMenuResource(menuId);
    }

    /// <summary>
    /// Each menu id appends its own fixed items to the Tools menu. Calling again with the same id
    /// appends another copy, and an id with no case adds nothing.
    /// </summary>
    public void MergeMenuResource(int menuId)
    {
      switch (menuId)
      {
        case (int)MenuId.Tools:
          if (MenuItemGetterFunctor != null)
          {
            var toolsMenu = GetToolsMenu();

            if (toolsMenu != null)
            {
              var refreshMenuItem = new MenuItem();
              refreshMenuItem.Name = "refreshPlatformsMenuItem";
              // The menu Tag holds the boxed CommandId enum value. Toolbar buttons store a uint
              // instead, so any code that reads Tag must handle both types.
              refreshMenuItem.Tag = CommandId.RefreshPlatformConfiguration;
              refreshMenuItem.ToolTip = GetToolTipText((int)CommandId.RefreshPlatformConfiguration);
              refreshMenuItem.Command = AppCommands.RefreshPlatformConfiguration;
              // The file name is the command's numeric value, not its name: an id value of 3 would
              // give Resources\3.png, the same path the matching toolbar button uses.
              string resPath = string.Format(@"Resources\{0}.png", (int)CommandId.RefreshPlatformConfiguration);
              refreshMenuItem.Icon = CreateImage(resPath);
              toolsMenu.Items.Add(refreshMenuItem);
            }
          }

          break;

        // Adds two items in this order, register and then manage recent, so they appear in that
        // sequence under any items already in the menu.
        case (int)MenuId.GroupPlatform:
          if (MenuItemGetterFunctor != null)
          {
            var toolsMenu = this.GetToolsMenu();

            if (toolsMenu != null)
            {
              var registerMenuItem = new MenuItem();
              registerMenuItem.Name = "registerMenuItem";
              registerMenuItem.Tag = CommandId.RegisterPlatform;
              registerMenuItem.ToolTip = GetToolTipText((int)CommandId.RegisterPlatform);
              registerMenuItem.Command = AppCommands.RegisterPlatform;

              string resPath = string.Format(@"Resources\{0}.png", (int)CommandId.RegisterPlatform);
              registerMenuItem.Icon = CreateImage(resPath);
              toolsMenu.Items.Add(registerMenuItem);

              var manageRecentMenuItem = new MenuItem();
              manageRecentMenuItem.Name = "manageRecentMenuItem";
              manageRecentMenuItem.Tag = CommandId.ManageRecentPlatforms;
              manageRecentMenuItem.ToolTip = GetToolTipText((int)CommandId.ManageRecentPlatforms);
              manageRecentMenuItem.Command = AppCommands.ManageRecentPlatformConfiguration;

              resPath = string.Format(@"Resources\{0}.png", (int)CommandId.ManageRecentPlatforms);
              manageRecentMenuItem.Icon = CreateImage(resPath);
              toolsMenu.Items.Add(manageRecentMenuItem);
            }
          }

          break;

        // Only the interface-connection refresh is added here; the platform-configuration refresh
        // comes from the Tools case.
        case (int)MenuId.GroupInterfaces:
          if (MenuItemGetterFunctor != null)
          {
            var toolsMenu = this.GetToolsMenu();

            if (toolsMenu != null)
            {
              var refreshMenuItem = new MenuItem();
              refreshMenuItem.Name = "refreshIFConnectionsMenuItem";
              refreshMenuItem.Tag = CommandId.RefreshInterfaceConnections;
              refreshMenuItem.ToolTip = GetToolTipText((int)CommandId.RefreshInterfaceConnections);
              refreshMenuItem.Command = AppCommands.RefreshInterfaceConnections;
              string resPath = string.Format(@"Resources\{0}.png", (int)CommandId.RefreshInterfaceConnections);
              refreshMenuItem.Icon = CreateImage(resPath);
              toolsMenu.Items.Add(refreshMenuItem);
            }
          }

          break;

        case (int)MenuId.GroupSystem:
          if (MenuItemGetterFunctor != null)
          {
            var toolsMenu = this.GetToolsMenu();

            if (toolsMenu != null)
            {
              var createSupportInfoMenuItem = new MenuItem();
              createSupportInfoMenuItem.Name = "createSupportInfoMenuItem";
              createSupportInfoMenuItem.Tag = CommandId.CreateSupportInfo;
              createSupportInfoMenuItem.ToolTip = GetToolTipText((int)CommandId.CreateSupportInfo);
              createSupportInfoMenuItem.Command = AppCommands.CreateSupportInfo;

              string resPath = string.Format(@"Resources\{0}.png", (int)CommandId.CreateSupportInfo);
              createSupportInfoMenuItem.Icon = CreateImage(resPath);
              toolsMenu.Items.Add(createSupportInfoMenuItem);
            }
          }

          break;

          // This case also targets the Tools menu, not a separate Views menu, so the clear item
          // lands beside the other platform entries.
          case (int)MenuId.Views:
            if (MenuItemGetterFunctor != null)
            {
              var toolsMenu = GetToolsMenu();

              if (toolsMenu != null)
              {
                var clearSystemMenuItem = new MenuItem();
                clearSystemMenuItem.Name = "clearSystemMenuItem";
                clearSystemMenuItem.Tag = CommandId.ClearSystem;
                clearSystemMenuItem.ToolTip = GetToolTipText((int)CommandId.ClearSystem);
                clearSystemMenuItem.Command = AppCommands.ClearSystem;
                string resPath = string.Format(@"Resources\{0}.png", (int)CommandId.ClearSystem);
                clearSystemMenuItem.Icon = CreateImage(resPath);
                toolsMenu.Items.Add(clearSystemMenuItem);
              }
            }
            break;
      }
    }
    
    /// <summary>
    /// Builds a new Image for each call, so no two controls share an Image element. A WPF element
    /// can have only one visual parent, so one Image could not serve several menu items or buttons.
    /// </summary>
    private static Image CreateImage(string resourcePath)
		{
      var image = new Image();
      
      var bmap = new BitmapImage();
      // UriSource has to be set between BeginInit and EndInit. EndInit applies the settings and
      // starts loading the bitmap from the relative path.
      bmap.BeginInit();
      bmap.UriSource = new Uri(resourcePath, UriKind.Relative);
      bmap.EndInit();
      image.Source = bmap;
      return image;
		}
    #endregion  IMenuResource

    #region  IToolbarResource

    public void AddComboBox(int buttonId, string title, int width, bool editable, ICollection initialValues)
    {
      throw new NotImplementedException();
    }

    public bool AddComboBoxItem(int buttonId, string itemText)
    {
      throw new NotImplementedException();
    }

    /// <summary>
    /// Only the platform toolbar id is handled; any other toolbarId returns without touching a
    /// toolbar.
    /// </summary>
    public void AddToolbarResource(int toolbarId, int titleId, uint[] buttonIds, System.Guid toolbarIdentifier)
    {
      if (toolbarId == (int)ToolbarId.PlatformToolbar)
      {
        if (ToolbarGetterFunctor != null)
        {
          var platformToolbar = ToolbarGetterFunctor("toolBarPlatform");

          if (platformToolbar != null)
          {
            // Buttons are appended in array order. An empty array adds nothing, and a null array
            // makes the foreach throw NullReferenceException.
            foreach (var item in buttonIds)
            {
              var button = new Button();
              string resPath = string.Format(@"Resources\{0}.png", item);
              button.Content = CreateImage(resPath);
              // Tag holds the raw uint id. Convert.ToInt32 below throws OverflowException for ids
              // above int.MaxValue.
              button.Tag = item;
              button.ToolTip = ResourceManager.GetToolTipText(Convert.ToInt32(item));
              button.Command = ResourceManager.GetCommand(Convert.ToInt32(item));
              // The name is derived from the id, for example id 5 gives "button5". Passing the
              // same id twice yields two buttons with the same name.
              button.Name = string.Format("button{0}", item);
              // A non-focusable button leaves keyboard focus where it was when clicked. WPF routed
              // commands look for their handlers starting at the focused element.
              button.Focusable = false;
              platformToolbar.Items.Add(button);
            }
          }
        }
      }
    }

    /// <summary>
    /// Supplies the fixed six-command button set for the platform toolbar: register, refresh
    /// configuration, refresh interface connections, manage recent, clear system and create support
    /// info, in that order. Other toolbar ids are ignored.
    /// </summary>
    public void AddToolbarResource2(int toolbarId, int titleId)
    {
      if (toolbarId == (int)ToolbarId.PlatformToolbar)
      {
        this.AddToolbarResource(toolbarId, titleId, new uint[] { (uint)CommandId.RegisterPlatform, (uint)CommandId.RefreshPlatformConfiguration, (uint)CommandId.RefreshInterfaceConnections, (uint)CommandId.ManageRecentPlatforms, (uint)CommandId.ClearSystem, (uint)CommandId.CreateSupportInfo }, new Guid("5469CAFD-0893-4c8a-8093-506D1E82CA75"));
      }
    }

    public bool ComboBoxContains(int buttonId, string itemText)
    {
      throw new NotImplementedException();
    }

    public bool GetComboBoxItem(int buttonId, int itemIndex, out string itemText)
    {
      throw new NotImplementedException();
    }

    public bool GetComboBoxItemCount(int buttonId, out int itemCount)
    {
      throw new NotImplementedException();
    }

    public bool GetSelectedComboBoxItem(int buttonId, out string itemText)
    {
      throw new NotImplementedException();
    }

    public bool RemoveComboBoxItem(int buttonId, string itemText)
    {
      throw new NotImplementedException();
    }

    public bool SetComboBoxItems(int buttonId, ICollection itemValues, string selectedItem)
    {
      throw new NotImplementedException();
    }

    public bool SetSelectedComboBoxItem(int buttonId, string itemText)
    {
      throw new NotImplementedException();
    }

    #endregion  IToolbarResource 
  }
}
