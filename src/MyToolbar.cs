/*
 * Hosts the voice command toolbar in one dockable window at a time. OpenWindow creates the window
 * when none exists and keeps it in s_MyToolbar until OnClosed clears it. Static fields hold state
 * that other classes share: the toolbar control, the command list form and the console state that
 * OnVoiceCommandStateChange reads to pick a key-in. Closing the window by either route sends the
 * STOP key-in while recognition runs. The docking callbacks pin the height to CommonDockSize and
 * do nothing when GetIsValidSize finds a negative dimension.
 */
using System;
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel.Design;

using Bentley.MstnPlatformNET;
using Bentley.MstnPlatformNET.WPF;
using Bentley.MstnPlatformNET.GUI;
using Bentley.UI.Threading;
using Bentley.ResourceManagement;

namespace MSVoiceCommands
{
    class MyToolbar : DockableToolbar, IGuiDockable
    {
        /// <summary>
        /// Created once for the class and reused by every MyToolbar instance, so its text and combo
        /// selections carry over when the window is closed and reopened. ToolUtilities also writes
        /// to its state button directly.
        /// </summary>
        public static ToolbarControl m_ToolbarControl = new ToolbarControl();
        /// <summary>
        /// Created up front so that m_bIsOpened can be read before any list has been shown.
        /// ToolUtilities.ShowVoiceCommandListDlg replaces it with a new form whenever it is not
        /// open.
        /// </summary>
        public static Forms.FrmVoiceCommands m_frmVoiceCommands = new Forms.FrmVoiceCommands();
        /// <summary>
        /// Only the ToolUtilities On and Off icon setters change this value, and
        /// OnVoiceCommandStateChange switches on it to toggle the engine.
        /// </summary>
        public static VoiceCommandsConsoleState m_eVoiceCommandsConsoleState = VoiceCommandsConsoleState.Off;
        public static DetailedViewState m_eDetailedViewState = DetailedViewState.Default;
        /// <summary>
        /// Holds the single live window, or null when none is open. OpenWindow assigns it and
        /// OnClosed clears it.
        /// </summary>
        public static MyToolbar s_MyToolbar = null;
        /// <summary>
        /// Holds the last size whose width WindowMoving overrode, so that an identical later
        /// request is overridden again.
        /// </summary>
        private System.Drawing.Size m_rejectedSize = System.Drawing.Size.Empty;

        #region Constructors...
        /// <summary>
        /// Fixes the window at 682 by 42 by making the minimum and maximum sizes equal. It then
        /// attaches to the add-in, which needs MSVoiceCommandsApp.Instance, so Run must already
        /// have executed.
        /// </summary>
        public MyToolbar()
        {
            System.Int32 nWidth = 682;
            System.Int32 nHeight = 42;
            // Set the H/W of the WPF 
            this.Height = nHeight;
            this.Width = nWidth;

            // If sizeToContent = SizeToContent.Manual, then the Min and Max H/W of the WPF 
            // define its resizable capabilites 
            this.MinHeight = nHeight;
            this.MaxHeight = nHeight;
            this.MinWidth = nWidth;
            this.MaxWidth = nWidth;

            this.HostSize = new System.Drawing.Size(nWidth, nHeight);
            this.RenderSize = new System.Windows.Size(nWidth, nHeight);

            m_ToolbarControl.VerticalContentAlignment = System.Windows.VerticalAlignment.Top;
            m_ToolbarControl.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Left;
            m_ToolbarControl.VerticalAlignment = System.Windows.VerticalAlignment.Top;
            m_ToolbarControl.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            // Each new window takes the same static control as its content.
            this.Content = m_ToolbarControl;
            this.ClipToBounds = false;
            this.ResizeMode = ResizeMode.CanResizeWithGrip;
            this.SizeToContent = System.Windows.SizeToContent.Manual;
            this.WindowStyle = System.Windows.WindowStyle.ToolWindow;

            // Set UserControl's alignment property
            this.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            this.VerticalAlignment = System.Windows.VerticalAlignment.Top;
            this.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Left;
            this.VerticalContentAlignment = System.Windows.VerticalAlignment.Top;

            #region Toolbar Properties data....
            /**   
            Icon: needed to set over base class and this Icon will shown on caption bar
                  also serve as the default Icon for dialog if it is added to toolbar

            **/
            this.Icon = ToolUtilities.GetIconImageSource();
            this.Title = "Voice Command Console v1.1";
            /*  This event is called immediately before the docking shield first becomes invisible due to clicking on it...
             * The DockWindow has not yet been attached, thus we can change AttachPoint here.
            */
            AttachingToHost += MyToolbar_AttachingToHost;

            /*  This event is called when the DockWindow is detached from its current DockSite...
                This is a good place to save state and restore state variables... 
            */
            DetachingFromHost += MyToolbar_DetachingFromHost;
            // Closing from the dock UI also stops recognition. The event args are left untouched,
            // so the close is never cancelled here.
            ContentCloseQuery += DockWindow_ContentCloseQuery;
            #endregion

            // Attach uses the add-in instance that Run stores. If it runs before Run, the instance
            // passed is null.
            Attach(MSVoiceCommandsApp.Instance, MSVoiceCommandsApp.m_sName);
            this.AutoOpen = true;
            RefreshToolbar();            
        }
        #endregion Constructors...

