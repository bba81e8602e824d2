/*
 * Static helpers shared by the add-in: they find an open Windows Forms form by name, turn the
 * embedded app icon into a WPF image source, run platform key-ins, and show or hide the help and
 * message forms. RunKeyInCommand falls back to ShowMessage when a key-in throws. ShowMessage
 * reuses any frmMessageBox already in the open-forms list, so repeated messages land in one box.
 * The help form is held in MainWindow's static field, and its open flag decides whether a new one
 * is built. Each helper catches its own failures except HideVoiceCommandHelp and
 * GetIconImageSource.
 */
using System;
using Bentley.MstnPlatformNET;
using System.Windows.Media;
using Form = System.Windows.Forms.Form;
using Application = System.Windows.Forms.Application;
using Bentley.DgnPlatformNET;
using MSVoiceCommands.Forms;
using System.Windows.Media.Imaging;
using System.Windows;
using System.Windows.Interop;

namespace MSVoiceCommands
{
    static internal class BsUtilityFunctions
    {
        public static Form GetFormInstance(string FormName, bool AutoFocus = false)
        {
            try
            {
                // A name of only whitespace returns null at once; a null name throws here, and the
                // catch below turns that into null as well.
                if (FormName.Trim() == "") return null;

                Form frm = null;
                // Scans the open forms and keeps the first whose Name matches ignoring case, so
                // "frmmessagebox" finds a form named "frmMessageBox".
                for (int i = 0; i <= Application.OpenForms.Count - 1; i++)
                {
                    if (Application.OpenForms[i].Name.ToUpper() == FormName.ToUpper()) // check if the requested form is open
                    {
                        frm = Application.OpenForms[i];
                        break;
                    }
                }
                // Focus is moved only when asked for and a form was found; otherwise the result is
                // just returned.
                if (AutoFocus)
                {
                    if (frm != null)
                    {
                        frm.Activate();
                        frm.Focus();
                    }
                }
                return frm;
            }
            catch
            {
                return null;
            }
        }
        public static System.Windows.Media.ImageSource GetIconImageSource()
        {
            var icon = Properties.Resources.AppIcon;
            // An empty rectangle converts the whole icon at its own size.
            System.Windows.Media.ImageSource imageSource = System.Windows.Interop.Imaging.CreateBitmapSourceFromHIcon(
                           icon.Handle,
                           System.Windows.Int32Rect.Empty,
                           System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
            // The image source holds its own copy, so the icon read from the resources is released.
            icon.Dispose();
            return imageSource;
        }

        public static void RunKeyInCommand(String keyIn)
        {
            try
            {
                Session.Instance.Keyin(keyIn);
            }
            catch
            {
                // A throwing key-in is reported in the shared message box instead of reaching the
                // caller.
                ShowMessage("Failed to execute KeyIn command: " + keyIn);
            }
        }

        public static void ShowVoiceCommandHelp()
        {
            try
            {
                // When the help form is not open, a new one replaces the static reference;
                // otherwise the form's own static instance is brought forward.
                if (!MainWindow.frmVoiceCommandHelp.bIsOpened)
                {
                    MainWindow.frmVoiceCommandHelp = new FrmVoiceCommandHelp();
                    MainWindow.frmVoiceCommandHelp.Show();

                }
                else
                {
                    FrmVoiceCommandHelp.instance.Activate();
                    FrmVoiceCommandHelp.instance.Focus();

                }

            }
            catch (System.Exception ex)
            {
                Console.WriteLine(ex.Message);

            }
        }
        public static void HideVoiceCommandHelp()
        {
            if (MainWindow.frmVoiceCommandHelp.bIsOpened)
            {
                MainWindow.frmVoiceCommandHelp.Close();
            }
        }
        public static void ShowMessage(string MessageText)
        {
            try
            {
                frmMessageBox frm = null;
                for (int i = 0; i <= Application.OpenForms.Count - 1; i++)
                {
                    // The box is matched by the Name its designer code assigns, so a box hidden by
                    // its timer is found and reused with the new text.
                    if (Application.OpenForms[i].Name.ToUpper() == "FRMMESSAGEBOX") // check if the message box form is open
                    {
                        frm = (frmMessageBox)Application.OpenForms[i];
                        break;
                    }
                }

                if (frm == null)
                {
                    frm = new frmMessageBox();
                }
                if (frm != null)
                {
                    frm.lblMessage.Text = MessageText;
                    frm.Show();
                    frm.Focus();
                }

            }
            catch (System.Exception ex)
            {
                System.Console.Write(ex.Message);
            }
        }
    }
}
