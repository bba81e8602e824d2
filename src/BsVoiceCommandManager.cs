/*
 * Runs a voice command console inside MicroStation. Pipe-delimited command files are read into a
 * shared list, and their phrases become the grammar of an English speech recognizer. Each
 * recognized phrase either changes the console's state or runs the matching key-in and speaks its
 * response. All state is static and shared between the toolbar callers, the recognizer's event
 * handlers and a one-shot timer that puts the console to sleep after a spell without speech.
 * ResetData sets the file paths first. StartVoiceRecognitionEngine then creates missing files from
 * embedded resources, loads the commands and starts listening, and StopVoiceRecognitionEngine
 * tears the engine down and can write the commands back to disk.
 */
using Bentley.MicroStationManaged;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Speech.Recognition;
using System.Speech.Synthesis;
using System.Threading;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;

namespace MSVoiceCommands
{
    internal static class BsVoiceCommandManager
    {
        /// <summary>
        /// One-shot timer whose callback, MakeVoiceCommandConsoleSleep, sends the console to sleep.
        /// Every recognized or rejected phrase re-arms it, so it fires only after m_SpeechTimeOut
        /// milliseconds with no speech. A new timer is made on each start and disposed on stop, but
        /// the field is never cleared.
        /// </summary>
        public static Timer m_SpeechTimer;

        /// <summary>
        /// Replaced with a new instance on every start and by ResetData; SpeakAsync calls go to
        /// whichever instance is current.
        /// </summary>
        private static SpeechSynthesizer m_SpeechSynthesizer = new SpeechSynthesizer();
        /// <summary>
        /// CreateSpeechRecognitionEngine relies on this being null on entry for its fallback.
        /// StopVoiceRecognitionEngine disposes the engine and sets this back to null.
        /// </summary>
        private static SpeechRecognitionEngine m_SpeechRecognitionEngine = null;
        private static Choices m_Choices = null;
        /// <summary>
        /// Lowest accepted recognition confidence, as a whole percentage compared with Confidence ×
        /// 100 in SpeechRecognized. It is 85 here and after ResetData; each start replaces it with
        /// the number in the toolbar's accuracy box.
        /// </summary>
        private static int m_nMinMatchingPercentage = 85;
        /// <summary>
        /// True while the console is asleep. Recognition keeps running, but only "Hello" is acted
        /// on; every other phrase just counts towards a spoken reminder.
        /// </summary>
        private static bool m_bIsSleepMode = false;

        public static bool m_bIsVoiceCommandStarted = false;

        /// <summary>
        /// Counts phrases other than "Hello" heard while asleep. Once it passes
        /// m_nMaxCorrectVoiceCommandCounter, the reminder is spoken and the count starts again from
        /// zero. It is cleared on start, stop, sleep and wake.
        /// </summary>
        private static int m_nCorrectVoiceCommandCounter = 0;
        /// <summary>
        /// Loaded commands in read order, with the current application file first. SpeechRecognized
        /// runs only the first entry whose phrase matches, so this order decides which of two equal
        /// phrases wins.
        /// </summary>
        public static List<BsVoiceCommand> m_VoiceCommandList = new List<BsVoiceCommand>();
        /// <summary>
        /// Distinct category names in first-seen order. ReadVoiceCommands does not clear this list,
        /// so categories from earlier reads stay until ResetData.
        /// </summary>
        public static List<string> m_CommandCatagoryList = new List<string>();
        /// <summary>
        /// Sleep delay in milliseconds; UpdateDeactivateConsoleTime sets it from a value in
        /// seconds.
        /// </summary>
        public static int m_SpeechTimeOut = 15000;
        private static readonly int m_nMaxCorrectVoiceCommandCounter = 15;
        /// <summary>
        /// Category-to-color map, rebuilt by FillCategoryColorMap after each read and looked up by
        /// GetColorForGivenCommand.
        /// </summary>
        public static Dictionary<string, Color> m_CategoryColorDictionary = new Dictionary<string, Color>();

        /// <summary>
        /// Sixteen row colors handed out to categories in list order, starting again from the first
        /// once all are used.
        /// </summary>
        public static List<Color> m_ColorCollectionList = new List<Color>()
        {
            Color.FromRgb(224,182,173),
            Color.FromRgb(173,210,224),
            Color.FromRgb(178,224,173),
            Color.FromRgb(235,234,197),
            Color.FromRgb(206,197,235),
            Color.FromRgb(235,197,209),
            Color.FromRgb(207,168,175),
            Color.FromRgb(168,198,207),
            Color.FromRgb(152,183,150),
            Color.FromRgb(188,207,168),
            Color.FromRgb(183,167,150),
            Color.FromRgb(193,136,158),
            Color.FromRgb(201,210,199),
            Color.FromRgb(192,143,192),
            Color.FromRgb(150,183,160),
            Color.FromRgb(136,171,180)
        };

        /// <summary>
        /// Full paths of the two command files, set by ResetData from the app data folder, a name
        /// and the ".vc" extension. Until then they are empty, and ReadVoiceCommandsFile finds no
        /// file and reads nothing.
        /// </summary>
        public static string m_sMicrostationCommandFile = "";
        public static string m_sCurrentAppCommandFile = "";
        public static readonly string m_sMicroStationPorductName = "MicroStation";
        /// <summary>
        /// Names both the current application command file and the embedded resource that supplies
        /// its default commands. When it equals m_sMicroStationPorductName, both command files
        /// resolve to the same path.
        /// </summary>
        public static string m_sCurrentApplicationName = "CurrentApplication";

        public static readonly string m_sBentleyFolder = "Bentley";
        private static readonly string m_sCommandFileExtention = ".vc";

        /// <summary>
        /// Update the Accuracy related to Speech Recognition
        /// </summary>
        /// <param name="nPercentage"></param>
        public static void UpdateSpeechRecognitionAccuracy(int nPercentage)
        {
            try
            {
                m_nMinMatchingPercentage = nPercentage;
            }
            catch
            {
                ToolUtilities.ShowMessage("Failed to update new matching percentage");
            }
        }

