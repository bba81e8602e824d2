using System;
using System.Resources;

using Bentley.MstnPlatformNET;
using Bentley.Connect.Client.API.V1;

namespace MSVoiceCommands
{
    /// <summary>
    /// Add-in entry point of the voice commands tool.
    /// </summary>
    [AddIn(MdlTaskID = "MSVoiceCommands")]
    public class MSVoiceCommandsApp : AddIn
    {
        public static string m_sName = "MSVoiceCommands";
        private static MSVoiceCommandsApp m_sVoiceCommandsApp = null;
        //resource manager
        private static ResourceManager m_ResourceManager = null;
        public static bool m_bIsVoiceCommandFileValidated = false;
        public static bool m_bIsMicrostationFileRead = true;
        public static bool m_bIsProductFileRead = true;

        private Bentley.MstnPlatformNET.AddIn.NewDesignFileEventHandler m_NewDesignFileDelegate = null;
        private bool m_bIsNewSession = true;

        private MSVoiceCommandsApp(IntPtr mdlDesc) : base(mdlDesc)
        {
            m_NewDesignFileDelegate = null;
        }

        /// <summary>
        /// Initializes the add-in and registers the design file event handlers.
        /// </summary>
        /// <param name="commandLine">Add-in command line arguments.</param>
        protected override int Run(string[] commandLine)
        {
            m_sVoiceCommandsApp = this;
            m_ResourceManager = MSVoiceCommands.Properties.Resources.ResourceManager;
            try
            {
                // Keeps the part of the assembly full name before the first comma or space, for
                // example "MSVoiceCommands, Version=..." gives "MSVoiceCommands".
                BsVoiceCommandManager.m_sCurrentApplicationName = System.Windows.Application.ResourceAssembly.FullName.Split(new char[] { ',', ' ' })[0];

                // Exiting a design file closes the toolbar, which also stops recognition if it is
                // running.
                ExitDesignFileStateEvent += AppExitDesignFileStateEvent;

                // The handler is stored in a field as well as subscribed.
                NewDesignFileEvent += m_NewDesignFileDelegate = AppNewDesignFileEvent;
            }
            catch (System.Exception ex)
            { System.Diagnostics.Trace.WriteLine(ex.Message); }

            return 0;
        }

        /// <summary>
        /// Open our docking window
        /// </summary>
        /// <param name="unparsed">String keyin string typically not used</param>
        public static void OpenIfNeeded(String unparsed)
        {
            try
            {
                MyToolbar.OpenWindow("");
            }
            catch (System.Exception ex)
            { System.Diagnostics.Trace.WriteLine(ex.Message); }
        }

        /// <summary>
        /// Process the new file event call back for the first opened design file of the session
        /// </summary>
        /// <param name="sender">AddIn object</param>
        /// <param name="eventArgs">NewDesignFileEventArgs args</param>
        private void AppNewDesignFileEvent(AddIn sender, NewDesignFileEventArgs eventArgs)
        {
            try
            {
                if (eventArgs.WhenCode == NewDesignFileEventArgs.When.AfterDesignFileOpen)
                {
                    // Runs once per session, after the first design file opens; the flag is
                    // cleared only if the client is created without throwing, so a failure retries
                    // on the next open.
                    if (m_bIsNewSession)
                    {
                        try
                        {
                            using (ConnectClientAPI client = new ConnectClientAPI())
                            {
                                m_bIsNewSession = false;
                            }
                        }
                        catch (System.Exception ex)
                        { System.Diagnostics.Trace.WriteLine(ex.Message); }
                    }
                }
            }
            catch (System.Exception ex)
            { System.Diagnostics.Trace.WriteLine(ex.Message); }
        }

        /// <summary>
        /// Closes Bentley Console Window
        /// </summary>
        /// <param name="sender">AddIn object</param>
        /// <param name="eventArgs">EventArgs args object</param>
        private void AppExitDesignFileStateEvent(AddIn sender, EventArgs eventArgs)
        {
            try
            {
                MyToolbar.CloseWindow("");
            }
            catch (System.Exception ex)
            { System.Diagnostics.Trace.WriteLine(ex.Message); }
        }

        protected override void OnUnloading(UnloadingEventArgs eventArgs)
        {
            try
            {
                MyToolbar.CloseWindow("");
            }
            catch (System.Exception ex)
            { System.Diagnostics.Trace.WriteLine(ex.Message); }
        }

        /// <summary>
        /// Close our docking window
        /// </summary>
        /// <param name="unparsed">String keyin string typically not used</param>
        public static void Close(String unparsed)
        {
            try
            {
                MyToolbar.CloseWindow("");
            }
            catch (System.Exception ex)
            { System.Diagnostics.Trace.WriteLine(ex.Message); }
        }

        #region Properties...
        /// <summary>
        /// Null until Run has executed; MyToolbar's constructor attaches to this instance.
        /// </summary>
        internal static MSVoiceCommandsApp Instance
        {
            get
            {
                return m_sVoiceCommandsApp;
            }
        }
        /// <summary>
        /// Gets static string resources
        /// </summary>
        internal static ResourceManager ResourceManager
        {
            get
            {
                return m_ResourceManager;
            }
        }
        #endregion
    }
}
