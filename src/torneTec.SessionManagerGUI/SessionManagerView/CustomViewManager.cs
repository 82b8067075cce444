/*
 * Puts the custom configuration editors of an installation set into tabs of a given TabControl,
 * replacing the tabs it added for the previous set. Only tabs this class created are tracked and
 * removed, so other tabs of the control stay. Editors that cannot be shown are skipped and written
 * to the log.
 */
using torneTec.SessionManagerInterfaces;
using torneTec.SessionManagerInterfaces.Plugins;
using torneTec.SessionManagerGUI.UserMessages;
using System.Collections.Generic;
using System.Windows.Controls;

namespace torneTec.SessionManagerGUI.SessionManagerView
{
    internal class CustomViewManager
    {
        /// <summary>
        /// Tabs added by the last call; each call must pass the same TabControl for these to be
        /// removed from it again.
        /// </summary>
        private List<TabItem> customTabItems = new List<TabItem>();

        internal void AdaptCustomViewsForInstallationSet(IInstallationSet instSet, TabControl tabControl)
        {
            foreach(TabItem tabItem in this.customTabItems)
            {
                tabControl.Items.Remove( tabItem );
                // Clearing the content releases the editor control from the old tab so it can be
                // placed in a new tab later, since a WPF element can have only one logical parent.
                tabItem.Content = null;
            }
            this.customTabItems.Clear();
            
            // A set that does not implement ISessionManagerUI, or has no configurations, ends with
            // no custom tabs.
            ISessionManagerUI ui = instSet as ISessionManagerUI;
            if(ui != null)
            {
                if(ui.CustomConfigurations != null)
                {
                    List<ICustomConfigurator> configurators = new List<ICustomConfigurator>(ui.CustomConfigurations);
                    foreach ( ICustomConfigurator configurator in configurators )
                    {
                        UserControl uc = configurator as UserControl;
                        if ( uc != null )
                        {
                            if ( !string.IsNullOrEmpty( configurator.DisplayName ) )
                            {
                                TabItem tabItem = new TabItem();
                                tabItem.Content = uc;
                                tabItem.Header = configurator.DisplayName;
                                tabControl.Items.Add( tabItem );
                                this.customTabItems.Add( tabItem );
                            }
                            else
                            {
                                MessageHandler.Instance.WriteToLog( instSet.DisplayName + ": Custom Editor is not presented as the display name is null or empty.", true );
                            }
                        }
                        else
                        {
                            MessageHandler.Instance.WriteToLog( instSet.DisplayName + ": Custom Editor is not presented as the custom configurator is not a user control.", true );
                        }
                    }
                }
            }
        }
    }
}
