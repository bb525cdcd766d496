/*
 * Declares plain data classes made only of public fields, with constructors that fill in defaults;
 * they describe the shell's settings and the settings of three tools. ShellConfig is the root of
 * one tree. It owns a BackgroundConfig with its RGBConfig, the moving-panel and launcher-settings
 * configs, two ShellMenuPanelConfig instances and a list of AppLauncherConfig. Each
 * AppLauncherConfig holds an ExecuteProcessConfig and its own ShellMenuPanelConfig with a list of
 * ShellMenuItemConfig. The three tool configs stand apart from that tree. Every class has a public
 * parameterless constructor, and no type refers back up the tree, so the nesting has a fixed
 * depth.
 */
using System;
using System.Collections.Generic;

namespace ShellCommon
{
    /// <summary>
    /// A fresh instance has every nested object, string and list allocated down the tree. Code can
    /// therefore walk a default tree without null checks; the one exception is
    /// ShellMenuItemConfig.executeProcessActionConfig.
    /// </summary>
    public class ShellConfig
    {
        // Shell's background
        public BackgroundConfig backgroundConfig;

        // Custom app launcher look and feel
        public int appImagePixelSize;

        /// <summary>
        /// ShellAppearanceToolConfig stores 1 and 5000 as the min and max for hold time, and this
        /// field's default of 250 lies between them.
        /// </summary>
        public int appSelectHoldTimeMs;

        /// <summary>
        /// Defaults to 3, which is inside the 1 to 5 pair held in ShellAppearanceToolConfig.
        /// </summary>
        public int appMovingTolerance;

        /// <summary>
        /// Defaults to 250, which is inside the 50 to 500 pair held in ShellAppearanceToolConfig.
        /// </summary>
        public int shellMenuWidth;

        public AppMovingPanelConfig appMovingPanelConfig;

        /// <summary>
        /// This instance and the one below are separate objects, so editing one menu's settings
        /// does not change the other's.
        /// </summary>
        public ShellMenuPanelConfig offAppHoldDownMenuPanelConfig;

        public ShellMenuPanelConfig onAppHoldDownMenuPanelConfig;

        public LauncherSettingsPanelConfig launcherSettingsPanelConfig;

        /// <summary>
        /// Starts empty; each entry owns its own action sub-configs.
        /// </summary>
        public List<AppLauncherConfig> appLauncherConfigs;

        public ShellConfig()
        {
            this.backgroundConfig = new BackgroundConfig();

            // This 100 lies inside the 10 to 500 pair in ShellAppearanceToolConfig and equals
            // AppLauncherToolConfig.defaultAppImagePixelSize.
            this.appImagePixelSize = 100;

            this.appSelectHoldTimeMs = 250;

            this.appMovingTolerance = 3;

            this.shellMenuWidth = 250;

            this.appMovingPanelConfig = new AppMovingPanelConfig();

            this.offAppHoldDownMenuPanelConfig = new ShellMenuPanelConfig();

            this.onAppHoldDownMenuPanelConfig = new ShellMenuPanelConfig();

            this.launcherSettingsPanelConfig = new LauncherSettingsPanelConfig();

            this.appLauncherConfigs = new List<AppLauncherConfig>();
        }
    }

    /// <summary>
    /// The components are plain ints and nothing checks their range. Every RGBConfig created in
    /// this file uses the parameterless constructor, so each starts as black (0, 0, 0).
    /// </summary>
    public class RGBConfig
    {
        public int red;

        public int green;

        public int blue;

        public RGBConfig()
        {
            this.red = 0;

            this.green = 0;

            this.blue = 0;
        }

        /// <summary>
        /// Stores the three values exactly as given, with no validation.
        /// </summary>
        public RGBConfig(int red, int green, int blue)
        {
            this.red = red;

            this.green = green;

            this.blue = blue;
        }
    }

    /// <summary>
    /// A default instance pairs isImage false with an empty image path and a black rgbConfig. The
    /// layout is a free-form string defaulting to "Stretch", so nothing rejects any value here.
    /// </summary>
    public class BackgroundConfig
    {
        public RGBConfig rgbConfig;

        public bool isImage;

        public string backgroundImagePath;

        public string backgroundImageLayout;

        public BackgroundConfig()
        {
            this.rgbConfig = new RGBConfig();

            this.isImage = false;

            this.backgroundImagePath = string.Empty;

            this.backgroundImageLayout = "Stretch";
        }
    }

    public class AppLauncherConfig
    {
        public string appName;

        public string appImagePath;

        public string appDescription;

        public ShellAction launcherClickAction;

        // Action is EXECUTE_PROCESS
        public ExecuteProcessConfig executeProcessActionConfig;

        // Action is OPEN_SHELL_MENU
        public ShellMenuPanelConfig menuPanelActionConfig;

        /// <summary>
        /// Both action sub-configs are allocated whatever launcherClickAction holds, so neither is
        /// null. Changing only the action leaves the other sub-config's data in place.
        /// EDIT_LAUNCHER and NOT_DEFINED have no sub-config of their own.
        /// </summary>
        public AppLauncherConfig()
        {
            this.appName = string.Empty;

            this.appImagePath = string.Empty;

            this.appDescription = string.Empty;

            this.launcherClickAction = ShellAction.NOT_DEFINED;

            this.executeProcessActionConfig = new ExecuteProcessConfig();

            this.menuPanelActionConfig = new ShellMenuPanelConfig();
        }
    }

