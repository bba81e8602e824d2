using System;

using Bentley.MstnPlatformNET;

namespace MSVoiceCommands
{
    /// <summary>
    /// Key-in handlers; the unparsed argument is ignored by every entry, and Start and Stop pass
    /// true to the manager on each call.
    /// </summary>
    class Keyins
    {

        /// <summary>
        /// Open BsVoiceCommands Window
        /// </summary>
        /// <param name="unparsed">System Param</param>
        public static void Open(String unparsed)
        {
            MyToolbar.OpenWindow(unparsed);
        }

        /// <summary>
        /// Close BsVoiceCommands Window
        /// </summary>
        /// <param name="unparsed">System Param</param>
        public static void Close(String unparsed)
        {
            MyToolbar.CloseWindow(unparsed);
        }

        /// <summary>
        /// Start listening to user voice commands 
        /// </summary>
        /// <param name="unparsed">System Param</param>
        public static void Start(String unparsed)
        {
            // The toolbar buttons reach this handler through the "MSVOICECOMMANDS START" key-in
            // rather than calling the manager directly.
            BsVoiceCommandManager.StartVoiceRecognitionEngine(true);
        }

        /// <summary>
        /// Stop listening to user voice commands 
        /// </summary>
        /// <param name="unparsed">System Param</param>
        public static void Stop(String unparsed)
        {           
            BsVoiceCommandManager.StopVoiceRecognitionEngine(true);
        }
    }
}
