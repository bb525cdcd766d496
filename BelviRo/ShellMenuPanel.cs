using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ShellUtilities;
using ShellCommon;
using System.Drawing;
using System.Diagnostics;

namespace BelviRo
{
    /// <summary>
    /// Class representing a drawable menu panel that can be displayed in BelviRo. This serves
    /// as a foundation for all ShellMenu objects.
    /// </summary>
    class ShellMenuPanel : Panel
    {
        /// <summary>
        /// Event publisher for alerting that the menu panel has closed
        /// </summary>
        public event EventHandler menuClosedEvent;
        
        /// <summary>
        /// Event publisher for alerting the shell about changes to the Launcher Menu
        /// </summary>
        public event EventHandler editLauncher;

        //Sizes of the menu items, rows, table layout panel and the menu itself
        private int menuItemWidth;
        private int menuItemHeight;
        private int menuRowHeight;
        private int tableLayoutPanelHeight;
        private int menuWidth;
        private int menuHeight;

        //Scrolling state of the menu
        private int menuScrollRate;
        /// <summary>
        /// Set to true only in initializeMenuScrollBar; scrollbar stays null while this is false.
        /// </summary>
        private bool hasMenuScrollBar;

        //Configuration and controls of the menu
        private ShellMenuPanelConfig menuConfig;
        /// <summary>
        /// Holds the items in the same order as the table rows. menuItemClick uses the clicked
        /// item's Tag as an index into this array.
        /// </summary>
        private ShellMenuItemConfig[] menuItemConfigs;
        private TableLayoutPanel tableLayoutPanel;
        private ShellMenuPanelScrollBar scrollbar;

        /// <summary>
        /// Constructor for the ShellMenuPanel Class
        /// </summary>
        /// <param name="menuConfig">the configuration for the menu panel</param>
        /// <param name="menuPanelBackground">the background to use for the menu panel</param>
        /// <param name="menuWidth">the width of the menu panel</param>
        public ShellMenuPanel(ShellMenuPanelConfig menuConfig, Image menuPanelBackground, int menuWidth)
        {
            this.menuConfig = menuConfig;
            this.BackgroundImage = menuPanelBackground;

            //Get the screen size to determine how large the menu panel will be
            this.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
            this.Location = new System.Drawing.Point(0, 0);
            // The panel covers the whole working area, so a click outside the menu items lands on
            // this panel and closes the menu through offMenuClick. Clicks on child controls go to
            // those controls instead.
            this.Size = new System.Drawing.Size(System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width,
                System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height);
            this.TabIndex = 1;
            this.MouseClick += new MouseEventHandler(offMenuClick);

            //Update the menu's width after determining if the client has "overflow menu items' or not. If the client has menu items
            //that do not fit on the screen. The menu panel must be widened using the values in the config file to accommodate for
            //a scroll bar panel. The original menu width must be used to properly size menu items in the table layout panel.
            this.menuWidth = menuWidth;

            //Get Menu Item Width and Height
            menuItemWidth = this.menuWidth;
            // Example: menuWidth 250 and menuItemAspectRatio 0.45 give (int)112.5 = 112, because
            // the cast truncates. A ratio of 0 gives the items no height.
            menuItemHeight = (int)(this.menuWidth * menuConfig.menuItemAspectRatio);

            //Create table layout panel and determine if scroll bar must be added with it.
            menuRowHeight = menuItemHeight + menuConfig.menuItemPadding;
            // This is the full content height and is not clamped to the screen. With padding 10
            // and 12 items it is (112 + 10) * 12 = 1464. With no items it is 0, so no scroll bar
            // is added.
            tableLayoutPanelHeight = menuRowHeight * menuConfig.menuItemConfigs.Count;

            //calculate whether the menu fits in the primary screen width then create the menu item.
            //the menu width is bloated with the scroll bar width as well as the menu scroll bar is added. The menu width
            //stays the same, but the table layout panel size is adjusted.
            menuHeight = tableLayoutPanelHeight;
            // Only the visible height is clamped. The table layout panel keeps its full height and
            // is moved by the scroll buttons.
            if (menuHeight > System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height)
            {
                menuHeight = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height;
                // menuItemWidth was already taken from the unwidened value, so items keep their
                // width and the extra room holds the scroll bar. Example: 250 plus a 30 wide
                // scroll bar makes getMenuWidth return 280.
                this.menuWidth += menuConfig.menuScrollBarWidth;
                
                //Initialize the menu scroll bar
                initializeMenuScrollBar();
            }

            //Initialize Layout Panel and Menu Items
            intializeTableLayoutPanel();
            // Must follow intializeTableLayoutPanel, because the items are added to
            // tableLayoutPanel.
            initializeMenuItems();
        }