        /// <summary>
        /// Update the Inactivity time (in second)
        /// </summary>
        /// <param name="nDeactivateTime"></param>
        /// <returns>bool</returns>
        public static bool UpdateDeactivateConsoleTime(int nDeactivateTime)
        {
            // Returns false when no timer has been made yet. Otherwise the new delay restarts the
            // countdown from now: for example, 20 seconds becomes 20000 ms, and the console sleeps
            // 20 s after this call unless speech arrives first.
            bool bIsUpdated = false;
            try
            {
                if (m_SpeechTimer != null)
                {
                    m_SpeechTimeOut = nDeactivateTime * 1000;
                    // After StopVoiceRecognitionEngine the field still holds the disposed timer,
                    // so Change throws and the catch shows its message. m_SpeechTimeOut has
                    // already been updated by then, so the next start uses the new delay.
                    m_SpeechTimer.Change(m_SpeechTimeOut, Timeout.Infinite);
                    bIsUpdated = true;
                }
            }
            catch
            {
                ToolUtilities.ShowMessage("Failed to update deactivation time as speech timer is not initiated. Start Commands Console and try again.");
            }
            return bIsUpdated;
        }

        /// <summary>
        /// Builds the choices from the commands of all the loaded voice commands
        /// </summary>
        private static void CreateChoices()
        {
            try
            {
                // Phrases come only from the loaded commands. The control phrases handled in
                // SpeechRecognized ("Hello", "Take a break", "Stop Voice Command", "Show
                // Commands", "Hide Commands") can therefore be heard only if a command file lists
                // them. Commands with an empty phrase are left out of the grammar but stay in
                // m_VoiceCommandList.
                m_Choices = new Choices();
                foreach (BsVoiceCommand voiceCommand in m_VoiceCommandList)
                {
                    if (!string.IsNullOrEmpty(voiceCommand.Command))
                    {
                        m_Choices.Add(voiceCommand.Command);
                    }
                }
            }
            catch(Exception ex) { Trace.WriteLine(ex.Message); }

        }

        /// <summary>
        /// Loads the speech recognition engine once
        /// </summary>
        /// <param name="preferredCulture"></param>
        /// <returns>SpeechRecognitionEngine</returns>
        private static SpeechRecognitionEngine CreateSpeechRecognitionEngine(string preferredCulture)
        {
            try
            {
                // Takes the first installed recognizer whose culture name equals preferredCulture
                // exactly, such as "en-US". The field is assigned here directly, so the caller's
                // assignment of the return value repeats it.
                foreach (RecognizerInfo config in SpeechRecognitionEngine.InstalledRecognizers())
                {
                    if (config.Culture.ToString() == preferredCulture)
                    {
                        m_SpeechRecognitionEngine = new SpeechRecognitionEngine(config);
                        break;
                    }
                }
                // The fallback to the first installed recognizer applies only when the field is
                // still null here. After ResetData the field already holds an engine, so when
                // nothing matches that engine is returned unchanged.
                if (m_SpeechRecognitionEngine == null)
                {
                    MessageBox.Show("The desired culture is not installed on this machine, the speech-engine will continue using " + SpeechRecognitionEngine.InstalledRecognizers()[0].Culture.ToString() + " as the default culture.", "Culture " + preferredCulture + " not found!");
                    m_SpeechRecognitionEngine = new SpeechRecognitionEngine(SpeechRecognitionEngine.InstalledRecognizers()[0]);
                }
                return m_SpeechRecognitionEngine;
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
                // A null return reaches StartVoiceRecognitionEngine, where the next use of the
                // engine throws into its general catch.
                return null;
            }
        }

        /// <summary>
        /// Loads Grammer with all the commands that are loaded
        /// </summary>
        /// <param name="choices"></param>
        private static void LoadGrammar(Choices choices)
        {
            try
            {
                GrammarBuilder grammarBuilder = new GrammarBuilder(choices);
                // The grammar takes the recognizer's own culture, so it suits whichever recognizer
                // was chosen, fallback included. A null engine lands in the catch below.
                grammarBuilder.Culture = m_SpeechRecognitionEngine.RecognizerInfo.Culture;
                Grammar grammar = new Grammar(grammarBuilder);
                m_SpeechRecognitionEngine.LoadGrammar(grammar);
            }
            catch
            {
                ToolUtilities.ShowMessage("Failed to load grammer and commands");
            }
        }