        /// <summary>
        /// Called by OpenWindow after every show. MaxWidth stays 682 while only the minimum drops
        /// to 128.
        /// </summary>
        public void UpdateMinWidth()
        {
            this.MinWidth = 128;   // if the control is docked, this forces a resized once detached
        }

        /// <summary>
        /// Stops recognition first while the manager flag is set, then closes, detaches and
        /// disposes. Clearing s_MyToolbar makes the next OpenWindow build a new window and reset
        /// the data. If any step throws, the message is printed and s_MyToolbar stays set.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            try
            {
                if (BsVoiceCommandManager.m_bIsVoiceCommandStarted)
                {
                    Bentley.MstnPlatformNET.Session.Instance.Keyin("MSVOICECOMMANDS STOP");
                }

                base.OnClosed(e);
                Detach();

                base.Dispose();
                s_MyToolbar = null;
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
                Bentley.MstnPlatformNET.Session.Instance.Keyin("MSVOICECOMMANDS STOP");
            }
        }

        /// <summary>
        /// Open our BsVoiceCommands docking window
        /// </summary>
        /// <param name="unparsed">String keyin string typically not used</param>
        public static void OpenWindow(String unparsed)
        {
            try
            {
                // Only a new window resets the validation flag and the manager data, before it is
                // constructed. An existing window is just shown and activated again.
                if (s_MyToolbar == null)
                {
                    MSVoiceCommandsApp.m_bIsVoiceCommandFileValidated = false;
                    BsVoiceCommandManager.ResetData();
                    s_MyToolbar = new MyToolbar();
                }

                s_MyToolbar.Show();
                s_MyToolbar.Activate();
                s_MyToolbar.UpdateLayout();
                s_MyToolbar.UpdateMinWidth();
            }
            catch (System.Exception ex)
            { System.Console.WriteLine(ex.Message); }
        }



        /// <summary>
        /// Close our BsVoiceCommands docking window
        /// </summary>
        /// <param name="unparsed">String keyin string typically not used</param>
        public static void CloseWindow(String unparsed)
        {
            try
            {
                // The null check makes a second CloseWindow call a no-op.
                if (s_MyToolbar != null)
                {
                    s_MyToolbar.Close();              
                    // OnClosed clears s_MyToolbar unless the close was cancelled.
                    s_MyToolbar?.UpdateLayout();
                }
            }
            catch (System.Exception ex)
            { System.Console.WriteLine(ex.Message); }
        }

        /// <summary>
        /// Hide our BsVoiceCommands docking window
        /// </summary>
        public override void Hide()
        {
            try
            {
                // Hides only while a window is registered in s_MyToolbar.
                if (s_MyToolbar != null)
                {
                    base.Hide();
                }
            }
            catch (System.Exception ex)
            { System.Console.WriteLine(ex.Message); }
        }

        /// <summary>
        /// The height always follows CommonDockSize. Docked top or bottom, the width is the current
        /// ActualWidth and the height fits. Floating also fits the height but leaves the width as
        /// requested. Left and right docks use a fixed extent. The method returns false only for an
        /// invalid size; after an exception it still returns true.
        /// </summary>
        public bool GetDockedExtent(GuiDockPosition dockPosition, ref GuiDockExtent extentFlag, ref System.Drawing.Size dockExtent)
        {
            try
            {
                if (!GetIsValidSize()) return false;

                dockExtent.Height = this.CommonDockSize.Height;

                if (dockPosition == GuiDockPosition.DockPositionTop || dockPosition == GuiDockPosition.DockPositionBottom)
                {
                    dockExtent.Width = (int)this.ActualWidth;
                    extentFlag = GuiDockExtent.FitVertical;
                }
                else if (dockPosition == GuiDockPosition.DockPositionFloating)
                {
                    extentFlag = GuiDockExtent.FitVertical;
                }
                else
                {
                    extentFlag = GuiDockExtent.FixedExtent;
                }
            }
            catch (System.Exception ex)
            { System.Console.WriteLine(ex.Message); }

            return true;
        }