        /// <summary>
        /// Getter to get the computed menu width for the menu panel
        /// </summary>
        /// <returns>the menu width</returns>
        public int getMenuWidth()
        {
            return this.menuWidth;
        }

        /// <summary>
        /// Getter to get the computed menu height for the menu panel
        /// </summary>
        /// <returns>the menu height</returns>
        public int getMenuHeight()
        {
            return this.menuHeight;
        }

        /// <summary>
        /// Setter to set the location of the menu panel
        /// </summary>
        /// <param name="location">the x and y coordinates of the menu</param>
        public void setMenuLocation(System.Drawing.Point location)
        {
            // Only the table layout panel and the scroll bar move; this panel stays at the working
            // area's origin.
            this.tableLayoutPanel.Location = location;

            //if the menu has a scroll bar, move the menu scroll bar to be at the end of the menu
            if (hasMenuScrollBar)
            {
                // The scroll bar sits directly right of the items, at X + menuItemWidth, because
                // menuWidth already includes the scroll bar width.
                this.scrollbar.Location = new Point(location.X + menuItemWidth, this.tableLayoutPanel.Location.Y);
            }
        }

        /// <summary>
        /// Private method to initialize the menu scroll bar for the menu panel.
        /// </summary>
        private void initializeMenuScrollBar()
        {
            //Create the scroll bar
            scrollbar = new ShellMenuPanelScrollBar(menuConfig, System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height);

            //this menu has a scroll bar
            this.hasMenuScrollBar = true;

            //Add scroll up and down button click methods to menu panel class
            scrollbar.menuScrollBarUpPictureBox.Click += new EventHandler(menuScrollUpClick);
            scrollbar.menuScrollBarDownPictureBox.Click += new EventHandler(menuScrollDownClick);
            // The rate is set only here, so it stays 0 for menus without a scroll bar. The scroll
            // handlers are hooked only to this scroll bar's buttons.
            this.menuScrollRate = menuConfig.menuScrollRate;

            //Add the scroll bar to the menu panel
            this.Controls.Add(scrollbar);
        }

        /// <summary>
        /// Private method to initialize the Table Layout Panel for the menu panel
        /// </summary>
        private void intializeTableLayoutPanel()
        {
            //Set the size of the tableLayoutPanel for the menu
            tableLayoutPanel = new TableLayoutPanel();
            // Sized to the full content height so every row keeps its absolute size. Rows beyond
            // the working area are reached by moving the panel.
            tableLayoutPanel.Size = new Size(menuItemWidth, tableLayoutPanelHeight);
            tableLayoutPanel.BackColor = Color.Transparent;
            tableLayoutPanel.Padding = new Padding(0, 0, 0, menuConfig.menuItemPadding);
            tableLayoutPanel.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);

            //Set the column count and row count for the tableLayoutPanel
            tableLayoutPanel.ColumnCount = 1;
            tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tableLayoutPanel.RowCount = menuConfig.menuItemConfigs.Count;

