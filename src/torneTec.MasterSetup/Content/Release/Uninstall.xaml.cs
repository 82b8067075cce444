/*
 * Progress page shown while an uninstallation runs. On arrival it starts a slideshow driven by a
 * ten-second DispatcherTimer over the files in Resources\Images below the application folder. It
 * subscribes to the shared DialogConnector's step-description, finished and disable-abort events,
 * and disables the main window's close button. Step descriptions are copied on the UI thread into
 * its own view model and, when present, the help view model. Leaving clears the slide and stops
 * the timer. The static _obj points at the most recently constructed page, which is how BtnAbort
 * reaches its abort button.
 */
using System;
using System.CodeDom.Compiler;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using Tornetec.SetupGen.Logging;
using torneTec.SetupGen.MasterSetup.Base.Events;
using torneTec.SetupGen.MasterSetup.DialogConfiguration;
using torneTec.SetupGen.MasterSetup.Helper.Extensions;
using torneTec.SetupGen.MasterSetup.ViewModels;
using FirstFloor.ModernUI.Windows;
using FirstFloor.ModernUI.Windows.Navigation;

namespace torneTec.SetupGen.MasterSetup.Content.Release
{
    /// <summary>
    /// Interaction logic for Uninstall.xaml
    /// </summary>
    public partial class Uninstall : ContentBase, IContent
    {
        #region Private fields

        /// <summary>
        /// Set at the end of each constructor run, so it always refers to the latest instance.
        /// </summary>
        private static Uninstall _obj;
        /// <summary>
        /// Index into imageInfos of the slide currently shown, reset to 0 on each arrival.
        /// </summary>
        private int ctr;
        private readonly FileInfo[] imageInfos;
        private DispatcherTimer timer;
        private readonly DirectoryInfo _imageSlidePath = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory + @"\Resources\Images\");
        /// <summary>
        /// Pixel size of the first image decoded. It stays 0 until then, and every later image is
        /// compared against it.
        /// </summary>
        private int _imageHight;
        private int _imageWidth;

        #endregion
        #region Public properties

        /// <summary>
        /// Null until a page has been constructed.
        /// </summary>
        public static Button BtnAbort
        {
            get => _obj?.AbortButton;
        }

        #endregion

     
        public Uninstall()
        {
            if (_imageSlidePath.Exists)
            {
                // Every file in the folder becomes a slide, whatever its type (one that no decoder
                // reads is skipped when its turn comes), and GetFiles guarantees no order. When
                // the folder is missing, imageInfos stays null and the slideshow does nothing.
                imageInfos = _imageSlidePath.GetFiles();
            }
            InitializeComponent();
            DataContext = new UninstallViewModel();
            _obj = this;
        }

        /// <summary>
        /// Needs OnNavigatedTo to have run first, because timer is created there.
        /// </summary>
        public void OnNavigatedFrom(NavigationEventArgs e)
        {
            StopSlideShow();
            timer.Tick -= timer_Tick;
            timer.Stop();
        }

        public void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);
            HelpViewModel.InstallVisible = Visibility.Visible;
            // Each arrival starts again at the first file with a fresh timer.
            ctr = 0;
            timer = new DispatcherTimer();
            timer.Tick += timer_Tick;
            // Ten seconds per slide. The first slide is shown at once by the PlaySlideShow call
            // below rather than waiting for the first tick.
            timer.Interval = new TimeSpan(0, 0, 10);
            timer.Start();
            PlaySlideShow(ctr);