        public bool WindowMoving(WindowMovingCorner corners, ref System.Drawing.Size newSize)
        {
            try
            {
                if (!GetIsValidSize()) return false;

                newSize.Height = this.CommonDockSize.Height;

                // Only a drag from the top-left corner keeps its requested width, and only if that
                // size differs from the last overridden one. Example: a drag from another corner
                // asking for 700 wide is set back to ActualWidth and recorded. A later top-left
                // request with the same 700 size is also set back to ActualWidth.
                if (WindowMovingCorner.WindowCornerTopLeft != corners || m_rejectedSize.Equals(newSize))
                {
                    m_rejectedSize = newSize;
                    newSize.Width = (int)this.ActualWidth;
                }
            }
            catch (System.Exception ex)
            { System.Console.WriteLine(ex.Message); }

            return true;
        }

        #region Docking Event...

        private void MyToolbar_AttachingToHost(object sender, AttachingToHostEventArgs e)
        {
            // The window always attaches at the host origin, and the toolbar is then refreshed.
            e.AttachPoint = new System.Drawing.Point(0, 0);
            RefreshToolbar();
        }

        private void MyToolbar_DetachingFromHost(object sender, EventArgs e)
        {
        }

        #endregion

        #region Docking Overrides...

        protected override void OnHostResize()
        {
            try
            {
                // Skips the base resize while any size is negative, then forces the toolbar
                // visible after the host resizes.
                if (!GetIsValidSize())
                    return;

                base.OnHostResize();
                this.Visibility = Visibility.Visible;

            }
            catch (System.Exception ex)
            { System.Console.WriteLine(ex.Message); }
        }

        protected override void OnHostUpdate()
        {
            try
            {
                // Uses the same guard as OnHostResize: no base update while any size is negative,
                // and the toolbar is made visible afterwards.
                if (!GetIsValidSize())
                    return;

                base.OnHostUpdate();
                this.Visibility = Visibility.Visible;
            }
            catch (System.Exception ex)
            { System.Console.WriteLine(ex.Message); }
        }

        #endregion

        /// <summary>
        /// Called from the constructor and on every attach. DoEvents drains pending dispatcher work
        /// before activation and layout run.
        /// </summary>
        public void RefreshToolbar()
        {

            try
            {
                // Library interface for performing some coneinient tasks associted with dispatchers than other cocept
                // can execute long running operatios with Dispatcher... Dispatcher exectuion is a way of prcessing
                // work items a a priorty
                DispatcherHelper.DoEvents();

                // call WPF layout algorithm and co-ordinate system updates
                this.Activate();
                this.UpdateLayout();
                this.ShowActivated = true;
                System.Console.WriteLine("in Function at : " + DateTime.Now.ToShortTimeString());
            }
            catch (System.Exception ex)
            { System.Console.WriteLine(ex.Message); }
        }

        private bool GetIsValidSize()
        {
            // A negative value in either the dock size or the window size marks the state as
            // unusable for docking calculations.
            if (this.CommonDockSize.Height < 0 || this.CommonDockSize.Width < 0 || this.Height < 0 || this.Width < 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Toggles through key-ins, not direct calls: Off sends START and On sends STOP. The
        /// console state itself changes only when the icon setters run, so a click while Sleeping
        /// does nothing.
        /// </summary>
        public static void OnVoiceCommandStateChange()
        {
            try
            {
                switch (m_eVoiceCommandsConsoleState)
                {
                    case VoiceCommandsConsoleState.Off:
                        Bentley.MstnPlatformNET.Session.Instance.Keyin("MSVOICECOMMANDS START");
                        break;
                    case VoiceCommandsConsoleState.On:
                        Bentley.MstnPlatformNET.Session.Instance.Keyin("MSVOICECOMMANDS STOP");
                        break;
                    case VoiceCommandsConsoleState.Sleeping:
                        break;
                    default:
                        break;
                }
            }
            catch (System.Exception ex)
            { System.Console.WriteLine(ex.Message); }
        }
    }



}
