/*
 * The window's content. Its buttons start and stop recognition by issuing platform key-ins, a help
 * button loads and checks the command files before showing the help form, and two combo boxes pass
 * a chosen number to the command manager. Public methods let other code switch the button states
 * and update the speech text box and sound progress bar. Errors in the handlers are written to the
 * console and not rethrown.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using MSVoiceCommands;


namespace MSVoiceCommands
{
    public partial class MainWindowUserControl : UserControl
    {
        public MainWindowUserControl()
        {
            InitializeComponent();
        }

        #region Form Events
        // The event handler for the "Start Voice Commands" button is clicked.
        private void BtnStart_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Start goes through the key-in rather than a direct call, so it runs the same
                // path as typing the command.
                Bentley.MstnPlatformNET.Session.Instance.Keyin("MSVOICECOMMANDS START");
            }
            catch (System.Exception ex)
            {
                Console.WriteLine(ex.Message);

            }
        }

        // The event handler for the "Show Help" button is clicked.
        private void BtnHelp_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Help is shown only when at least one of the two command files has been read;
                // otherwise the click does nothing.
                if (MSVoiceCommandsApp.m_bIsMicrostationFileRead || MSVoiceCommandsApp.m_bIsProductFileRead)
                {
                    BsVoiceCommandManager.ValidateCommandsFiles();// Check if existing for first access
                    BsVoiceCommandManager.ReadVoiceCommands(); // Read the xml into voice commands list
                    BsVoiceCommandManager.ValidateVoiceCommandsList(); // Create a reco grammars out of voice commands list   
                    BsUtilityFunctions.ShowVoiceCommandHelp();
                }
            }
            catch (System.Exception ex)
            {
                Console.WriteLine(ex.Message);

            }
        }

        // The event handler for the "Stop Voice Commands" button is clicked.
        private void BtnStop_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Bentley.MstnPlatformNET.Session.Instance.Keyin("MSVOICECOMMANDS STOP");
            }
            catch (System.Exception ex)
            {
                Console.WriteLine(ex.Message);

            }
        }
        #endregion

        #region Public Functions
        // Update the controls after the voice commands were stopped.
        public void UpdateControlOnStopVoiceCommand()
        {
            // The speech text and background are reset, but the foreground keeps whatever
            // UpdateTextSpeechControl last set.
            imgListening.Visibility = Visibility.Hidden;
            txtSpeech.Text = "";
            txtSpeech.Background = Brushes.Gainsboro;
            pbSound.Value = 0;

            // enable start button
            btnStart.IsEnabled = true;
            // An opacity of 0.4 marks the disabled button and 1 the enabled one; the matching
            // label is shown only beside the disabled button.
            btnStart.Opacity = 1;
            lblStartVoiceCommand.Visibility = Visibility.Hidden;

            // disable stop button
            btnStop.IsEnabled = false;
            btnStop.Opacity = 0.4;
            lblStopVoiceCommand.Visibility = Visibility.Visible;
        }
        // Update the controls after the voice commands were started.
        public void UpdateControlOnStartVoiceCommand()
        {
            // Mirror of the stop update; the speech text box and progress bar are left as they
            // are.
            imgListening.Visibility = Visibility.Visible;

            // disable start button
            btnStart.IsEnabled = false;
            btnStart.Opacity = 0.4;
            lblStartVoiceCommand.Visibility = Visibility.Visible;


            btnStop.IsEnabled = true;
            btnStop.Opacity = 1;
            lblStopVoiceCommand.Visibility = Visibility.Hidden;
        }

        public void UpdateTextSpeechControl(String text, SolidColorBrush BackBrush, SolidColorBrush ForeBrush)
        {
            txtSpeech.Text = text;
            txtSpeech.Background = BackBrush;
            txtSpeech.Foreground = ForeBrush;
        }
        public void UpdateSoundBProgress(int nProgress)
        {
            // WPF coerces the value into the bar's Minimum to Maximum range.
            pbSound.Value = nProgress;
        }

        #endregion

        #region ComboBox Events
        private void CmbAccuracy_DropDownClosed(object sender, EventArgs e)
        {
            try
            {
                // The chosen text is parsed as an integer; a non-numeric entry throws, is logged,
                // and nothing is passed on.
                string strValue = (sender as ComboBox).Text;
                BsVoiceCommandManager.UpdateSpeechRecognitionAccuracy(int.Parse(strValue));

            }
            catch (System.Exception ex)
            {
                Console.WriteLine(ex.Message);

            }
        }

        private void CmbDeactivate_DropDownClosed(object sender, EventArgs e)
        {
            try
            {
                // Same parsing as the accuracy box, so "30" passes 30 to the manager, and any
                // parse failure is only logged.
                string strValue = (sender as ComboBox).Text;
                BsVoiceCommandManager.UpdateDeactivateConsoleTime(int.Parse(strValue));

            }
            catch (System.Exception ex)
            {
                Console.WriteLine(ex.Message);

            }
        }
        #endregion
    }
}
