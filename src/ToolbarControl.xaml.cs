using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.IO;
using System.Reflection;
using System.Diagnostics;

using Bentley.MstnPlatformNET;

namespace MSVoiceCommands
{
    /// <summary>
    /// Business logic related to events from UI
    /// </summary>
    public partial class ToolbarControl : UserControl
    {
        /// <summary>
        /// Index 2 matches the item marked IsSelected in the XAML deactivate combo box.
        /// </summary>
        private int m_nCmbDeactivateSelectedIndex = 2;

        #region Construstor and Events
        public ToolbarControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Start listening to voice commands
        /// </summary>
        /// <param name="sender">BtnStart Button</param>
        /// <param name="e">EvantArgs</param>
        private void BtnStart_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Bentley.MstnPlatformNET.Session.Instance.Keyin("MSVOICECOMMANDS START");
            }
            catch (System.Exception ex)
            { Trace.WriteLine(ex.Message); }
        }

        /// <summary>
        /// Stop listening to voice commands
        /// </summary>
        /// <param name="sender">BtnStop Button</param>
        /// <param name="e">EvantArgs</param>
        private void BtnStop_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Bentley.MstnPlatformNET.Session.Instance.Keyin("MSVOICECOMMANDS STOP");
            }
            catch (System.Exception ex)
            { Trace.WriteLine(ex.Message); }
        }

        public  void UpdateControlOnStopVoiceCommand()
        {
            txtSpeech.Text = "";            
            txtSpeech.Background = Brushes.Gainsboro;
            pbAudioLevel.Value = 0;
        }

       /// <summary>
       /// Update the Speech binding textbox,setting his backgrount and font color
       /// </summary>
       /// <param name="text">string</param>
       /// <param name="BackBrush">Brush</param>
       /// <param name="ForeBrush">SolidColorBrush</param>
        public void UpdateTextSpeechControl(string text, Brush BackBrush,SolidColorBrush ForeBrush)
        {
            txtSpeech.Text = text;
            txtSpeech.Background = BackBrush;
            txtSpeech.Foreground = ForeBrush;
        }
        /// <summary>
        /// Update the audio level in the Progress Bar control 
        /// </summary>
        /// <param name="nProgress">int</param>
        public void UpdateSoundBProgress(int nProgress)
        {
            pbAudioLevel.Value = nProgress;
        }

        /// <summary>
        /// Writing or editing to combox closed in order to update Speech Engine accuracy
        /// </summary>
        /// <param name="sender">cmbAccuracy</param>
        /// <param name="e">EventArgs</param>
        private void CmbAccuracy_DropDownClosed(object sender, EventArgs e)
        {
            try
            {
                string strSelectedText = ((ComboBox)sender).Text;
                // Splitting on an empty separator array splits on white space, so "70 %" gives
                // 70.
                strSelectedText = strSelectedText.Split(new char[0])[0];

                BsVoiceCommandManager.UpdateSpeechRecognitionAccuracy(Int32.Parse(strSelectedText));
            }
            catch (System.Exception ex)
            { Trace.WriteLine(ex.Message); }
        }

        /// <summary>
        /// Writing or editing to combox closed in order to update bentley Console de-activate time
        /// </summary>
        /// <param name="sender">cmbDeactivate</param>
        /// <param name="e">EventArgs</param>
        private void CmbDeactivate_DropDownClosed(object sender, EventArgs e)
        {
            try
            {
                string strSelectedText = ((ComboBox)sender).Text;
                string[] words = strSelectedText.Split(new char[0]);

                // The manager takes seconds: "5 sec" gives 5, the "3" item has no unit and gives
                // 3, and "1 min" gives 60.
                int nSeconds = Int32.Parse(words[0]);
                if (words.Length > 1 && words[1] == "min") { nSeconds *= 60; }

                // A false result puts back the selection saved when the drop-down opened.
                bool bIsUpdated = BsVoiceCommandManager.UpdateDeactivateConsoleTime(nSeconds);
                if(!bIsUpdated)
                {
                    cmbDeactivate.SelectedIndex = m_nCmbDeactivateSelectedIndex;
                }
            }
            catch (System.Exception ex)
            { Trace.WriteLine(ex.Message); }
        }

        private void BtnVoiceCommandState_Click(object sender, RoutedEventArgs e)
        {
            MyToolbar.OnVoiceCommandStateChange();
        }

        private void BtnVoiceCommands_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Both flags start true, so the list opens unless something sets both to false.
                if (MSVoiceCommandsApp.m_bIsMicrostationFileRead ||
                    MSVoiceCommandsApp.m_bIsProductFileRead)
                {
                    // Validate, read, then check the list, in this order, before showing it, so
                    // the dialog shows freshly read commands.
                    BsVoiceCommandManager.ValidateCommandsFiles();
                    BsVoiceCommandManager.ReadVoiceCommands();
                    BsVoiceCommandManager.ValidateVoiceCommandsList();
                    ToolUtilities.ShowVoiceCommandListDlg();
                }
            }
            catch (System.Exception ex)
            { Trace.WriteLine(ex.Message); }
        }
        private void BtnHelp_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string strExePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

                // Help.pdf must sit next to the add-in assembly; if it is missing, nothing
                // happens.
                strExePath = strExePath + "\\Help.pdf";

                if (File.Exists(strExePath))
                {
                    // Starting a file path opens it with the program Windows associates with .pdf.
                    Process.Start(strExePath);
                }
            }
            catch (System.Exception ex)
            { Trace.WriteLine(ex.Message); }
        }
        #endregion

        #region Helpers
        public void SetDeactivatedStateForTextSpeechControl()
        {
            // Light orange background marks the sleeping state in the recognized text box.
            Brush brush = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 248, 208, 186));

            UpdateTextSpeechControl("Deactivated for now...Say: Hello", brush, Brushes.Black);

            ToolUtilities.SetVoiceCommandStateButtonIconToSleeping();
        }


        private void CmbDeactivate_DropDownOpened(object sender, EventArgs e)
        {
            m_nCmbDeactivateSelectedIndex = cmbDeactivate.SelectedIndex;
        }
        #endregion
    }
}
