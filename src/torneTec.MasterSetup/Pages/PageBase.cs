/*
 * Base class for the wizard pages. All pages share one navigation position, CurrentUri, and each
 * page drives its left ModernTab from the sequence in DialogConnector.Obj.NavigationConfiguration.
 * On OnNavigatedTo a page rebuilds the tab's links and hooks a handler that pins the selection to
 * CurrentUri, so clicking a link cannot move it. Only SetNavigation and the static Goto and Set
 * helpers change CurrentUri and then the selection. The helpers reach the tab through _obj, the
 * page built last, so a page must exist before they are called.
 */
using torneTec.SetupGen.MasterSetup.DialogConfiguration;
using torneTec.SetupGen.MasterSetup.Helper.Extensions;
using Tornetec.SetupGen.Logging;
using FirstFloor.ModernUI.Windows.Controls;
using FirstFloor.ModernUI.Windows.Navigation;
using System;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace torneTec.SetupGen.MasterSetup.Pages
{
    public abstract class PageBase : UserControl
    {
        /// <summary>
        /// The PageBase constructed last; each new page replaces it, and the static navigation
        /// helpers reach the current tab only through it.
        /// </summary>
        private static PageBase _obj;
        /// <summary>
        /// Position in NavigationConfiguration that SetNavigation falls back to when CurrentUri is
        /// not among the rebuilt links; it stays 0 unless a subclass sets it.
        /// </summary>
        protected int SelectedIndex { get; set; }
        /// <summary>
        /// The URI every page's tab is held on. Each navigation helper writes it before assigning
        /// SelectedSource, so the pinning handler keeps the new value.
        /// </summary>
        internal static Uri CurrentUri;

        protected abstract ModernTab LeftMainNavigationModernTab { get; }

        public void OnFragmentNavigation(FragmentNavigationEventArgs e)
        {
        }

        public void OnNavigatedFrom(NavigationEventArgs e)
        {
            // Pairs with the attach in OnNavigatedTo, so a page that has been left stops forcing
            // its tab's selection.
            LeftMainNavigationModernTab.SelectedSourceChanged -= OnNavigatedToSelectedSourceChanged;
        }

        public void OnNavigatingFrom(NavigatingCancelEventArgs e)
        {
        }

        public void OnNavigatedTo(NavigationEventArgs e)
        {
            SetNavigation();
            LeftMainNavigationModernTab.SelectedSourceChanged += OnNavigatedToSelectedSourceChanged;
        }

        /// <summary>
        /// Puts the tab back on CurrentUri whenever its selection changes, so a clicked link does
        /// not navigate. Code that wants to move must set CurrentUri first.
        /// </summary>
        public static void OnNavigatedToSelectedSourceChanged(object sender, SourceEventArgs e)
        {
            ((ModernTab)sender).SelectedSource = CurrentUri;
        }

        protected PageBase()
        {
            _obj = this;
            // Registered on the page itself, so key presses from child controls reach OnKeyPressed
            // as the KeyDown event bubbles up, unless a child has already handled them.
            AddHandler(Keyboard.KeyDownEvent, new KeyEventHandler(OnKeyPressed));
        }

        private void OnKeyPressed(object sender, KeyEventArgs e)
        {
            //Forbid copy to Clipboard
            if ((e.Key == Key.C) && ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control))
            {
                Clipboard.Clear();
                e.Handled = true;
            }
            //Forbid reload wiping dialog optionss - optional deselectable features
            if (e.Key == Key.F5)
            {
                e.Handled = true;
            }
        }

        public static void GotoNextUri(bool pathChanged = false)
        {
            // With pathChanged the tab jumps to the second link of the rebuilt sequence instead of
            // stepping one on from the current page.
            if (pathChanged)
            {
                SetUriPath(_obj.LeftMainNavigationModernTab);
            }
            else
            {
                SetNextUri(_obj.LeftMainNavigationModernTab);
            }
        }

        public static void GotoPreviousUri()
        {
            SetPreviousUri(_obj.LeftMainNavigationModernTab);
        }

        public static void SetNavigation(ModernTab modernTab = null)
        {
            if (modernTab == null)
            {
                modernTab = _obj.LeftMainNavigationModernTab;
            }
            // Rebuilt from scratch on every call, so the tab mirrors NavigationConfiguration as it
            // is now. Each entry's Checked is reset to Visible as it is added.
            modernTab.Links.Clear();
            for (int i = 0; i < DialogConnector.Obj.NavigationConfiguration.Count(); i++)
            {
                DialogConnector.Obj.NavigationConfiguration[i].Checked = Visibility.Visible;
                modernTab.Links.Add(DialogConnector.Obj.NavigationConfiguration[i]);
            }
            // The page shown stays selected where the new sequence still holds it (so Next moves on
            // from it), else the sequence's first. CurrentUri is set before SelectedSource so the
            // selection handler, if attached, keeps the new URI instead of snapping back to the old one.
            if (!modernTab.Links.Any(l => l.Source == CurrentUri))
            {
                // Fallback when CurrentUri is not among the links, for example while it is still
                // unset: the entry at _obj.SelectedIndex becomes current. That index must lie
                // inside NavigationConfiguration.
                CurrentUri = DialogConnector.Obj.NavigationConfiguration[_obj.SelectedIndex].Source;
            }
            modernTab.SelectedSource = CurrentUri;
        }

        private static void setNavigationIndex(ModernTab modernTab, int index)
        {
            // Reads ModernTab's non-public linkList field by reflection to reach the ListBox that
            // shows the links. If the field is not found, nothing changes.
            var fieldInfo = typeof(ModernTab).GetField("linkList", BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            if (fieldInfo != null)
            {
                var linkListBox = fieldInfo.GetValue(modernTab) as ListBox;
                var allCheckBoxes = linkListBox.GetAllChilds<CheckBox>();
                for (var i = 0; i < allCheckBoxes.Count; i++)
                {
                    // Shows the CheckBoxes before index and hides the rest. With index 3 the first
                    // three stay visible and all from the fourth on are hidden; index -1 hides
                    // every one.
                    allCheckBoxes[i].Visibility = i < index ? Visibility.Visible : Visibility.Hidden;
                }
            }
        }

        public static void SetUriPath(ModernTab currentTab)
        {
            if (currentTab != null)
            {
                var currentUri = currentTab.SelectedSource;
                try
                {
                    SetNavigation(currentTab);
                    // Jumps to the second link. With fewer than two links, ToArray()[1] throws
                    // IndexOutOfRangeException, and the catch puts back the selection saved above.
                    CurrentUri = currentTab.Links.ToArray()[1].Source;
                    currentTab.SelectedSource = CurrentUri;
                    // After each layout pass, finds the selected page's position in
                    // NavigationConfiguration and passes it to setNavigationIndex. Check boxes
                    // then show only on the entries before the current one.
                    currentTab.LayoutUpdated += (sender, args) =>
                    {
                        var allButtons = DialogConnector.Obj.NavigationConfiguration.ToList();
                        var button = allButtons.FirstOrDefault(ee => ee.Source == currentTab.SelectedSource);
                        var index = allButtons.IndexOf(button);
                        setNavigationIndex(currentTab, index);
                    };
                }
                catch (IndexOutOfRangeException exception)
                {
                    Logger.Instance.LogWarningMessage(exception.Message);
                    CurrentUri = currentUri;
                    currentTab.SelectedSource = CurrentUri;
                }
                catch (Exception e)
                {
                    Logger.Instance.LogErrorException(e);
                    CurrentUri = currentUri;
                    currentTab.SelectedSource = CurrentUri;
                }
            }
        }

        public static void SetNextUri(ModernTab currentTab)
        {
            if (currentTab != null)
            {
                // Saved before the rebuild so either catch can return the tab to the page it
                // showed.
                var currentUri = currentTab.SelectedSource;
                try
                {
                    SetNavigation(currentTab);
                    var currentLink = currentTab.Links.FirstOrDefault(e => e.Source == CurrentUri);
                    // IndexOf gives -1 when CurrentUri has no link, so the step lands on 0, the
                    // first link. With links A, B, C and CurrentUri B the result is 2, so C
                    // becomes current.
                    var currentIndex = Array.IndexOf(currentTab.Links.ToArray(), currentLink) + 1;
                    // On the last link the index equals Count; with three links, 3 is not less
                    // than 3, so the tab stays where it is.
                    if (currentTab.Links.Count > currentIndex)
                    {
                        CurrentUri = currentTab.Links.ToArray()[currentIndex].Source;
                        currentTab.SelectedSource = CurrentUri;
                    }
                }
                catch (IndexOutOfRangeException exception)
                {
                    Logger.Instance.LogWarningMessage(exception.Message);
                    CurrentUri = currentUri;
                    currentTab.SelectedSource = CurrentUri;
                }
                catch (Exception e)
                {
                    Logger.Instance.LogErrorException(e);
                    CurrentUri = currentUri;
                    currentTab.SelectedSource = CurrentUri;
                }
            }
        }

        public static void SetPreviousUri(ModernTab currentTab)
        {
            if (currentTab != null)
            {
                var currentUri = currentTab.SelectedSource;
                try
                {
                    // Unlike SetNextUri, this does not rebuild the links first; the step uses the
                    // tab's links as they are.
                    var currentLink = currentTab.Links.FirstOrDefault(e => e.Source == CurrentUri);
                    var currentIndex = Array.IndexOf(currentTab.Links.ToArray(), currentLink);
                    // On the first link, currentIndex - 1 is -1, and if CurrentUri is not found it
                    // is -2. Either way the array access throws IndexOutOfRangeException, and the
                    // catch keeps the tab on the page it held.
                    CurrentUri = currentTab.Links.ToArray()[currentIndex - 1].Source;
                    currentTab.SelectedSource = CurrentUri;
                }
                catch (IndexOutOfRangeException exception)
                {
                    Logger.Instance.LogWarningMessage(exception.Message);
                    CurrentUri = currentUri;
                    currentTab.SelectedSource = CurrentUri;
                }
                catch (Exception e)
                {
                    Logger.Instance.LogErrorException(e);
                    CurrentUri = currentUri;
                    currentTab.SelectedSource = CurrentUri;
                }
            }
        }
    }
}
