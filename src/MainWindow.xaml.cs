/*
 * A dockable platform window that hosts the single static user control and is kept as one instance
 * through a static reference. OpenWindow builds the window only when none exists, first clearing
 * the file-validation flag and the command manager's data, and then shows it. CloseWindow closes
 * it. OnClosed stops running voice recognition through a key-in, clears the reference so the next
 * open starts fresh, and detaches the window.
 */
using System;
using System.Linq;
using Bentley.MstnPlatformNET;
using Bentley.MstnPlatformNET.WPF;
using Bentley.MstnPlatformNET.InteropServices;
using Bentley.DgnPlatformNET.Elements;
using Bentley.GeometryNET;
using Bentley.DgnPlatformNET;
using System.Windows;
using System.Windows.Media;
using System.Drawing;
using MSVoiceCommands.Forms;

namespace MSVoiceCommands
{
    internal class MainWindow : DockableWindow
    {
        /// <summary>
        /// Created once and reused as content by every window instance, so its state survives
        /// closing and reopening.
        /// </summary>
        public static readonly MainWindowUserControl mainPageUserControl = new MainWindowUserControl();
        private static MainWindow mainWindow = null;
        /// <summary>
        /// Shared with BsUtilityFunctions, which checks its open flag and replaces it when showing
        /// help.
        /// </summary>
        public static FrmVoiceCommandHelp frmVoiceCommandHelp = new FrmVoiceCommandHelp();

        public MainWindow()
        {
            this.Content = MainWindow.mainPageUserControl;

            this.Title = "Voice Command Console v1.0";

            // Prevents the window from showing up in taskbar and alt+tab.
            this.Attach(MSVoiceCommandsApp.Instance, MSVoiceCommandsApp.m_sName, new System.Drawing.Size(Convert.ToInt16(MainWindow.mainPageUserControl.ActualWidth), Convert.ToInt16(MainWindow.mainPageUserControl.ActualHeight)));

            // Set the icon for the WPF window
            this.Icon = BsUtilityFunctions.GetIconImageSource();
        }
        #region "Events"
        protected override void OnClosed(EventArgs e)
        {
            try
            {
                if (BsVoiceCommandManager.m_bIsVoiceCommandStarted)
                {
                    Session.Instance.Keyin("MSVOICECOMMANDS STOP");
                }
                // Cleared before detaching so OpenWindow builds a new window even if a later step
                // throws.
                mainWindow = null;

                base.OnClosed(e);
                this.Detach();
            }
            catch (System.Exception ex)
            {
                Console.WriteLine(ex.Message);

            }
         }
        private void DockWindow_ContentCloseQuery(object sender, Bentley.Windowing.ContentCloseEventArgs e)
        {
            if (BsVoiceCommandManager.m_bIsVoiceCommandStarted)
            {
                Session.Instance.Keyin("MSVOICECOMMANDS STOP");
            }
        }
        #endregion

        #region "FUNCTIONS"
        public static void OpenWindow(string unparsed)
        {
            try
            {
                if (mainWindow == null)
                {
                    // Reset only when a window is created; showing an existing window keeps its
                    // loaded commands.
                    MSVoiceCommandsApp.m_bIsVoiceCommandFileValidated = false;
                    BsVoiceCommandManager.ResetData();
                    mainWindow = new MainWindow();

                }
                mainWindow.Show();
            }
            catch (System.Exception ex)
            {
                Console.WriteLine(ex.Message);

            }
        }
        public static void CloseWindow(string unparsed)
        {
            try
            {
                if (mainWindow != null)
                {
                    mainWindow.Close();
                }
            }
            catch (System.Exception ex)
            {
                Console.WriteLine(ex.Message);

            }
        }
        public override void Close()
        {
            base.Close();
        }
        #endregion
    }
}
