/*
 * Static helpers shared by the toolbar and the forms. They find open WinForms forms by name
 * without regard to case and show or reuse the command list and message forms. They also turn
 * embedded icon and bitmap resources into WPF image sources for the toolbar state button. The On
 * and Off button setters also record the console state in MyToolbar, which
 * OnVoiceCommandStateChange reads. The Sleeping setter changes only the image and tooltip.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Interop;
using System.Drawing;
using System.IO;
using System.Windows.Threading;
using System.Diagnostics;
using DrawingColor = System.Drawing.Color;
using System.Windows.Forms;
using System.Xml.XPath;

namespace MSVoiceCommands
{
    static class ToolUtilities
    {
        /// <summary>
        /// Returns the first open form whose Name matches ignoring case, and activates it if
        /// AutoFocus is set. A blank name or no match gives null. A null name throws inside Trim,
        /// which is caught and also gives null.
        /// </summary>
        public static System.Windows.Forms.Form GetFormInstance(string FormName, bool AutoFocus = false)
        {
            try
            {
                if (FormName.Trim() == "")
                {
                    return null;
                }

                System.Windows.Forms.Form retForm = null;

                for (int i = 0; i <= System.Windows.Forms.Application.OpenForms.Count - 1; i++)
                {
                    if (System.Windows.Forms.Application.OpenForms[i].Name.ToUpper() == FormName.ToUpper())
                    {
                        retForm = System.Windows.Forms.Application.OpenForms[i];
                        break;
                    }
                }

                if (AutoFocus && retForm != null)
                {
                    retForm.Activate();
                    retForm.Focus();
                }

                return retForm;
            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// Get the Icon of the application
        /// </summary>
        /// <returns></returns>
        public static System.Windows.Media.ImageSource GetIconImageSource()
        {
            System.Drawing.Icon icon = MSVoiceCommands.Properties.Resources.AppIcon;
            // Empty rect and default options convert the whole icon at its own size.
            System.Windows.Media.ImageSource Image = System.Windows.Interop.Imaging.CreateBitmapSourceFromHIcon(icon.Handle, Int32Rect.Empty, System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
            // The image source holds its own copy, so the icon read from the resources is released.
            icon.Dispose();

            return Image;
        }
        /// <summary>
        /// Shows VoiceCommands list in new Window...
        /// </summary>
        public static void ShowVoiceCommandListDlg()
        {
            try
            {
                // A form that has been closed cannot be shown again, so a new instance replaces
                // it. An open one is brought to the front.
                if (!MyToolbar.m_frmVoiceCommands.m_bIsOpened)
                {
                    MyToolbar.m_frmVoiceCommands = new Forms.FrmVoiceCommands();
                    MyToolbar.m_frmVoiceCommands.Show();
                }
                else
                {
                    Forms.FrmVoiceCommands.m_Instance.Activate();
                    Forms.FrmVoiceCommands.m_Instance.Focus();
                }
            }
            catch (System.Exception ex)
            { Trace.WriteLine(ex.Message); }
        }
        /// <summary>
        /// Hides VoiceCommands list in new Window...
        /// </summary>
        public static void HideVoiceCommandHelp()
        {
            // Has no try block, so an exception from Close reaches the caller.
            if (MyToolbar.m_frmVoiceCommands.m_bIsOpened)
            {
                MyToolbar.m_frmVoiceCommands.Close();
            }
        }        
        /// <summary>
        /// Shows Message in FrmMessageBox
        /// </summary>
        /// <param name="MessageText">string</param>
        public static void ShowMessage(string MessageText)
        {
            try
            {
                Forms.FrmMessageBox msgBox = null;

                // Reuses one message box found by the name FRMMESSAGEBOX. A later message replaces
                // the text of one already on screen instead of opening a second box.
                for (int i = 0; i <= System.Windows.Forms.Application.OpenForms.Count - 1; i++)
                {
                    if (System.Windows.Forms.Application.OpenForms[i].Name.ToUpper() == "FRMMESSAGEBOX")
                    {
                        msgBox = (Forms.FrmMessageBox)System.Windows.Forms.Application.OpenForms[i];
                        break;
                    }
                }

                if (msgBox == null)
                {
                    // Creates a message box only when none is open.
                    msgBox = new Forms.FrmMessageBox();
                }

                if (msgBox != null)
                {
                    msgBox.lblMessage.Text = MessageText;
                    msgBox.Show();
                    msgBox.Focus();
                }
            }
            catch (System.Exception ex)
            { System.Console.Write(ex.Message); }
        }
        /// <summary>
        /// Set the state button image to On
        /// </summary>
        public static void SetVoiceCommandStateButtonIconToOn()
        {
            System.Drawing.Bitmap bitmap = MSVoiceCommands.Properties.Resources.Mic_On;
            // GetHbitmap creates a new GDI bitmap on each call; it is deleted once WPF has copied it.
            IntPtr bmpHandle = bitmap.GetHbitmap();

            // A zero palette handle and an empty rect convert the full bitmap.
            System.Windows.Media.Imaging.BitmapSource bitmapSourceFromHBitmap = Imaging.CreateBitmapSourceFromHBitmap(bmpHandle, IntPtr.Zero, Int32Rect.Empty, System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
            DeleteObject(bmpHandle);
            MyToolbar.m_ToolbarControl.btnVoiceCommandState.Background = new ImageBrush(bitmapSourceFromHBitmap);
            // Recording On here is what makes the next state-button click send STOP.
            MyToolbar.m_eVoiceCommandsConsoleState = VoiceCommandsConsoleState.On;
            MyToolbar.m_ToolbarControl.btnVoiceCommandState.ToolTip = "Voice Command Console is started";
        }
        /// <summary>
        /// Set the state button image to Off
        /// </summary>
        public static void SetVoiceCommandStateButtonIconToOff()
        {
            System.Drawing.Bitmap bitmap = MSVoiceCommands.Properties.Resources.Mic_Off;
            IntPtr bmpHandle = bitmap.GetHbitmap();

            System.Windows.Media.Imaging.BitmapSource bitmapSourceFromHBitmap = Imaging.CreateBitmapSourceFromHBitmap(bmpHandle, IntPtr.Zero, Int32Rect.Empty, System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
            DeleteObject(bmpHandle);
            MyToolbar.m_ToolbarControl.btnVoiceCommandState.Background = new ImageBrush(bitmapSourceFromHBitmap);
            // Recording Off makes the next state-button click send START.
            MyToolbar.m_eVoiceCommandsConsoleState = VoiceCommandsConsoleState.Off;
            MyToolbar.m_ToolbarControl.btnVoiceCommandState.ToolTip = "Voice Command Console is stoped";
        }
        /// <summary>
        /// Set the state button image to Sleeping
        /// </summary>
        public static void SetVoiceCommandStateButtonIconToSleeping()
        {
            // Leaves the console state unchanged, so state-button clicks still act on the last On
            // or Off value set.
            System.Drawing.Bitmap bitmap = MSVoiceCommands.Properties.Resources.Mic_Sleeping;
            IntPtr bmpHandle = bitmap.GetHbitmap();

            System.Windows.Media.Imaging.BitmapSource bitmapSourceFromHBitmap = Imaging.CreateBitmapSourceFromHBitmap(bmpHandle, IntPtr.Zero, Int32Rect.Empty, System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
            DeleteObject(bmpHandle);
            MyToolbar.m_ToolbarControl.btnVoiceCommandState.Background = new ImageBrush(bitmapSourceFromHBitmap);
            MyToolbar.m_ToolbarControl.btnVoiceCommandState.ToolTip = "Deactivated for now...Say: Hello";
        }
        /// <summary>
        /// Frees the GDI bitmap handles that GetHbitmap creates in the icon setters.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("gdi32.dll")]
        private static extern bool DeleteObject(IntPtr hObject);
        /// <summary>
        /// Returns the shared application data path with a subfolder named after the add-in, for
        /// example ending in "\MSVoiceCommands". It does not create the folder.
        /// </summary>
        public static string GetAppDataFolderPath()
        {
            string strAppDirPath = QuasaVan.GeneralUtilities.GetAppDataFolderPath();

            strAppDirPath = System.IO.Path.Combine(strAppDirPath, MSVoiceCommandsApp.m_sName);

            return strAppDirPath;
        }
    }
}
