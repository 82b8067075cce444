/*
 * Installation progress page that shows a fading slideshow and passes installer events to the UI.
 * On arrival it starts a ten-second DispatcherTimer that cycles through the files in
 * Resources\Images. It also subscribes to DialogConnector events that update the step text and the
 * abort controls, and those handlers move onto the UI thread when they are raised elsewhere. The
 * last instance built is kept in a static field so BtnAbort can reach its button. Leaving the page
 * stops the timer and clears the slide.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using FirstFloor.ModernUI.Windows;
using FirstFloor.ModernUI.Windows.Navigation;
using torneTec.SetupGen.MasterSetup.Base.CmdLine;
using torneTec.SetupGen.MasterSetup.Base.Events;
using torneTec.SetupGen.MasterSetup.DialogConfiguration;
using torneTec.SetupGen.MasterSetup.Helper.Dialog;
using torneTec.SetupGen.MasterSetup.Helper.Extensions;
using torneTec.SetupGen.MasterSetup.Properties;
using torneTec.SetupGen.MasterSetup.ViewModels;
using Tornetec.SetupGen.Logging;

namespace torneTec.SetupGen.MasterSetup.Content.Release
{
    public partial class Install : ContentBase, IContent
    {
        /// <summary>
        /// This is the most recently constructed page, and BtnAbort returns null until an Install
        /// has been created.
        /// </summary>
        private static Install _obj;
        /// <summary>
        /// This is the index into imageInfos of the slide on screen, and timer_Tick wraps it back
        /// to 0.
        /// </summary>
        private int ctr;
        private readonly DirectoryInfo _imageSlidePath = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory + @"\Resources\Images\");
        /// <summary>
        /// This stays null when the image folder is missing, and every slideshow method checks for
        /// that.
        /// </summary>
        private readonly FileInfo[] imageInfos;
        private DispatcherTimer timer;
        /// <summary>
        /// This holds the pixel size of the first decoded slide, which later slides are compared
        /// against; 0 means none has been recorded yet.
        /// </summary>
        private int _imageHight;
        private int _imageWidth;

        public static System.Windows.Controls.Button BtnAbort
        {
            get { return _obj?.AbortButton; }
        }

        public Install()
        {
            if (_imageSlidePath.Exists)
            {
                imageInfos = _imageSlidePath.GetFiles();
                // Ordinal name order puts "b10.png" before "b2.png" and upper-case names before
                // lower-case ones.
                Array.Sort(imageInfos, (f1, f2) => string.Compare(f1.Name, f2.Name, StringComparison.Ordinal));
            }
            InitializeComponent();
            DataContext = new InstallViewModel();
            _obj = this;
        }

        public void OnNavigatedFrom(NavigationEventArgs e)
        {
            StopSlideShow();
            timer.Tick -= timer_Tick;
            timer.Stop();
        }

        private void StopSlideShow()
        {
            // Clearing Source first makes ChangeSource take its branch without a fade, so the
            // slide disappears at once.
            SlideImage.Source = null;
            ChangeSource(SlideImage, null, new TimeSpan(0, 0, 0, 1), new TimeSpan(0, 0, 0, 1));
        }

        public void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);
            // The abort button stays disabled until a DisableAbort event with false enables it.
            AbortButton.IsEnabled = false;
            HelpViewModel.InstallVisible = Visibility.Visible;

            ctr = 0;
            timer = new DispatcherTimer();
            timer.Tick += timer_Tick;
            timer.Interval = new TimeSpan(0, 0, 10);
            timer.Start();

            // This shows the first image at once instead of waiting ten seconds for the first
            // tick.
            PlaySlideShow(ctr);

            App.NotifyIcon.SetLongText(Properties.Resources.A_torneTec_installation_is_running);

            DialogConnector.Obj.InstallationStepDescriptionChanged += OnInstallationStepDescriptionChanged;
            DialogConnector.Obj.InstallationFinished += OnInstallationFinished;
            DialogConnector.Obj.DisableAbort += OnDisableAbort;
        }

        /// <summary>
        /// A value of true blocks aborting and closes an open quit dialog. A value of false enables
        /// the abort button and the first tray menu item again, unless the installation has already
        /// been aborted. When called from another thread, the same work runs through
        /// Dispatcher.Invoke, which blocks until it is done.
        /// </summary>
        private void OnDisableAbort(object sender, ValueEventArgs args)
        {
            if (Dispatcher.Thread.Equals(System.Threading.Thread.CurrentThread))
            {
                // Only a dialog matched by the Quit_setup text is closed, and its ExecuteResult is
                // set to Cancel before closing.
                if ((bool)args.Value && DsModernDialog.Dialog != null)
                {
                    DsModernDialog dialog = DsModernDialog.SearchDialog(Properties.Resources.Quit_setup);
                    if (dialog != null)
                    {
                        DsModernDialog.ExecuteResult = MessageBoxResult.Cancel;
                        dialog.Close();
                    }
                }
                AbortButton.IsEnabled = !(bool)args.Value && !DialogConnector.Obj.InstallationAborted;
                App.NotifyIcon.ContextMenu.MenuItems[0].Enabled = !(bool)args.Value && !DialogConnector.Obj.InstallationAborted;
                return;
            }

            Dispatcher.Invoke(new Action(() =>
            {
                if ((bool)args.Value && DsModernDialog.Dialog != null)
                {
                    DsModernDialog dialog = DsModernDialog.SearchDialog(Properties.Resources.Quit_setup);
                    if (dialog != null)
                    {
                        DsModernDialog.ExecuteResult = MessageBoxResult.Cancel;
                        dialog.Close();
                    }
                }

                AbortButton.IsEnabled = !(bool) args.Value && !DialogConnector.Obj.InstallationAborted;
                App.NotifyIcon.ContextMenu.MenuItems[0].Enabled = !(bool)args.Value && !DialogConnector.Obj.InstallationAborted;
            }));
        }

        /// <summary>
        /// This copies the new step description into this page's view model, and into HelpViewModel
        /// when one exists.
        /// </summary>
        private void OnInstallationStepDescriptionChanged(object sender, ValueEventArgs e)
        {

            if (Dispatcher.Thread.Equals(System.Threading.Thread.CurrentThread))
            {
                ((InstallViewModel)DataContext).__InstallText = e.Value.ToString();
                if (HelpViewModel.Obj != null)
                {
                    HelpViewModel.InstallText = e.Value.ToString();
                }
            }
            else
            {
                Dispatcher.Invoke(new Action(() =>
                {
                    ((InstallViewModel)DataContext).__InstallText = e.Value.ToString();
                    if (HelpViewModel.Obj != null)
                    {
                        HelpViewModel.InstallText = e.Value.ToString();
                    }
                }));
            }
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            if (imageInfos == null || imageInfos.Length == 0)
            {
                return;
            }
            // With three images, ctr goes from 2 to 3, which is greater than 2, so it returns to
            // 0.
            ctr++;
            if (ctr > imageInfos.Length - 1)
            {
                ctr = 0;
            }
            PlaySlideShow(ctr);
        }
        
        private void PlaySlideShow(int imageCounter)
        {
            if (imageInfos == null || imageInfos.Length == 0)
            {
                return;
            }
            var bi = new BitmapImage();
            using (FileStream fs = File.OpenRead(imageInfos[imageCounter].FullName))
            {
                bi.BeginInit();
                bi.StreamSource = fs;
                // OnLoad decodes the whole file during EndInit, so the bitmap stays usable after
                // the using block disposes the stream.
                bi.CacheOption = BitmapCacheOption.OnLoad;
                try
                {
                    bi.EndInit();
                }
                catch (NotSupportedException)
                {
                    // A file that is no image, such as a text file or a thumbnail database, shows
                    // nothing and the current slide stays.
                    return;
                }

                // Check, that all images have the same size
                if (_imageHight == 0 || _imageWidth == 0)
                {
                    _imageHight = bi.PixelHeight;
                    _imageWidth = bi.PixelWidth;
                }

                // A size mismatch is only logged, and the slide is still shown.
                if (_imageHight != bi.PixelHeight || _imageWidth != bi.PixelWidth)
                {
                    Logger.Instance.LogWarningMessage("Image size on slide show differs in relation to the first one shown.");
                    Logger.Instance.LogWarningMessage($"First Picture: Height:{_imageHight} px, Width:{_imageWidth} px.");
                    Logger.Instance.LogWarningMessage("Picture: " + imageInfos[imageCounter].Name);
                    Logger.Instance.LogWarningMessage($"This Picture: Height:{bi.PixelHeight} px, Width:{bi.PixelWidth} px.");
                }
            }
            ChangeSource(SlideImage, bi, new TimeSpan(0, 0, 0, 1), new TimeSpan(0, 0, 0, 1));
            SlideImage.Stretch = Stretch.Fill;
        }

        /// <summary>
        /// The image fades out over fadeOutTime, the new source is swapped in when that animation
        /// completes, and it then fades back to full opacity over fadeInTime. An image with no
        /// source starts at opacity 0 and only fades in. Both times are one second here, so a
        /// change takes two seconds.
        /// </summary>
        private static void ChangeSource(System.Windows.Controls.Image image, ImageSource source, TimeSpan fadeOutTime, TimeSpan fadeInTime)
        {
            var fadeInAnimation = new DoubleAnimation(1, fadeInTime);

            if (image.Source != null)
            {
                var fadeOutAnimation = new DoubleAnimation(0, fadeOutTime);
                fadeOutAnimation.Completed += (o, e) =>
                {
                    image.Source = source;
                    image.BeginAnimation(OpacityProperty, fadeInAnimation);
                };
                image.BeginAnimation(OpacityProperty, fadeOutAnimation);
            }
            else
            {
                image.Opacity = 0;
                image.Source = source;
                image.BeginAnimation(OpacityProperty, fadeInAnimation);
            }
        }
    }
}