            App.NotifyIcon.SetLongText(Properties.Resources.A_torneTec_deinstallation_is_running);
            DialogConnector.Obj.InstallationStepDescriptionChanged += OnInstallationStepDescriptionChanged;
            DialogConnector.Obj.InstallationFinished += OnInstallationFinished;
            // Abort starts enabled only when the run mode is not Uninstallation.
            AbortButton.IsEnabled =
                !(DialogConnector.Obj.RunMode == Base.Enums.InstallStateEnum.Uninstallation);
            MainWindow.CloseButton.IsEnabled = false;
            // The event may arrive off the UI thread, so the handler marshals there before
            // disabling abort, close and the first tray menu item. OnInstallationFinished later
            // re-enables that menu item.
            DialogConnector.Obj.DisableAbort += (sender, args) =>
            {
                if (Dispatcher.Thread.Equals(Thread.CurrentThread))
                {
                    AbortButton.IsEnabled = false;
                    MainWindow.CloseButton.IsEnabled = false;
                    App.NotifyIcon.ContextMenu.MenuItems[0].Enabled = false;

                }
                else
                {
                    Dispatcher.Invoke(() =>
                    {
                        AbortButton.IsEnabled = false;
                        MainWindow.CloseButton.IsEnabled = false;
                        App.NotifyIcon.ContextMenu.MenuItems[0].Enabled = false;
                    });
                }
            };
        }

        /// <summary>
        /// Runs directly when already on the UI thread and otherwise through Dispatcher.Invoke,
        /// because the view models are bound to UI controls.
        /// </summary>
        private void OnInstallationStepDescriptionChanged(object sender, ValueEventArgs e)
        {
            if (Dispatcher.Thread.Equals(Thread.CurrentThread))
            {
                ((UninstallViewModel)DataContext).__InstallText = e.Value.ToString();
                if (HelpViewModel.Obj != null)
                {
                    HelpViewModel.InstallText = e.Value.ToString();
                }

            }
            else
            {
                Dispatcher.Invoke(() =>
                {
                    ((UninstallViewModel)DataContext).__InstallText = e.Value.ToString();
                    if (HelpViewModel.Obj != null)
                    {
                        HelpViewModel.InstallText = e.Value.ToString();
                    }

                });
            }
        }
        /// <summary>
        /// Advances and wraps the index. With three files, ctr goes 0, 1, 2, 0 and so on.
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            if (imageInfos == null || imageInfos.Length == 0)
            {
                return;
            }
            ctr += 1;
            if (ctr > imageInfos.Length - 1)
            {
                ctr = 0;
            }
            PlaySlideShow(ctr);
        }

        private void PlaySlideShow(int imageCounter)
        {
            // Returns without a slide when the file list is null or the index is out of range. An
            // empty array hits this too, since 0 >= 0.
            if (imageInfos == null || imageCounter >= imageInfos.Length)
            {
                return;
            }
            BitmapImage img = new BitmapImage();
            // With CacheOption OnLoad, EndInit decodes the whole image, so the bitmap stays usable
            // after the using block closes the stream.
            using (FileStream stream = File.OpenRead(imageInfos[imageCounter].FullName))
            {
                img.BeginInit();
                img.StreamSource = stream;
                img.CacheOption = BitmapCacheOption.OnLoad;
                try
                {
                    img.EndInit();
                }
                catch (NotSupportedException)
                {
                    // A file that is no image, such as a text file or a thumbnail database, shows
                    // nothing and the current slide stays.
                    return;
                }
                // Only the first successfully decoded image sets the reference size. A mismatch
                // afterwards is only logged, and that image is still shown.
                if (_imageHight == 0 || _imageWidth == 0)
                {
                    _imageHight = img.PixelHeight;
                    _imageWidth = img.PixelWidth;
                }
                if (_imageHight != img.PixelHeight || _imageWidth != img.PixelWidth)
                {
                    Logger.Instance.LogWarningMessage("Image size on slide show differs in relation to the first one shown.");
                    Logger.Instance.LogWarningMessage($"First Picture: Height:{_imageHight} px, Width:{_imageWidth} px.");
                    Logger.Instance.LogWarningMessage("Picture: " + imageInfos[imageCounter].Name);
                    Logger.Instance.LogWarningMessage($"This Picture: Height:{img.PixelHeight} px, Width:{img.PixelWidth} px.");

                }
            }
            // One-second fade out of the old slide, then a one-second fade in of the new one.
            ChangeSource(SlideImage, img, new TimeSpan(0, 0, 0, 1), new TimeSpan(0, 0, 0, 1));
            //Resize Image
            SlideImage.Stretch = Stretch.Fill;

        }
        private void StopSlideShow()
        {
            // Because Source is cleared first, ChangeSource takes its branch without a fade-out.
            // The image disappears at once and its opacity animates back to 1 with no source.
            SlideImage.Source = null;
            ChangeSource(SlideImage, null, new TimeSpan(0, 0, 0, 1), new TimeSpan(0, 0, 0, 1)); //reduce Image opacity 
        }

        /// <summary>
        /// With an image showing, opacity fades to 0 over fadeOutTime and the source is swapped
        /// when that finishes, then opacity fades back to 1. With no image showing, fadeOutTime is
        /// not used: opacity is set to 0, the source is swapped and only the fade-in runs.
        /// </summary>
        private static void ChangeSource(Image image, ImageSource source, TimeSpan fadeOutTime, TimeSpan fadeInTime)
        {
            var fadeInAnimation = new DoubleAnimation(1.0, fadeInTime);

            if (image.Source != null)
            {
                var fadeOutAnimation = new DoubleAnimation(0.0, fadeOutTime);
                fadeOutAnimation.Completed += (o, e) =>
                {
                    image.Source = source;

                    // BeginAnimation on the same property replaces the finished fade-out, so
                    // opacity is driven by the fade-in from here on.
                    image.BeginAnimation(OpacityProperty, fadeInAnimation);
                };

                image.BeginAnimation(OpacityProperty, fadeOutAnimation);
            }
            else
            {
                image.Opacity = 0.0;
                image.Source = source;

                image.BeginAnimation(OpacityProperty, fadeInAnimation);
            }
        }
    }
}