        /// <summary>
        /// Starts Speech Recognition, If bIsButtonClicked is true, then successful startup will be mentioned
        /// verbally as well as visually by Speech Synthesizer
        /// </summary>
        public static void StartVoiceRecognitionEngine(bool bIsButtonClicked = false)
        {
            try
            {
                // Missing command files are created before reading, so a first run reads the
                // defaults just written. An empty command list ends the start before any engine or
                // timer exists.
                ValidateCommandsFiles();

                ReadVoiceCommands();

                if(!ValidateVoiceCommandsList())
                {
                    return ;
                }
                
                m_SpeechSynthesizer = new SpeechSynthesizer();

                // The accuracy text is split on whitespace and its first word parsed; for example,
                // a text of "85 %" gives 85. Text that does not start with a number throws
                // FormatException into the general catch.
                string sPercentage = MyToolbar.m_ToolbarControl.cmbAccuracy.Text;
                sPercentage = sPercentage.Split()[0];
                UpdateSpeechRecognitionAccuracy(int.Parse(sPercentage));

                m_SpeechRecognitionEngine = CreateSpeechRecognitionEngine("en-US");

                CreateChoices();

                m_nCorrectVoiceCommandCounter = 0;

                m_SpeechRecognitionEngine.AudioLevelUpdated += new EventHandler<AudioLevelUpdatedEventArgs>(AudioLevelUpdated);
                m_SpeechRecognitionEngine.SpeechRecognized += new EventHandler<SpeechRecognizedEventArgs>(SpeechRecognized);
                m_SpeechRecognitionEngine.SpeechRecognitionRejected += new EventHandler<SpeechRecognitionRejectedEventArgs>(SpeechRecognitionRejected);

                // Loaded after the handlers are attached and before audio input is set.
                LoadGrammar(m_Choices);

                // An InvalidOperationException from here or any later step is taken by the first
                // catch below as a missing audio device.
                m_SpeechRecognitionEngine.SetInputToDefaultAudioDevice();

                m_SpeechRecognitionEngine.MaxAlternates = 0;
                if (m_VoiceCommandList.Count > 0)
                {
                    m_SpeechRecognitionEngine.RecognizeAsync(RecognizeMode.Multiple);
                }

                m_bIsSleepMode = false;

                // The state value 10 is handed to MakeVoiceCommandConsoleSleep, which ignores it.
                // The infinite period makes the timer fire once, m_SpeechTimeOut ms from now, on a
                // thread-pool thread.
                m_SpeechTimer = new Timer(MakeVoiceCommandConsoleSleep, 10, m_SpeechTimeOut, Timeout.Infinite);

                // Only a start from the button gives spoken, visual and sound feedback; a start
                // with the default false goes straight to the icon and flag updates.
                if (bIsButtonClicked)
                {
                    if (m_VoiceCommandList.Count > 0)
                    {
                        m_SpeechSynthesizer.SpeakAsync("How can I help?");
                    }

                    Brush brush = new SolidColorBrush(Color.FromArgb(255, 202, 241, 185));

                    MyToolbar.m_ToolbarControl.UpdateTextSpeechControl("Speech Engine Started with Language: English (United States)", brush, Brushes.Black);

                    PlayWakeUpSound();
                }
                ToolUtilities.SetVoiceCommandStateButtonIconToOn();

                // Set last, so a failure in any earlier step leaves the console marked as not
                // started.
                m_bIsVoiceCommandStarted = true;
            }
            catch(InvalidOperationException ex)
            {
                // Without a button click the failure passes unreported, not even traced. With one,
                // the user is told and the Windows sound settings panel is opened.
                if (bIsButtonClicked)
                {
                    ToolUtilities.ShowMessage("Audio device is not setup on your machine. Please correct settings and try again.");
                    Process.Start("mmsys.cpl");
                    Trace.WriteLine(ex.Message);
                }
            }
            catch (Exception ex)
            {
                ToolUtilities.ShowMessage("Voice recognition failed.");
               
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Deactivates Console
        /// </summary>
        /// <param name="args"></param>
        private static void MakeVoiceCommandConsoleSleep(object args)
        {
            try
            {
                // Runs on a thread-pool thread when the timer fires, so the toolbar update is
                // passed to the control's UI thread with Dispatcher.Invoke. Recognition is not
                // stopped; from now on SpeechRecognized reacts only to "Hello".
                m_bIsSleepMode = true;
                m_nCorrectVoiceCommandCounter = 0;
                MyToolbar.m_ToolbarControl.Dispatcher.Invoke(() =>
                {
                    MyToolbar.m_ToolbarControl.SetDeactivatedStateForTextSpeechControl();
                });
                Trace.WriteLine("Command Console Deactivated at : " + DateTime.Now.ToLongTimeString());
            }
            catch (Exception ex) { Trace.WriteLine(ex.Message); }
        }

        /// <summary>
        /// Stops Speech Recognition. If bIsButtonClicked is false, the current voice commands
        /// are saved to their command files first.
        /// </summary>
        public static void StopVoiceRecognitionEngine(bool bIsButtonClicked = false)
        {
            try
            {
                // Saving happens before the engine is torn down, and only for calls with the
                // default false. The spoken "Stop Voice Command" path passes true and saves
                // nothing.
                if (!bIsButtonClicked)
                {
                    WriteVoiceCommands();
                }

                m_SpeechRecognitionEngine.RecognizeAsyncStop();
                // Each -= removes the handler attached at start because delegates to the same
                // static method compare equal, even though new delegate objects are built here.
                m_SpeechRecognitionEngine.AudioLevelUpdated -= new EventHandler<AudioLevelUpdatedEventArgs>(AudioLevelUpdated);
                m_SpeechRecognitionEngine.SpeechRecognized -= new EventHandler<SpeechRecognizedEventArgs>(SpeechRecognized);
                m_SpeechRecognitionEngine.SpeechRecognitionRejected -= new EventHandler<SpeechRecognitionRejectedEventArgs>(SpeechRecognitionRejected);
                
                // The engine is released with its audio input, and the next start builds a fresh
                // engine, culture lookup and grammar.
                m_SpeechRecognitionEngine.Dispose();
                m_SpeechRecognitionEngine = null;

                MyToolbar.m_ToolbarControl.UpdateControlOnStopVoiceCommand();

                m_bIsSleepMode = false;
                m_nCorrectVoiceCommandCounter = 0;

                // Disposing cancels the sleep countdown so it does not fire after the stop; the
                // disposed timer stays in m_SpeechTimer.
                KillThreadTimer();

                m_bIsVoiceCommandStarted = false;

                MyToolbar.m_eVoiceCommandsConsoleState = VoiceCommandsConsoleState.Off;
                ToolUtilities.SetVoiceCommandStateButtonIconToOff();

                ToolUtilities.HideVoiceCommandHelp();

            }
            catch
            {
                ToolUtilities.ShowMessage("Voice recognition failed.");
            }
        }

        /// <summary>
        /// Plays the confirmation sound from the embedded WakeUp resource.
        /// </summary>
        public static void PlayWakeUpSound()
        {
            try
            {
                // Failures such as an unreadable resource are only traced, so a start or wake
                // never fails because of the sound.
                Stream wakeUpSound = Properties.Resources.WakeUp;
                System.Media.SoundPlayer player = new System.Media.SoundPlayer(wakeUpSound);
                player.Play();
                player.Dispose();
            }
            catch(Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }      
        }

        /// <summary>
        /// Disposes the speech timer
        /// </summary>
        public static void KillThreadTimer()
        {
            try
            {
                // A null or already disposed timer surfaces as a message from the catch instead of
                // an exception to the caller.
                m_SpeechTimer.Dispose();
            }
            catch(Exception ex) { ToolUtilities.ShowMessage(ex.Message); }
        }

        /// <summary>
        /// If Console is in Sleep mode, it will check if user spoked the "Hello", if yes, it will activate the console,
        /// if user spoke some other command, it will keep reminding to speak the correct command which is "Hello" only.
        /// This will do the sleep nad wakeup. "Hello" won't be treated as command.
        /// If the Console is in Activated state, this function will find the match of Speech and Spoken Voice command and
        /// will execute the corresponding action from the VoiceCommand list.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void SpeechRecognized(object sender, SpeechRecognizedEventArgs e)
        {
            try
            {
                // Any recognized phrase, awake or asleep, pushes the one-shot sleep deadline back
                // by a full m_SpeechTimeOut; the infinite period means the timer fires once and is
                // re-armed only here and in SpeechRecognitionRejected.
                m_SpeechTimer.Change(m_SpeechTimeOut, Timeout.Infinite);

                // Asleep: only "Hello", compared without regard to case, wakes the console.
                // Anything else refreshes the deactivated look and counts towards the reminder.
                if (m_bIsSleepMode)
                {
                    if (e.Result.Text.ToUpper() == "Hello".ToUpper())
                    {
                        m_bIsSleepMode = false;
                        m_nCorrectVoiceCommandCounter = 0;
                        MyToolbar.m_ToolbarControl.UpdateTextSpeechControl("OK. I am listening now", Brushes.LightGoldenrodYellow, Brushes.Black);

                        PlayWakeUpSound();
                        ToolUtilities.SetVoiceCommandStateButtonIconToOn();
                    }
                    else
                    {
                        MyToolbar.m_ToolbarControl.SetDeactivatedStateForTextSpeechControl();
                        // With the limit of 15, the counter climbs from 0 to 16 over sixteen
                        // phrases. The seventeenth phrase other than "Hello" heard while asleep
                        // therefore speaks the reminder and resets the counter to 0.
                        if (m_nCorrectVoiceCommandCounter > m_nMaxCorrectVoiceCommandCounter)
                        {
                            m_SpeechSynthesizer.SpeakAsync("To Activate Me, say: Hello");
                            m_nCorrectVoiceCommandCounter = 0;
                        }
                        else
                        {
                            m_nCorrectVoiceCommandCounter++;
                        }
                    }
                }
                else
                {

                    // Convert.ToInt32 rounds to the nearest whole number, with exact halves going
                    // to the even one. For example, a Confidence of 0.834 gives 83, which is below
                    // the default 85, so the phrase is reported and ignored. The threshold applies
                    // to control phrases too, since it is checked before them.
                    int nSpeechConfidenceLevel = Convert.ToInt32(e.Result.Confidence * 100);
                    if (nSpeechConfidenceLevel < m_nMinMatchingPercentage)
                    {
                        MyToolbar.m_ToolbarControl.UpdateTextSpeechControl(nSpeechConfidenceLevel.ToString() + " % matched to nearest command, Please try again.", Brushes.PaleVioletRed, Brushes.Black);
                        return;
                    }

                    // Control phrases are compared without regard to case and handled before the
                    // command list. Each returns early, so a file command that uses one of these
                    // phrases never runs its key-in.
                    if (e.Result.Text.ToUpper() == "Take a break".ToUpper())
                    {
                        // Going to sleep leaves recognition running and the timer armed; only the
                        // handling of later phrases changes.
                        m_bIsSleepMode = true;
                        m_nCorrectVoiceCommandCounter = 0;
                        MyToolbar.m_ToolbarControl.SetDeactivatedStateForTextSpeechControl();

                        m_SpeechSynthesizer.SpeakAsync("Thanks");
                        ToolUtilities.SetVoiceCommandStateButtonIconToSleeping();
                        return;
                    }
                    if(e.Result.Text.ToUpper() == "Stop Voice Command".ToUpper())
                    {
                        m_bIsSleepMode = false;
                        m_nCorrectVoiceCommandCounter = 0;
                        MyToolbar.m_ToolbarControl.UpdateTextSpeechControl("", Brushes.LightGoldenrodYellow, Brushes.Black);
                        m_SpeechSynthesizer.SpeakAsync("Closing Console");
                        // Passing true skips saving the command files. The "Closing Console"
                        // speech is already queued on the synthesizer, which the stop does not
                        // dispose.
                        StopVoiceRecognitionEngine(true);
                        return;
                    }
                    // While awake, "Hello" does nothing, so the wake phrase never runs a command
                    // that shares it.
                    if (e.Result.Text.ToUpper() == "Hello".ToUpper())
                    {
                        return;
                    }
                    
                    if (e.Result.Text.ToUpper() == "Show Commands".ToUpper())
                    {
                        // The names of open Windows Forms forms are only traced before the command
                        // list dialog is shown.
                        for(int i = 0; i <= System.Windows.Forms.Application.OpenForms.Count - 1; i++)
                        {
                            Trace.WriteLine(System.Windows.Forms.Application.OpenForms[i].Name);
                        }
                        ToolUtilities.ShowVoiceCommandListDlg();
                        return;
                    }
                    if (e.Result.Text.ToUpper() == "Hide Commands".ToUpper())
                    {
                        ToolUtilities.HideVoiceCommandHelp();
                        return;
                    }

                    // Matching here is exact and case-sensitive. The recognized text is one of the
                    // grammar phrases, which are the trimmed Command strings, so it compares equal
                    // to the command it came from. Only the first match runs: its response is
                    // spoken and its key-in is passed to
                    // QuasaVan.GeneralUtilities.RunKeyInCommand.
                    foreach (BsVoiceCommand voiceCommand in m_VoiceCommandList)
                    {
                        if (voiceCommand.Command == e.Result.Text)
                        {
                            MyToolbar.m_ToolbarControl.UpdateTextSpeechControl(voiceCommand.Command, Brushes.LightGreen, Brushes.Black);

                            m_SpeechSynthesizer.SpeakAsync(voiceCommand.Response);
                            QuasaVan.GeneralUtilities.RunKeyInCommand(voiceCommand.KeyIn);
                            break;
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// This speaks the spoken phrase of any given command
        /// </summary>
        /// <param name="voiceCommand"></param>
        public static void SpeakCommand(BsVoiceCommand voiceCommand)
        {
            try
            {
                // Speaks the command's phrase, not its response, so the user hears what to say; a
                // null command lands in the catch.
                m_SpeechSynthesizer.SpeakAsync(voiceCommand.Command);
            }
            catch(Exception ex) { Trace.WriteLine(ex.Message); }
        }

        /// <summary>
        /// When speech is failed to be recognized
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        static void SpeechRecognitionRejected(object sender, SpeechRecognitionRejectedEventArgs e)
        {
            try
            {
                // Rejected speech still counts as activity: the sleep countdown restarts as it
                // does for recognized speech, and nothing else changes.
                m_SpeechTimer.Change(m_SpeechTimeOut, Timeout.Infinite);
            }
            catch (Exception ex) { Trace.WriteLine(ex.Message); }
        }

        /// <summary>
        /// This function updates the Microphone level indicator
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void AudioLevelUpdated(object sender, AudioLevelUpdatedEventArgs e)
        {
            try
            {
                // The level is multiplied by 10 for the progress control. The border then follows
                // bands: 0 or below gives 1 in gray, 1 to 3 gives 4, 4 to 6 gives 5, and 7 to 10
                // gives 6, all in green. Above 10, the border keeps the zero-width Thickness
                // created first, still in green. For example, a level of 5 shows a progress of 50
                // and a green border of 5.
                MyToolbar.m_ToolbarControl.UpdateSoundBProgress(e.AudioLevel * 10);
                Thickness t = new Thickness();
                var borderBrush = new SolidColorBrush(Color.FromArgb(255, 131, 245, 44));
                if (e.AudioLevel <= 0)
                {
                    t = new Thickness(1);
                    borderBrush = new SolidColorBrush(Color.FromArgb(255, 112, 112, 112));
                }
                else if (e.AudioLevel <= 3)
                {
                    t = new Thickness(4);
                }
                else if (e.AudioLevel <= 6)
                {
                    t = new Thickness(5);
                }
                else if (e.AudioLevel <= 10)
                {
                    t = new Thickness(6);
                }
                MyToolbar.m_ToolbarControl.btnVoiceCommandState.BorderThickness = t;
                MyToolbar.m_ToolbarControl.btnVoiceCommandState.BorderBrush = borderBrush;
            }
            catch(Exception ex) { Trace.WriteLine(ex.Message); }
        }

        /// <summary>
        /// This function will read all current command file data and Microstation command file data
        /// </summary>
        public static void ReadVoiceCommands()
        {
            try
            {
                // A new list replaces the old one, so commands deleted from the files disappear on
                // re-read. The category list is kept, while the color map is rebuilt from it.
                m_VoiceCommandList = new List<BsVoiceCommand>();
                
                // A missing file is skipped without a message. Reading the current application
                // file first gives its commands precedence over MicroStation commands with the
                // same phrase.
                ReadVoiceCommandsFile(m_sCurrentAppCommandFile);
                ReadVoiceCommandsFile(m_sMicrostationCommandFile);

                FillCategoryColorMap(m_CommandCatagoryList);
            }
            catch
            {
                MessageBox.Show("Error while reading voice commands");
            }
        }

        /// <summary>
        /// This function will read voice command from any given voice command file
        /// </summary>
        /// <param name="voiceCommandsFilePath"></param>
        public static void ReadVoiceCommandsFile(string voiceCommandsFilePath)
        {
            try
            {
                // A missing file, including an empty path before ResetData, is skipped without a
                // message.
                if (!File.Exists(voiceCommandsFilePath)) { return; }

                using (StreamReader sr = File.OpenText(voiceCommandsFilePath))
                {
                    string line = "";
                    while ((line = sr.ReadLine()) != null)
                    {
                        if (line.Trim() != "")
                        {
                            // A line starting with '#' is a comment; a '#' inside a response or
                            // key-in belongs to the command.
                            if (line.Trim().StartsWith("#")) { continue; }
                            // The five fields follow the header written by WriteVoiceCommandsFile:
                            // product, category, phrase, response and key-in, each trimmed. Lines
                            // with fewer than five fields are dropped without a message, and
                            // anything after a fifth '|' is dropped too. For example, "A | B | C |
                            // D | E | F" keeps "E" as the key-in and loses "F".
                            string[] split = line.Split('|');
                            if (split.Length >= 5)
                            {
                                BsVoiceCommand voiceCommand = new BsVoiceCommand(split[0].Trim(), split[1].Trim(), split[2].Trim(), split[3].Trim(), split[4].Trim());
                                string strCatagory = split[1].Trim();
                                // Contains uses BsVoiceCommand's equality to skip a line that
                                // compares equal to one already loaded. The category is recorded
                                // either way.
                                if (!m_VoiceCommandList.Contains(voiceCommand))
                                {
                                    m_VoiceCommandList.Add(voiceCommand);
                                }

                                if (!m_CommandCatagoryList.Contains(strCatagory))
                                {
                                    m_CommandCatagoryList.Add(strCatagory);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error while reading voice command file");
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// This will save the current command to respective command file, depending on whether the Current application is MicroStation or not.
        /// </summary>
        public static void WriteVoiceCommands()
        {
            try
            {
                ValidateCommandsFiles();

                // An empty list writes nothing, so this method never empties a file.
                if (m_VoiceCommandList.Count <= 0) { return; }

                List<BsVoiceCommand> currentMSVoiceCommandList = new List<BsVoiceCommand>();
                List<BsVoiceCommand> currentAppVoiceCommandList = new List<BsVoiceCommand>();

                foreach (BsVoiceCommand voiceCommand in m_VoiceCommandList)
                {
                    // A command goes to the MicroStation file when its Application contains
                    // "MicroStation" in any case and at any position. Every other command goes to
                    // the current application file.
                    bool isMStationApp = (voiceCommand.Application.IndexOf(m_sMicroStationPorductName, StringComparison.OrdinalIgnoreCase) >= 0);

                    if (isMStationApp)
                    {
                        currentMSVoiceCommandList.Add(voiceCommand);
                    }
                    else
                    {
                        currentAppVoiceCommandList.Add(voiceCommand);
                    }
                }

                // Each file is rewritten only when its read flag is set; the validation methods
                // below set these flags when they create the files.
                if (MSVoiceCommandsApp.m_bIsProductFileRead)
                {
                    WriteVoiceCommandsFile(m_sCurrentAppCommandFile, currentAppVoiceCommandList);
                }

                // When both names point at the same path, this second write replaces the file
                // written just above.
                if (MSVoiceCommandsApp.m_bIsMicrostationFileRead)
                {
                    WriteVoiceCommandsFile(m_sMicrostationCommandFile, currentMSVoiceCommandList);
                }
              
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
                MessageBox.Show("Error while writing voice command file");
            }
        }

        /// <summary>
        /// This function will write the given voice command list into voice command file at given voice command file path
        /// </summary>
        /// <param name="voiceCommandsFilePath"></param>
        /// <param name="voiceCommandList"></param>
        public static void WriteVoiceCommandsFile(string voiceCommandsFilePath, List<BsVoiceCommand> voiceCommandList)
        {
            try
            {
                // Writes only over an existing file, and only with at least one command. The
                // StreamWriter path constructor replaces the whole file, so hand-written comment
                // lines are not kept; only the standard header, section lines and footer remain.
                if (!File.Exists(voiceCommandsFilePath)) { return; }
                if(voiceCommandList.Count <= 0) { return; }

                StreamWriter sw = new StreamWriter(voiceCommandsFilePath);

                // Starts as a single space so the first command always opens a section, since
                // trimmed categories read from a file cannot equal it.
                string sLastCatagory = " ";

                sw.WriteLine("# Please add the new commands in following Format");
                sw.WriteLine("# Any Line starting with # is IGNORED by the Command Loading module. Use it for Comments only");
                // The header names the key-in's product from the first command only.
                sw.WriteLine("# ProductName | Category Name | Voice Command | Command Response to playback| " + voiceCommandList[0].Application + " KeyIn to run in background");

                sw.WriteLine("");
                sw.WriteLine("");
                sw.WriteLine("");

                foreach (BsVoiceCommand voiceCommand in voiceCommandList)
                {
                    string sVoiceCommand = voiceCommand.Application + " | " + voiceCommand.Category + " | " + voiceCommand.Command + " | " + voiceCommand.Response + " | " + voiceCommand.KeyIn;

                    // A section header is written whenever the category differs from the previous
                    // command's, so a category split across the list gets more than one header.
                    // Section lines start with '#' and are skipped on the next read.
                    if (sLastCatagory != voiceCommand.Category)
                    {
                        sw.WriteLine("");
                        sw.WriteLine("# ---------------" + voiceCommand.Category + "--------------------------");
                        sw.WriteLine(sVoiceCommand);
                        sLastCatagory = voiceCommand.Category;
                    }
                    else
                    {
                        sw.WriteLine(sVoiceCommand);
                    }
                }

                sw.WriteLine("");
                sw.WriteLine("");
                sw.WriteLine("");

                sw.WriteLine("# ---------------# USER Added Commands #------------");

                sw.Close();
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
                MessageBox.Show("Error while writing voice command file");
            }
        }

        /// <summary>
        /// Writes the voice command Template file at the given location
        /// </summary>
        /// <param name="fileName"></param>
        public static void WriteVoiceCommandsTemplateFile(string fileName)
        {
            try
            {
                // File.CreateText replaces any existing file with only the header and footer, so
                // reading it back gives no commands.
                using (StreamWriter sw = File.CreateText(fileName))
                {
                    sw.WriteLine("# Please add the new commands in following Format");
                    sw.WriteLine("# Any Line starting with # is IGNORED by the Command Loading module. Use it for Comments only");
                    sw.WriteLine("# ProductName | Category Name | Voice Command | Command Response to playback| " + m_sCurrentApplicationName + " KeyIn to run in background");

                    sw.WriteLine("");
                    sw.WriteLine("");
                    sw.WriteLine("");

                    sw.WriteLine("# ---------------# USER Added Commands #------------");
                }
            }
            catch (Exception ex) { Trace.WriteLine(ex.Message); }
        }

        /// <summary>
        /// Fills color map for each category of command
        /// </summary>
        /// <param name="CommandCatagoryList"></param>
        public static void FillCategoryColorMap(List<string> CommandCatagoryList)
        {
            try
            {
                // The map is rebuilt from scratch. With 17 categories, the seventeenth wraps to
                // index 0 and shares the first color. A repeated name would make Add throw and end
                // the fill there, but ReadVoiceCommandsFile keeps the category list distinct.
                m_CategoryColorDictionary = new Dictionary<string, Color>();
                int nColorIndex = 0;
                foreach (string commandCatagory in CommandCatagoryList)
                {
                    m_CategoryColorDictionary.Add(commandCatagory, m_ColorCollectionList[nColorIndex]);
                    nColorIndex++;
                    if (nColorIndex >= m_ColorCollectionList.Count) { nColorIndex = 0; }
                }
            }
            catch (Exception ex) { Trace.WriteLine(ex.Message); }
        }

        /// <summary>
        /// This function returns the color associated with the given command's category
        /// </summary>
        /// <param name="voiceCommand"></param>
        /// <returns></returns>
        public static SolidColorBrush GetColorForGivenCommand(BsVoiceCommand voiceCommand)
        {
            // Starts as a brush with its default color, which is returned when the category has no
            // entry or the lookup fails.
            SolidColorBrush rowColor = new SolidColorBrush();
            try
            {
                foreach (KeyValuePair<string, Color> dictEntry in m_CategoryColorDictionary)
                {
                    if (voiceCommand.Category == dictEntry.Key)
                    {
                        rowColor = new SolidColorBrush(dictEntry.Value);
                        break;
                    }
                }
            }
            catch (Exception ex) { Trace.WriteLine(ex.Message); }

            return rowColor;
        }

        /// <summary>
        /// This function reinitializes all the values and arrays used for voice commands management
        /// </summary>
        public static void ResetData()
        {
            try
            {

                // Restores the same values the field initializers use. The recognition engine is
                // created with the system's default recognizer, which then bypasses the fallback
                // in CreateSpeechRecognitionEngine.
                m_bIsSleepMode = false;
                m_nMinMatchingPercentage = 85;
                m_nCorrectVoiceCommandCounter = 0;
                m_SpeechTimeOut = 15000;

                m_SpeechSynthesizer = new SpeechSynthesizer();
                m_SpeechRecognitionEngine = new SpeechRecognitionEngine();
                m_Choices = new Choices();
                m_VoiceCommandList = new List<BsVoiceCommand>();
                m_CommandCatagoryList = new List<string>();
                m_CategoryColorDictionary = new Dictionary<string, Color>();

                string commandFolderPath = ToolUtilities.GetAppDataFolderPath();
                // Paths use m_sCurrentApplicationName as it is now, so that name has to be set
                // before this call for the path to agree with the one ValidateCommandsFiles
                // builds. For example, a folder F with the default name gives F\MicroStation.vc
                // and F\CurrentApplication.vc.
                m_sMicrostationCommandFile = Path.Combine(commandFolderPath, m_sMicroStationPorductName) + m_sCommandFileExtention;
                m_sCurrentAppCommandFile = Path.Combine(commandFolderPath, m_sCurrentApplicationName) + m_sCommandFileExtention;
            }
            catch(Exception ex) { Trace.WriteLine(ex.Message); }
        }

        /// <summary>
        /// This function will create the MicroStation Voice Command file in the app data folder,
        /// if it does not exist there
        /// </summary>
        public static void ValidatMicrosationVoiceCommandFile(string microstationCommandFile, bool bShowMessage)
        {
            try
            {
                string commandFolderPath = ToolUtilities.GetAppDataFolderPath();

                // Creates the file only when it is missing and validation has not run yet. An
                // existing file is never overwritten, so user edits survive.
                if (!File.Exists(microstationCommandFile) && !MSVoiceCommandsApp.m_bIsVoiceCommandFileValidated)
                {
                    if (!Directory.Exists(commandFolderPath))
                    {
                        Directory.CreateDirectory(commandFolderPath);
                    }

                    if (bShowMessage)
                    {
                        MessageBox.Show("Console could not find a Voice Command file at: \n\n" + microstationCommandFile + "\n\nNew file with default commands will be created now. \nYou can add your commands to this file through Command Help interface.",
                           "Voice Commands",
                           MessageBoxButton.OK, MessageBoxImage.Information);
                    }

                    // Default commands come from the embedded MicroStation resource text.
                    string sMicroStationCommands = MSVoiceCommands.Properties.Resources.MicroStation;

                    File.WriteAllText(microstationCommandFile, sMicroStationCommands);
                    // Setting the flag lets WriteVoiceCommands save back into this file later.
                    MSVoiceCommandsApp.m_bIsMicrostationFileRead = true;
                }
            }
            catch (Exception ex)
            {
                ToolUtilities.ShowMessage("Failed to create Voice Command file.");
                // After the message, a failure here also calls MyToolbar.CloseWindow.
                MyToolbar.CloseWindow("");
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// This function will create the Current Application Voice Command file in the app data folder,
        /// if it does not exist there
        /// </summary>
        public static void ValidatCurrentAppVoiceCommandFile(string currentAppCommandFile, bool bShowMessage, bool bIsCurrentAppDefaultCommandsPresent, string productCommands)
        {
            try
            {

                bool bIsFileCreated = false;
                string commandFolderPath = ToolUtilities.GetAppDataFolderPath();

                if (!File.Exists(currentAppCommandFile) && !MSVoiceCommandsApp.m_bIsVoiceCommandFileValidated)
                {
                    // When the resources hold default commands for the current application, the
                    // file gets them. Otherwise a header-only template is written, and the
                    // blank-template message appears after it. Both paths set the read flag so
                    // WriteVoiceCommands can save into the file later.
                    if (bIsCurrentAppDefaultCommandsPresent)
                    {
                        if (!Directory.Exists(commandFolderPath))
                        {
                            Directory.CreateDirectory(commandFolderPath);
                        }

                        if (bShowMessage)
                        {
                            MessageBox.Show("Console could not find a Voice Command file at: \n\n" + currentAppCommandFile + "\n\nNew file with default commands will be created now. \nYou can add your commands to this file through Command Help interface.",
                                      "Voice Commands",
                                      MessageBoxButton.OK, MessageBoxImage.Information);
                        }

                        File.WriteAllText(currentAppCommandFile, productCommands);
                        MSVoiceCommandsApp.m_bIsProductFileRead = true;
                        bIsFileCreated = true;
                    }

                    if (!bIsFileCreated)
                    {

                        WriteVoiceCommandsTemplateFile(currentAppCommandFile);
                        

                        if (bShowMessage)
                        {
                            MessageBox.Show("Console could not find a Voice Command file at: \n\n" + currentAppCommandFile + "\n\nBlank template file will be created now. \nYou can add your commands to this file through Command Help interface.",
                               "Voice Commands",
                               MessageBoxButton.OK, MessageBoxImage.Information);
                        }

                        MSVoiceCommandsApp.m_bIsProductFileRead = true;

                    }
                }
            }
            catch (Exception ex)
            {
                // The flag is still set when the file exists despite the error, so a file written
                // before the failure can be saved to later.
                if(File.Exists(currentAppCommandFile))
                {
                    MSVoiceCommandsApp.m_bIsProductFileRead = true;
                }
                ToolUtilities.ShowMessage("Failed to create Voice Command file.");
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// This function will Validate and create the voice command files for both MicroStation as well as Current App.
        /// </summary>
        public static void ValidateCommandsFiles()
        {
            // The body runs only while the flag is false. Both helper methods check the same flag,
            // so they have to be called before it is set at the end.
            if(!MSVoiceCommandsApp.m_bIsVoiceCommandFileValidated)
            {
                string commandFolderPath = ToolUtilities.GetAppDataFolderPath();

                // The paths are rebuilt here from the folder and the names, not taken from
                // m_sMicrostationCommandFile and m_sCurrentAppCommandFile.
                string microstationCommandFile = commandFolderPath + "\\" + m_sMicroStationPorductName + ".vc";

                bool bIsMicrostationFilePresent = false;

                if (File.Exists(microstationCommandFile))
                {
                    bIsMicrostationFilePresent = true;
                }

                string currentAppCommandFile = commandFolderPath + "\\" + m_sCurrentApplicationName + ".vc";
                bool bIsCurrentAppFilePresent = false;
                if (File.Exists(currentAppCommandFile))
                {
                    bIsCurrentAppFilePresent = true;
                }

                bool bIsCurrentAppDefaultCommandsPresent = true;

                string productCommands = "";

                // Looks for a Resources property, public or not, whose name equals
                // m_sCurrentApplicationName. No such property, or an empty value, means there are
                // no default commands, and a blank template is made instead.
                foreach (PropertyInfo prop in typeof(MSVoiceCommands.Properties.Resources).GetProperties(BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Public))
                {
                    if (prop.Name == m_sCurrentApplicationName)
                    {
                        productCommands = prop.GetValue(null, null).ToString();
                        break;
                    }
                }

                if (productCommands == "")
                {
                    bIsCurrentAppDefaultCommandsPresent = false;
                }

                // Message rules: when both files are present, no message is shown. When both are
                // missing, one combined message is shown here and none from the helpers. When
                // exactly one is missing, the helper for that file shows its own message.
                bool bShowMessage = true;

                if (bIsMicrostationFilePresent && bIsCurrentAppFilePresent)
                {
                    bShowMessage = false;
                }
                else if (!bIsMicrostationFilePresent && !bIsCurrentAppFilePresent)
                {
                    // When the current application is MicroStation, both paths are the same file.
                    // ValidatCurrentAppVoiceCommandFile writes the MicroStation resource there
                    // first, and ValidatMicrosationVoiceCommandFile then finds the file and does
                    // nothing.
                    if (m_sCurrentApplicationName == m_sMicroStationPorductName)
                    {
                        if (bIsCurrentAppDefaultCommandsPresent)
                        {
                            MessageBox.Show("Console could not find Voice Command file at: \n\n" + microstationCommandFile + "\n\nNew file with default commands will be created now. \nYou can add your commands to thi file through Command Help interface.",
                              "Voice Commands",
                              MessageBoxButton.OK, MessageBoxImage.Information);
                        }
                        else
                        {
                            MessageBox.Show("Console could not find Voice Command file at: \n\n" + microstationCommandFile + "\n\nNew blank template file for " + m_sCurrentApplicationName + " will be created now. \nYou can add your commands to this file through Command Help interface.",
                                "Voice Commands",
                                MessageBoxButton.OK, MessageBoxImage.Information);
                        }
                    }
                    else
                    {
                        if (bIsCurrentAppDefaultCommandsPresent)
                        {
                            MessageBox.Show("Console could not find Voice Command files at: \n\n" + microstationCommandFile + "\n\n" + currentAppCommandFile + "\n\nNew files with default commands will be created now. \nYou can add your commands to these file through Command Help interface.",
                                "Voice Commands",
                                MessageBoxButton.OK, MessageBoxImage.Information);
                        }
                        else
                        {
                            MessageBox.Show("Console could not find Voice Command files at: \n\n" + microstationCommandFile + "\n\n" + currentAppCommandFile + "\n\nNew files with default MicroSation commands and blank template file for " + m_sCurrentApplicationName + " will be created now. \nYou can add your commands to these file through Command Help interface.",
                            "Voice Commands",
                            MessageBoxButton.OK, MessageBoxImage.Information);
                        }
                    }

                    bShowMessage = false;
                }

                // The current application file is handled before the MicroStation file, which
                // decides what is written when both names point at the same path.
                ValidatCurrentAppVoiceCommandFile(currentAppCommandFile, bShowMessage, bIsCurrentAppDefaultCommandsPresent, productCommands);
                ValidatMicrosationVoiceCommandFile(microstationCommandFile, bShowMessage);

                // Set only after both helpers ran, since each of them skips its work once this
                // flag is true.
                MSVoiceCommandsApp.m_bIsVoiceCommandFileValidated = true;
            }
            
        }

        /// <summary>
        /// This function validate the loaded voice commands list.
        /// </summary>
        /// <returns>bool</returns>
        public static bool ValidateVoiceCommandsList()
        {
            // The count includes commands with an empty phrase, so a list made only of those
            // passes this check even though CreateChoices adds none of them to the grammar.
            if (m_VoiceCommandList.Count <= 0)
            {
                MessageBox.Show("System could not find Voice Commands. Please add one or more voice commands and try again.",
                              "Voice Commands",
                              MessageBoxButton.OK, MessageBoxImage.Information);

                return false;
            }

            return true;
        }
    }
}
