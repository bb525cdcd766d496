/*
 * Draws an overlay for dragging an app icon. The caller stores a start position, click offset,
 * background snapshot and icon through initialize, then passes each new mouse position to
 * moveAppIcon. Each move works out where the icon now sits, checks whether it is over the trash
 * banner along the bottom of the working area, and repaints at once. OnPaint stacks the
 * background, the plain or highlighted banner and the icon, and draws the result in one call. The
 * panel starts hidden.
 */
using ShellCommon;
using ShellUtilities;
using System.Drawing;
using System.Windows.Forms;

namespace BelviRo
{
    class MovingAppCoverPanel : Panel
    {
        private Point movingAppStartLocation;
        private Point movingAppClickOffset;
        private Point movingAppLocation;
        private Bitmap movingAppCoverPanelBackground;
        private Image movingAppImage;
        private Image movingAppTrashCanBanner;
        private Image selectedMovingAppTrashCanBanner;
        /// <summary>
        /// Top edge of the trash banner; for example, a working area 1040 high and a banner 100
        /// high put it at 940.
        /// </summary>
        private readonly int deleteAppYPositionThreshold;
        /// <summary>
        /// Written by moveAppIcon and read by OnPaint; volatile keeps each read from using a cached
        /// earlier value.
        /// </summary>
        private volatile bool appOverTrash;
        private readonly AppMovingPanelConfig configuration;

        public MovingAppCoverPanel(AppMovingPanelConfig appMovingPanelConfig)
        {
            configuration = appMovingPanelConfig;
            Anchor = (AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left | AnchorStyles.Right;
            BackColor = Color.Transparent;
            Location = new Point(0, 0);
            Name = "moveAppCoverPanel";
            Size = new Size(Screen.PrimaryScreen.WorkingArea.Width, Screen.PrimaryScreen.WorkingArea.Height);
            TabIndex = 1;
            Visible = false;
            appOverTrash = false;
            deleteAppYPositionThreshold = Screen.PrimaryScreen.WorkingArea.Height - configuration.trashCanBannerHeight;
            initializeTrashCanBanners();
        }

        /// <summary>
        /// Must run before the first paint, because OnPaint clones the stored background and draws
        /// the stored icon. Dispose frees the background bitmap given here, so the panel takes
        /// ownership of it.
        /// </summary>
        public void initialize(Point movingAppStartLocation, Point movingAppClickOffset, Bitmap movingAppCoverPanelBackground, Image movingAppImage)
        {
            this.movingAppStartLocation = movingAppStartLocation;
            this.movingAppClickOffset = movingAppClickOffset;
            this.movingAppImage = movingAppImage;
            this.movingAppCoverPanelBackground = movingAppCoverPanelBackground;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Drawing goes onto a copy so the stored background stays unmarked from one frame to
            // the next.
            var renderImage = (Bitmap)movingAppCoverPanelBackground.Clone();

            using (Graphics graphics = Graphics.FromImage(renderImage))
            {
                if (!appOverTrash)
                {
                    graphics.DrawImageUnscaled(movingAppTrashCanBanner, 0, deleteAppYPositionThreshold);
                }
                else
                {
                    graphics.DrawImageUnscaled(selectedMovingAppTrashCanBanner, 0, deleteAppYPositionThreshold);
                }

                graphics.DrawImageUnscaled(movingAppImage, movingAppLocation);
                e.Graphics.DrawImageUnscaled(renderImage, 0, 0);
            }

            renderImage.Dispose();
        }

        public void moveAppIcon(Point mouseCurrentLocation)
        {
            // Keeps the grabbed point under the cursor: start (200, 300), offset (220, 310) and
            // mouse (250, 330) give a location of (230, 320).
            movingAppLocation.X = movingAppStartLocation.X + (mouseCurrentLocation.X - movingAppClickOffset.X);
            movingAppLocation.Y = movingAppStartLocation.Y + (mouseCurrentLocation.Y - movingAppClickOffset.Y);

            if (isMovingAppInTrash(mouseCurrentLocation))
            {
                appOverTrash = true;
            }
            else
            {
                appOverTrash = false;
            }
            // Refresh repaints right away rather than waiting for a queued paint, so the icon
            // tracks the mouse.
            this.Refresh();
        }

        public void initializeTrashCanBanners()
        {
            Rectangle screenBounds = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea;
            int bannerIconX;
            int bannerIconY;
            var iconImage = ImageUtils.scaleImage(ImageUtils.loadImageFromFile(configuration.trashCanBannerIconImagePath, false), configuration.trashCanBannerHeight, configuration.trashCanBannerHeight);
            // Centers the icon across the banner; bannerIconY always works out to 0. A width of
            // 1920 and a height of 100 give (910, 0).
            bannerIconX = screenBounds.Width / 2 - configuration.trashCanBannerHeight / 2;
            bannerIconY = configuration.trashCanBannerHeight / 2 - configuration.trashCanBannerHeight / 2;

            // Both banners share width, height and alpha and differ only in color.
            movingAppTrashCanBanner = ImageUtils.renderTransparentImage(Screen.PrimaryScreen.WorkingArea.Width, configuration.trashCanBannerHeight, configuration.trashCanBannerRGBAlpha, configuration.trashCanBannerRGBColor);
            selectedMovingAppTrashCanBanner = ImageUtils.renderTransparentImage(Screen.PrimaryScreen.WorkingArea.Width, configuration.trashCanBannerHeight, configuration.trashCanBannerRGBAlpha, configuration.selectedTrashCanBannerRGBColor);

            var graphics = Graphics.FromImage(movingAppTrashCanBanner);
            graphics.DrawImageUnscaled(iconImage, bannerIconX, bannerIconY);

            using (var overGraphics = Graphics.FromImage(selectedMovingAppTrashCanBanner))
            {
                overGraphics.DrawImageUnscaled(iconImage, bannerIconX, bannerIconY);
            }

            iconImage.Dispose();
            graphics.Dispose();
        }

        /// <summary>
        /// Only the Y values count: mouse X plays no part, so the whole width of the banner counts
        /// as trash.
        /// </summary>
        public bool isMovingAppInTrash(Point mouseCurrentLocation)
        {
            return ((movingAppStartLocation.Y + mouseCurrentLocation.Y) > deleteAppYPositionThreshold);
        }

        public Point getMovingAppLocation()
        {
            return movingAppLocation;
        }

        /// <summary>
        /// Frees the background snapshot and both banners; the icon image from initialize is not
        /// disposed here.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                movingAppCoverPanelBackground.Dispose();
                movingAppTrashCanBanner.Dispose();
                selectedMovingAppTrashCanBanner.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