    /// <summary>
    /// Keeps the executable path and its arguments as two separate strings, both empty by default.
    /// </summary>
    public class ExecuteProcessConfig
    {
        public string appExecPath;

        public string appArgs;

        public ExecuteProcessConfig()
        {
            this.appExecPath = string.Empty;

            this.appArgs = string.Empty;
        }
    }

    public class AppMovingPanelConfig
    {
        public string trashCanBannerBackgroundImagePath;

        public string trashCanBannerIconImagePath;

        public int trashCanBannerHeight;

        public int trashCanBannerRGBAlpha;

        public RGBConfig trashCanBannerRGBColor;

        public RGBConfig selectedTrashCanBannerRGBColor;

        public AppMovingPanelConfig()
        {
            this.trashCanBannerBackgroundImagePath = string.Empty;

            this.trashCanBannerIconImagePath = string.Empty;

            // The defaults are a banner height of 100, which falls inside
            // ShellAppearanceToolConfig's 20 to 300 pair, and an alpha of 128. Both banner colours
            // start black.
            this.trashCanBannerHeight = 100;

            this.trashCanBannerRGBAlpha = 128;

            this.trashCanBannerRGBColor = new RGBConfig();

            this.selectedTrashCanBannerRGBColor = new RGBConfig();
        }
    }

    /// <summary>
    /// The same type serves both hold-down menus and each launcher's OPEN_SHELL_MENU panel.
    /// </summary>
    public class ShellMenuPanelConfig
    {
        public string menuBackgroundImagePath;

        public string menuBannerImagePath;

        public string menuScrollBarBackgroundImagePath;

        public string menuScrollBarUpButtonImagePath;

        public string menuScrollBarDownButtonImagePath;

        public int menuItemPadding;

        public int menuScrollBarWidth;

        public int menuScrollRate;

        public double menuItemAspectRatio;

        /// <summary>
        /// Items carry no panel config of their own, so this tree nests menus only one level below
        /// a launcher.
        /// </summary>
        public List<ShellMenuItemConfig> menuItemConfigs;

        /// <summary>
        /// Only the strings and the item list get defaults here. Padding, scroll-bar width, scroll
        /// rate and aspect ratio stay at 0.
        /// </summary>
        public ShellMenuPanelConfig()
        {
            this.menuBackgroundImagePath = string.Empty;

            this.menuBannerImagePath = string.Empty;

            this.menuScrollBarBackgroundImagePath = string.Empty;

            this.menuScrollBarUpButtonImagePath = string.Empty;

            this.menuScrollBarDownButtonImagePath = string.Empty;

            this.menuItemConfigs = new List<ShellMenuItemConfig>();
        }
    }

    public class ShellMenuItemConfig
    {
        public string menuItemBannerImagePath;

        public string menuItemIconImagePath;

        public ShellAction menuItemAction;

        // Action is EXECUTE_PROCESS
        public ExecuteProcessConfig executeProcessActionConfig;

        /// <summary>
        /// executeProcessActionConfig is not allocated here, unlike in AppLauncherConfig, so a
        /// default item holds null there even when menuItemAction is set to EXECUTE_PROCESS.
        /// </summary>
        public ShellMenuItemConfig()
        {
            this.menuItemBannerImagePath = string.Empty;

            this.menuItemIconImagePath = string.Empty;

            this.menuItemAction = ShellAction.NOT_DEFINED;
        }
    }

    /// <summary>
    /// All image paths start empty, and the font size starts at 12, the same as the font defaults
    /// in both tool configs.
    /// </summary>
    public class LauncherSettingsPanelConfig
    {
        public string bannerImagePath;

        public string submitButtonImagePath;

        public string cancelButtonImagePath;

        public string settingBackgroundsImagePath;

        public string browseFolderButtonImagePath;

        public string appNameBannerImagePath;

        public string appImageBannerImagePath;

        public string appDescriptionBannerImagePath;

        public string launcherActionBannerImagePath;

        public float settingNameFontEmSize;

        public LauncherSettingsPanelConfig()
        {
            this.bannerImagePath = string.Empty;
 
            this.submitButtonImagePath = string.Empty;
            
            this.cancelButtonImagePath = string.Empty;
            
            this.settingBackgroundsImagePath = string.Empty;
            
            this.browseFolderButtonImagePath = string.Empty;
            
            this.appNameBannerImagePath = string.Empty;
            
            this.appImageBannerImagePath = string.Empty;
            
            this.appDescriptionBannerImagePath = string.Empty;
            
            this.launcherActionBannerImagePath = string.Empty;

            this.settingNameFontEmSize = 12f;
        }
    }

    public class ShellAppearanceToolConfig
    {
        public string bannerImagePath;

        public string submitButtonImagePath;

        public string cancelButtonImagePath;

        public string settingBackgroundsImagePath;