            //Set the row styles for the tableLayoutPanel
            for (int menuRow = 0; menuRow < menuConfig.menuItemConfigs.Count; menuRow++) //add row styles
            {
                tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, menuRowHeight)); //each row style is large enough to fill a menu item, if the panel has overflow components, the user can scroll 
            }

            this.Controls.Add(tableLayoutPanel);
            // AutoScroll stays on with the vertical bar hidden; visible scrolling is done by
            // moving Location in the scroll handlers.
            this.tableLayoutPanel.AutoScroll = true;
            this.tableLayoutPanel.VerticalScroll.Visible = false;
        }

        /// <summary>
        /// Private method for initializing the menu items for the menu panel
        /// </summary>
        private void initializeMenuItems()
        {
            // A snapshot of the list: entries added to the config later get no row and no slot
            // here.
            menuItemConfigs = menuConfig.menuItemConfigs.ToArray();
            int index = 0;
            ShellMenuItem menuItem;
            foreach (ShellMenuItemConfig menuItemConfig in menuItemConfigs)
            {
                //Initialize the menu item.
                menuItem = new ShellMenuItem(menuItemConfig, menuItemWidth, menuItemHeight, index);
                menuItem.Click += new EventHandler(menuItemClick);

                //add the menu item to the table layout panel
                this.tableLayoutPanel.Controls.Add(menuItem);
                index++;
            }
        }

        /// <summary>
        /// Click method assigned to all menu item picture boxes during initalization.
        /// </summary>
        /// <param name="sender">the object calling the event</param>
        /// <param name="e">the arguments for the event</param>
        public void menuItemClick(object sender, EventArgs e)
        {
            // Expects the sender to be a PictureBox whose Tag holds a boxed int. With any other
            // sender, 'as' yields null and the next line throws; a Tag that is not an int throws
            // InvalidCastException when unboxed.
            PictureBox menuItem = sender as PictureBox;
            int menuIndex = (int)menuItem.Tag;

            //Perform an operation given by the menu item config, then close the menu panel.
            //1. Executable Path- execute the configured process
            //2. Launcher- alert the shell to edit the launcher menu
            //3. Change Theme- Theme changing is deprecated, no action is executed
            //4. No change- menu item is just a label which will execute no action
            switch (menuItemConfigs[menuIndex].menuItemAction)
            {
                case ShellAction.EXECUTE_PROCESS: //Execute the configured process

                    //setup the configured process
                    Process appProcess = new Process();
                    appProcess.StartInfo.FileName = menuItemConfigs[menuIndex].executeProcessActionConfig.appExecPath;
                    appProcess.StartInfo.Arguments = menuItemConfigs[menuIndex].executeProcessActionConfig.appArgs;

                    // Only Win32Exception is handled, which is what Windows raises when it cannot
                    // start the file. The message box blocks until dismissed, and the menu still
                    // closes afterwards.
                    try //attempt to start the process
                    {
                        //if the process cannot be used, display an error message.
                        appProcess.Start();
                    }
                    catch (System.ComponentModel.Win32Exception) //Not a valid executable configured
                    {
                        MessageBox.Show("Menu launcher does not execute a valid operation", "Menu Launcher Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }

                    break;
                case ShellAction.EDIT_LAUNCHER: //Alert the shell to edit the launcher menu
                    // Raised before closeMenu, so the subscriber runs while the menu is still
                    // visible.
                    editLauncher.Invoke(this, null);
                    break;
                case ShellAction.NOT_DEFINED: //No operation configured
                    break;
                default: //Error occurred from loading the config, shouldn't have happened
                    break;
            }
            // Runs after every action, including none, so any item click hides the menu and raises
            // menuClosedEvent once the action has run.
            closeMenu();
        }

        /// <summary>
        /// Method to perform scrolling up on the table layout panel
        /// </summary>
        /// <param name="sender">the sender of the event</param>
        /// <param name="e">the parameters of the event</param>
        public void menuScrollUpClick(object sender, EventArgs e)
        {
            //Get current position of menu
            Point currentPoint = this.tableLayoutPanel.Location;

            //Ensure that the menu can be moved up by the scroll rate. If it cannot, push the
            //table layout panel to the top edge of the panel.
            if (currentPoint.Y + menuScrollRate > 0) //will it go past the top edge after scroll
            {
                // Y is 0 or negative while scrolled, and adding the rate moves the panel down
                // toward 0, its top limit. Example: Y -20 with rate 50 would give 30, so it stops
                // at 0.
                this.tableLayoutPanel.Location = new Point(this.tableLayoutPanel.Location.X, 0); //go all the way up
                return;
            }
            //Simple case of just scrolling the table layout panel up.
            this.tableLayoutPanel.Location = new Point(this.tableLayoutPanel.Location.X, this.tableLayoutPanel.Location.Y + menuScrollRate);
        }

        /// <summary>
        /// Method to perform scrolling down on the table layout panel
        /// </summary>
        /// <param name="sender">the sender of the event</param>
        /// <param name="e">the parameters of the event</param>
        public void menuScrollDownClick(object sender, EventArgs e)
        {
            //Calculate the maximum scroll amount to avoid going off the screen
            int bottomScrollLimit = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height - this.tableLayoutPanelHeight;

            //Ensure that the menu can be moved down by the scroll rate. If it can, just create a new menu position
            //given the table layout panel's current location and current scroll rate.
            Point currentPoint = this.tableLayoutPanel.Location;
            // The lowest allowed Y keeps the panel's bottom edge on the working area's bottom. A
            // height of 1040 and content of 1464 give a limit of -424; from -400 a rate of 50
            // would reach -450, so the panel stops at -424.
            if (currentPoint.Y - menuScrollRate < bottomScrollLimit) //will the panel go off of screen
            {
                this.tableLayoutPanel.Location = new Point(this.tableLayoutPanel.Location.X, bottomScrollLimit); //go all the way down
                return;
            }
            //Simple case of just scrolling the table layout panel down.
            this.tableLayoutPanel.Location = new Point(this.tableLayoutPanel.Location.X, this.tableLayoutPanel.Location.Y - menuScrollRate);
        }

        /// <summary>
        /// Method to detect if a click occurred outside of window, in which case the menu panel should close
        /// </summary>
        /// <param name="sender">the object to raise the event</param>
        /// <param name="e">and argument list</param>
        private void offMenuClick(object sender, EventArgs e)
        {
            //Close the menu
            closeMenu();
        }

        /// <summary>
        /// Method to close the menu and trigger the menu closed event
        /// </summary>
        private void closeMenu()
        {
            //Close the menu
            this.Visible = false;

            //Alert that the menu closed event
            menuClosedEvent(this, null);
        }

        /// <summary>
        /// Overriden dispose method for the class.
        /// </summary>
        /// <param name="disposing">a flag for executing method or not</param>
        protected override void Dispose(bool disposing)
        {
            // Managed cleanup runs only on this path. It disposes the background image given to
            // the constructor, so the caller must not share that image with another control once
            // this panel is disposed.
            if (disposing)
            {
                //Dispose of the panel background image
                this.BackgroundImage.Dispose();

                //Remove the off menu click event
                this.MouseClick -= new MouseEventHandler(offMenuClick);

                //Dispose of the Table Layout Panel and all child menu items
                for (int index = tableLayoutPanel.Controls.Count - 1; index >= 0; index--)
                {
                    // Walks backwards because RemoveAt shifts the later controls down. The cast
                    // requires the table layout panel to hold only ShellMenuItem controls.
                    ShellMenuItem menuItem = (ShellMenuItem)tableLayoutPanel.Controls[index];
                    // A new delegate for the same method on this instance compares equal, so this
                    // removes the handler added in initializeMenuItems.
                    menuItem.Click -= new EventHandler(menuItemClick);
                    // Removed from the collection before disposal, so the table layout panel never
                    // holds a disposed child.
                    tableLayoutPanel.Controls.RemoveAt(index);
                    menuItem.Dispose();
                }
                this.tableLayoutPanel.Controls.Clear();
                this.tableLayoutPanel.Dispose();

                //Dispose of the menu scroll bar if it exists
                if (scrollbar != null)
                {
                    // scrollbar is null when all items fit on the screen.
                    this.Controls.Remove(scrollbar);
                    scrollbar.menuScrollBarUpPictureBox.Click -= new EventHandler(menuScrollUpClick);
                    scrollbar.menuScrollBarUpPictureBox.Click -= new EventHandler(menuScrollDownClick);
                    scrollbar.Dispose();
                }
            }
            base.Dispose(disposing);
        }
    }
}
