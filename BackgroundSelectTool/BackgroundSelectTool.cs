using System;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using System.Threading.Tasks;
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Channels;
using ShellCommon;
using ShellCommonUI;
using Font = System.Drawing.Font;

namespace BackgroundSelectTool
{
    //*****************************************************************************
    public partial class BackgroundSelectTool : Form
    {
        /// <summary>
        /// Invoke needs a delegate type, so this one carries a finished PictureBox from the loading
        /// thread to the UI thread.
        /// </summary>
        private delegate void addNextImageDelegate(PictureBox nextBackground);
        //-------------------------------------------------------------------------
        public BackgroundSelectTool()
        {
            // Start off by initializng the window's components
            // and getting the configuration path
            InitializeComponent();
            // Every size below is derived from this configuration, so it is read before any
            // layout.
            configuration = ShellUtilities.ConfigurationFileUtils.deserializeBackgroundSelectToolConfig();

            Opacity = configuration.formOpacity;
            padding = 5;

            // We take up the whole screen if the screen width and height relations
            // are set to 1, while banner and each image size are determined relative
            // to the entire screen size
            if (configuration.screenWidthRelation == 1 && configuration.screenHeightRelation == 1)
                WindowState = FormWindowState.Maximized;
            // The working area is divided by the relations. For example, a 1920x1040 area with
            // relations 2 and 1 gives a 960x1040 form. It is computed even when maximized because
            // the layout below reads Size.
            Size = new Size(Screen.PrimaryScreen.WorkingArea.Width / configuration.screenWidthRelation, Screen.PrimaryScreen.WorkingArea.Height / configuration.screenHeightRelation);
            // One 256th of the form width, for example 1920 / 256 = 7 pixels.
            padding = Size.Width / 256;
            // For example, 1040 / 8 = a 130 pixel banner when bannerScreenHeightRelation is 8.
            bannerPanelSize = new Size(Size.Width, Size.Height / configuration.bannerScreenHeightRelation);

            // Setup components
            intializeCancelBannerPanel();
            intializeSolidColorSelectPanel();
            // This must come after the solid color panel is built, because the image panel's
            // location and maximum height use solidColorSelectPanel.Height.
            intializeImageSelectPanel();
            waitPanel = new WaitPanel();
            // One config object is reused by both click handlers and handed to the save task.
            selectedBackgroundConfig = new BackgroundConfig();

            // Add the components to the window
            this.Controls.Add(bannerPanel);
            this.Controls.Add(solidColorSelectPanel);
            this.Controls.Add(imageSelectPanel);
            // This is cleared before the loader starts, because the loader stops at the first
            // check that finds it set.
            formExitRequest = false;
            // The loading thread invokes on the form, so its window handle has to exist first
            CreateHandle();
            loadBackgroundsThread = new Thread(loadBackgroundsThreadFunc);
            loadBackgroundsThread.Start();
        }
        //-------------------------------------------------------------------------
        private void intializeCancelBannerPanel()
        {
            bannerPanel = new CancelBannerPanel(bannerPanelSize, configuration.bannerImagePath, configuration.cancelButtonImagePath);
            bannerPanel.cancelButtonClicked += new EventHandler(CancelButtonClick);
        }
        //-------------------------------------------------------------------------
        private void intializeSolidColorSelectPanel()
        {
            // This creates the selections that the user can click that will make
            // select a single color for their background
            Size selectPickerPanelSize = new Size(Size.Width, bannerPanelSize.Height - bannerPanelSize.Height / 3);
            // The picker is two thirds of the banner height, for example 130 - 130 / 3 = 87.
            solidColorSelectPanel = new ColorSelectPanel(selectPickerPanelSize, padding, configuration.solidBackgroundColorChoices);

            // The centering below uses the size the panel ended up with, not the size requested.
            solidColorSelectPanelSize = solidColorSelectPanel.Size;
            // The x position offset is used to center the panel in the middle
            solidColorSelectXPosOffset = (Size.Width - solidColorSelectPanelSize.Width) / 2;
            // It sits directly under the banner.
            solidColorSelectPanel.Location = new Point(solidColorSelectXPosOffset, bannerPanelSize.Height);
            solidColorSelectPanel.colorSelected += new EventHandler(solidColorSelectionClick);
        }
        //-------------------------------------------------------------------------
        private void intializeImageSelectPanel()
        {
            backgroundPreviewImageSize = new System.Drawing.Size(configuration.backgroundPreviewWidthPixels, configuration.backgroundPreviewHeightPixels);
            
            // The images that will be in the select list are the backgrounds that
            // are available on the CarShell's hard drive
            numBackgroundImages = Directory.GetFiles(ShellConstants.SHELL_BACKGROUNDS_FOLDER_PATH).Length;

            // The flow panel wraps around when adding to it, so we have to be careful
            // that are image size list does not get too big in either direction
            if (numBackgroundImages > 0)
            {
                // For example, 1920 / 320 = 6 previews fit in a row.
                int maxNumImagesPerRow = Size.Width / backgroundPreviewImageSize.Width;
                // With fewer images than fit, the row shrinks to the image count so the panel
                // stays centered.
                int actualNumImagesPerRow = numBackgroundImages >= maxNumImagesPerRow ? maxNumImagesPerRow : numBackgroundImages;
                // Integer division, so a partial last row is not counted: 14 images at 6 per row
                // give 2.
                int actualNumRows = numBackgroundImages / actualNumImagesPerRow;
                // This is the height left below the banner and the color picker.
                int maxPanelHeight = Size.Height - bannerPanelSize.Height - solidColorSelectPanel.Height;
                // When the rows overflow, the count is cut to the full rows that fit. For example,
                // 820 / 180 = 4 rows times 6 gives 24. The loader reads this count as its limit.
                if (backgroundPreviewImageSize.Height * actualNumRows > maxPanelHeight)
                    numBackgroundImages = maxNumImagesPerRow * (maxPanelHeight / backgroundPreviewImageSize.Height);

                // The width is an exact multiple of the preview width, so the FlowLayoutPanel
                // wraps after actualNumImagesPerRow previews.
                int imageSelectPanelWidth = actualNumImagesPerRow * backgroundPreviewImageSize.Width;
                // The height is all the remaining space, not rows times preview height.
                imageSelectPanelSize = new System.Drawing.Size(imageSelectPanelWidth, maxPanelHeight );
            }

            // We align everything to cneter, so the x position offset is used for the flow panel
            int xposOffset = (Size.Width - imageSelectPanelSize.Width) / 2;
            // With no files, imageSelectPanelSize keeps its default zero size. The panel then
            // stays empty, offset by half the form width.
            imageSelectPanel = new FlowLayoutPanel();
            imageSelectPanel.BackColor = Color.Black;
            imageSelectPanel.ForeColor = Color.Transparent;
            // The panels stack top to bottom: banner, color picker, images.
            imageSelectPanel.Location = new Point(xposOffset, bannerPanelSize.Height + solidColorSelectPanel.Height);
            imageSelectPanel.Margin = new Padding(0);
            imageSelectPanel.Name = "flowLayout";
            imageSelectPanel.Size = imageSelectPanelSize;
            imageSelectPanel.Controls.Clear();
        }
        //-------------------------------------------------------------------------
        public void loadBackgroundsThreadFunc()
        {
            // This thread loads in the background images one at a time as they get 
            // scaled to the desired size. The user is able to immediately interface
            // with the form and can use the other image options before the entire 
            // thread is done executing
            string[] backgroundsImagePaths = Directory.GetFiles(ShellConstants.SHELL_BACKGROUNDS_FOLDER_PATH);
            System.Drawing.Image nextImage = null;
            PictureBox nextBackground = null;
            int numImagesLoaded = 0;
            foreach (string imagePath in backgroundsImagePaths)
            {
                // If an exit request is received, we stop the thread, if
                // the number of images needed is exceeded then we stop the thread
                if (formExitRequest)
                    break;
                // An exit request or reaching numBackgroundImages ends the thread. Only images
                // that loaded count toward the limit, so a failed file lets a later one take its
                // place.
                if (numImagesLoaded >= numBackgroundImages)
                    return;
                nextImage = ShellUtilities.ImageUtils.loadImageFromFile(imagePath, true);
                
                // If the image loaded properly, create the picturebox to 
                // add to the select panel
                if (nextImage != null)
                {
                    // A null image from loadImageFromFile is skipped without counting.
                    nextBackground = new PictureBox();
                    // The box is 10 pixels smaller than the preview cell in each direction, for
                    // example 310x170 for a 320x180 cell.
                    nextBackground.Size = new System.Drawing.Size(backgroundPreviewImageSize.Width - 10, backgroundPreviewImageSize.Height - 10);
                    nextBackground.Padding = new Padding(padding);
                    // backgroundSelectionClick reads this path back from Tag.
                    nextBackground.Tag = imagePath;
                    nextBackground.Image = ShellUtilities.ImageUtils.scaleImage(nextImage, backgroundPreviewImageSize.Width, backgroundPreviewImageSize.Height);
                    nextBackground.Click += new EventHandler(backgroundSelectionClick);
                    // Controls may only be changed on the UI thread. Invoke blocks this thread
                    // until the box has been added.
                    Invoke(new addNextImageDelegate(addBackground), new object[] { nextBackground });

                    // This counts only boxes actually added to the panel.
                    numImagesLoaded++;
                }
            }
        }
        //-------------------------------------------------------------------------
        private void stopBackgroundsThread()
        {
            // This function stops the background select loading thread
            // if it is still alive
            formExitRequest = true;
            // The thread gets up to one second to see formExitRequest before it is aborted and
            // then waited on without limit.
            loadBackgroundsThread.Join(1000);
            if (loadBackgroundsThread.IsAlive)
            {
                loadBackgroundsThread.Abort();
                loadBackgroundsThread.Join();
            }
        }
        //-------------------------------------------------------------------------
        private void addBackground(PictureBox nextBackground)
        {
            // This is called by the background loading thread to
            // load up the background as soon as it becomes available
            imageSelectPanel.Controls.Add(nextBackground);
        }

        
        //-------------------------------------------------------------------------
        protected void solidColorSelectionClick(object sender, System.EventArgs e)
        {
            // This function executes when the user selects one of the 
            // solid background colors
            selectedBackgroundConfig.rgbConfig = (RGBConfig)sender;
            // The cast requires colorSelected to be raised with the chosen RGBConfig as sender.
            selectedBackgroundConfig.isImage =  false;
            Controls.Add(waitPanel);
            waitPanel.BringToFront();
            // The wait panel shows the current screen shaded with 128 while the save runs.
            waitPanel.initialize(ShellUtilities.ImageUtils.screenCaptureShaded(128));
            // This stops the loader from adding more previews once a choice is made.
            formExitRequest = true;
            // Saving and the pipe call run on a pool thread so the UI thread keeps painting the
            // wait panel.
            Task.Factory.StartNew(() => updateShellBackgroundThreadFunc(selectedBackgroundConfig));
        }
        //-------------------------------------------------------------------------
        protected void backgroundSelectionClick(object sender, System.EventArgs e)
        {
            // This function executes when the user selects one of the background
            // images from the loaded list
            PictureBox target = (PictureBox)sender;
            // Tag holds the file path the loader stored.
            selectedBackgroundConfig.backgroundImagePath = (string)target.Tag;
            selectedBackgroundConfig.isImage = true;
            Controls.Add(waitPanel);
            waitPanel.BringToFront();
            waitPanel.initialize(ShellUtilities.ImageUtils.screenCaptureShaded(128));
            formExitRequest = true;
            Task.Factory.StartNew(() => updateShellBackgroundThreadFunc(selectedBackgroundConfig));
        }
        //-------------------------------------------------------------------------
        private void updateShellBackgroundThreadFunc(BackgroundConfig backGroundConfig)
        {
            // This function saves the background, asks the shell to refresh
            // and then closes the form since it is no longer in use
            ShellConfig shellConfig = ShellUtilities.ConfigurationFileUtils.deserializeCarShellConfig();
            // Only the background part is replaced; the rest of the shell config is written back
            // as read.
            shellConfig.backgroundConfig = backGroundConfig;
            // This is saved before refreshShell so the shell finds the new background when it
            // reads the file.
            ShellUtilities.ConfigurationFileUtils.serializeCarShellConfig(shellConfig);
            ChannelFactory<IShellPipe> pipeFactory = new ChannelFactory<IShellPipe>(
                            new NetNamedPipeBinding() { TransferMode = TransferMode.Streamed },
                            new EndpointAddress(ShellConstants.SHELL_NET_PIPE_URL));
            
            try
            {
                IShellPipe pipeProxy = pipeFactory.CreateChannel();
                pipeProxy.refreshShell();
                // If Close throws, Abort still releases the channel.
                try {
                    (pipeProxy as ICommunicationObject).Close();
                }
                catch (Exception ex) {
                    (pipeProxy as ICommunicationObject).Abort();
                    MessageBox.Show(ex.ToString(), "Shell Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            catch (EndpointNotFoundException)
            {
                // This is the case where no shell is listening on the pipe.
                MessageBox.Show("Could not connect to the main shell", "Shell Error", MessageBoxButtons.OK, MessageBoxIcon.Error); 
            }
            catch (Exception ex) when (ex is CommunicationException || ex is TimeoutException || ex is IOException)
            {
                // Any of these failures is shown, and the form still closes below.
                MessageBox.Show("Could not refresh the main shell: " + ex.Message, "Shell Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // The form closes on the UI thread because closeForm joins the loader and calls
            // Application.Exit.
            Invoke(new finishedShellUpdate(closeForm));
        }
        //-------------------------------------------------------------------------
        private void closeForm()
        {
            // Called to stop loading and exit the application
            stopBackgroundsThread();
            // Exit closes the form, which runs Dispose and stopBackgroundsThread a second time. By
            // then the flag is set and the thread has ended, so the join returns at once.
            Application.Exit();
        }
        //-------------------------------------------------------------------------
        protected void CancelButtonClick(object sender, System.EventArgs e)
        {
            // This function executes when the user selects to close
            // the set background options
            closeForm();
        }
        //-------------------------------------------------------------------------
        protected override System.Windows.Forms.CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                // This is important because it allows the form to be
                // painted correctly. If you remove this, you will get large white
                // artifacts left over from previous painting. Creates a dobule-buffer
                cp.ExStyle |= 0x02000000;
                return cp;
            }
        }
        //-------------------------------------------------------------------------
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The loader is stopped first so it cannot Invoke an add onto a panel being
                // disposed.
                stopBackgroundsThread();
                Controls.Clear();
                bannerPanel.cancelButtonClicked -= CancelButtonClick;
                bannerPanel.Dispose();

                solidColorSelectPanel.colorSelected -= solidColorSelectionClick;
                solidColorSelectPanel.Dispose();

                PictureBox nextBackgroundImage = null;
                // The loop walks backwards because RemoveAt shifts every later index down.
                for(int nextBackgroundImageIndex = imageSelectPanel.Controls.Count - 1; nextBackgroundImageIndex >= 0; nextBackgroundImageIndex--)
                {
                    // The loader only ever adds PictureBoxes to this panel.
                    nextBackgroundImage = (PictureBox) imageSelectPanel.Controls[nextBackgroundImageIndex];
                    nextBackgroundImage.Click -= backgroundSelectionClick;
                    imageSelectPanel.Controls.RemoveAt(nextBackgroundImageIndex);
                    nextBackgroundImage.Dispose();
                }
                imageSelectPanel.Dispose();
                waitPanel.Dispose();
            }
            base.Dispose(disposing);
        }
        //-------------------------------------------------------------------------
        private readonly BackgroundSelectToolConfig configuration;
        private BackgroundConfig selectedBackgroundConfig;
        private CancelBannerPanel bannerPanel;
        private ColorSelectPanel solidColorSelectPanel;
        private FlowLayoutPanel imageSelectPanel;
        private WaitPanel waitPanel;

        private Size bannerPanelSize;
        private Size imageSelectPanelSize;
        private Size solidColorSelectPanelSize;
        private Size backgroundPreviewImageSize;
        private int solidColorSelectXPosOffset;
        /// <summary>
        /// Readonly, so it can only be assigned in the constructor.
        /// </summary>
        private readonly int padding;

        /// <summary>
        /// Volatile because the UI thread writes these fields while the loading thread reads them.
        /// </summary>
        private volatile int numBackgroundImages;
        private volatile bool formExitRequest;
        private Thread loadBackgroundsThread;
    }
}