        public int bannerScreenHeightRelation;

        public int screenWidthRelation;

        public int screenHeightRelation;

        public double formOpacity;

        public float settingNameFontEmSize;

        public string appImagePixelSizeBannerImagePath;

        /// <summary>
        /// The five min/max pairs bracket the matching ShellConfig and AppMovingPanelConfig
        /// defaults. For example, an image size of 100 lies within 10 to 500, and a hold time of
        /// 250 lies within 1 to 5000. No code in this file checks values against these bounds.
        /// </summary>
        public int appImagePixelSizeMinValue;

        public int appImagePixelSizeMaxValue;

        public string appSelectHoldTimeMsBannerImagePath;

        public int appSelectHoldTimeMsMinValue;

        public int appSelectHoldTimeMsMaxValue;

        public string appMovingToleranceBannerImagePath;

        public int appMovingToleranceMinValue;

        public int appMovingToleranceMaxValue;

        public string trashCanBannerHeightBannerImagePath;

        public int trashCanBannerHeightMinValue;

        public int trashCanBannerHeightMaxValue;

        public string shellMenuWidthBannerImagePath;

        public int shellMenuWidthMinValue;

        public int shellMenuWidthMaxValue;

        /// <summary>
        /// bannerScreenHeightRelation, screenWidthRelation, screenHeightRelation and formOpacity
        /// are not assigned here, so they stay 0. BackgroundSelectToolConfig starts the same fields
        /// at 7, 1, 1 and 1.0.
        /// </summary>
        public ShellAppearanceToolConfig()
        {
            this.bannerImagePath = string.Empty;

            this.submitButtonImagePath = string.Empty;

            this.cancelButtonImagePath = string.Empty;
            
            this.settingBackgroundsImagePath = string.Empty;

            this.settingNameFontEmSize = 12f;

            this.appImagePixelSizeBannerImagePath = string.Empty;

            this.appImagePixelSizeMinValue = 10;

            this.appImagePixelSizeMaxValue = 500;

            this.appSelectHoldTimeMsBannerImagePath = string.Empty;

            this.appSelectHoldTimeMsMinValue = 1;

            this.appSelectHoldTimeMsMaxValue = 5000;

            this.appMovingToleranceBannerImagePath = string.Empty;

            this.appMovingToleranceMinValue = 1;

            this.appMovingToleranceMaxValue = 5;

            this.trashCanBannerHeightBannerImagePath = string.Empty;

            this.trashCanBannerHeightMinValue = 20;

            this.trashCanBannerHeightMaxValue = 300;

            this.shellMenuWidthBannerImagePath = string.Empty;

            this.shellMenuWidthMinValue = 50;

            this.shellMenuWidthMaxValue = 500;
        }
    }

    public class BackgroundSelectToolConfig
    {
        public string bannerImagePath;

        public string cancelButtonImagePath;

        public int bannerScreenHeightRelation;

        public int screenWidthRelation;

        public int screenHeightRelation;

        public int backgroundPreviewWidthPixels;

        public int backgroundPreviewHeightPixels;

        public double formOpacity;

        /// <summary>
        /// Starts empty, so a default instance offers no solid colours.
        /// </summary>
        public List<RGBConfig> solidBackgroundColorChoices;

        public BackgroundSelectToolConfig()
        {
            this.bannerImagePath = string.Empty;

            this.cancelButtonImagePath = string.Empty;

            this.bannerScreenHeightRelation = 7;

            this.screenWidthRelation = 1;

            this.screenHeightRelation = 1;

            // Together with the height, this gives a 16:9 preview, since 320 / 180 = 16 / 9.
            this.backgroundPreviewWidthPixels = 320;

            this.backgroundPreviewHeightPixels = 180;

            this.formOpacity = 1.0;

            this.solidBackgroundColorChoices = new List<RGBConfig>();
        }
    }

    public class AppLauncherToolConfig
    {
        public string bannerImagePath;

        public string cancelButtonImagePath;

        public string addCustomAppLauncherImagePath;

        public int defaultAppImagePixelSize;

        public int bannerScreenHeightRelation;

        public int screenWidthRelation;

        public int screenHeightRelation;

        public double formOpacity;

        public float appDescriptionFontEmSize;

        /// <summary>
        /// Has the same element type as ShellConfig.appLauncherConfigs.
        /// </summary>
        public List<AppLauncherConfig> defaultAppLauncherConfigs;

        /// <summary>
        /// formOpacity is not assigned and stays 0.0, while the relation fields get 7, 1 and 1, as
        /// in BackgroundSelectToolConfig.
        /// </summary>
        public AppLauncherToolConfig()
        {
            this.bannerImagePath = string.Empty;

            this.cancelButtonImagePath = string.Empty;

            this.addCustomAppLauncherImagePath = string.Empty;

            this.defaultAppImagePixelSize = 100;

            this.bannerScreenHeightRelation = 7;

            this.screenWidthRelation = 1;

            this.screenHeightRelation = 1;

            this.appDescriptionFontEmSize = 12f;

            this.defaultAppLauncherConfigs = new List<AppLauncherConfig>();
        }
    }
}
