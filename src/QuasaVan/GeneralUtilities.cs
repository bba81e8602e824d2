/*
 * Static helpers for the add-in's host interaction: running key-ins, showing balloon
 * notifications, building resource and local application data paths, and copying a named resource
 * file into a chosen folder. Every method catches its own exceptions and writes them to Trace, so
 * callers never see a throw. The two path getters return an empty string on failure.
 * CopyFileToDirectory builds its source path with GetResourceFolderName and tells the user through
 * message boxes when something goes wrong.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows;
using Bentley.DgnPlatformNET;
using Bentley.MstnPlatformNET;

namespace QuasaVan
{
    //==========================================================
    //========================================================== GeneralUtilities Class
    //==========================================================    
    class GeneralUtilities
    {
        //==========================================================
        //========================================================== RunKeyInCommand Method
        //==========================================================
        public static void RunKeyInCommand(string keyIn)
        {
            try
            {
                // The string is handed to the session as a key-in; any exception is traced and
                // swallowed, so the caller gets no signal that it failed.
                Session.Instance.Keyin(keyIn);
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.ToString());
            }
        }

        //==========================================================
        //========================================================== NotifyMessage Method
        //==========================================================
        public static void NotifyMessage(string message)
        {
            try
            {
                // The same text serves as both the brief and the detailed message, and it is shown
                // as an informational balloon.
                var messageDetails = new NotifyMessageDetails(OutputMessagePriority.Info, message, message, (NotifyTextAttributes)4,
                    OutputMessageAlert.Balloon);

                NotificationManager.OutputMessage(messageDetails);
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
            }
        }

        //==========================================================
        //========================================================== GetResourceFolderName Method
        //==========================================================
        public static string GetResourceFolderName()
        {
            // Returned unchanged if the lookup throws, so callers get an empty string rather than
            // an exception.
            string resFolder = "";
            try
            {
                // Resources are looked up beside the loaded assembly, e.g. an assembly at
                // C:\App\Tool.dll gives C:\App\Resources.
                resFolder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                resFolder += "\\" + "Resources";
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
            }
            return resFolder;
        }

        //==========================================================
        //========================================================== CopyFileToDirectory Method
        //==========================================================        
        private static void CopyFileToDirectory(string folderName, string file)
        {
            try
            {
                string resFolder = GeneralUtilities.GetResourceFolderName();
                // The source is the file name joined to the resource folder with a backslash, e.g.
                // C:\App\Resources plus T.xlsx gives C:\App\Resources\T.xlsx.
                string filePath = resFolder + @"\" + file;
                if (File.Exists(filePath))
                {
                    // The destination folder is not created here; if it is missing, the user is
                    // told through a message box and nothing is copied.
                    if (Directory.Exists(folderName))
                    {
                        // The copy keeps the source file name inside the target folder.
                        string destFile = folderName + @"\" + file;
                        // Without the overwrite flag this throws if the destination file already
                        // exists; the catch below tells the user.
                        File.Copy(filePath, destFile);
                    }
                    else
                    {
                        MessageBox.Show("Could not find new Excel template file path.\n" 
						+ "Please select valid path & try again.", "Invalid path", 
						MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }
                else
                {
                    // If the source file is missing, it is reported to the user and the
                    // destination is never checked.
                    MessageBox.Show("Could not find Excel template file.\n" 
						+ "Please check Excel template file & try again.", "Invalid file", 
						MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
            catch (Exception e)
            {
                // Copy failures such as access denied or an existing file end here.
                Trace.WriteLine(e.Message);
                MessageBox.Show("Could not copy Excel template file.\n" + e.Message, "Copy failed",
                    MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        //==========================================================
        //========================================================== GetAppDataFolderPath Method
        //==========================================================
        public static string GetAppDataFolderPath()
        {
            string appDataFolder = "";
            try
            {
                // The per-user local application data folder, with Bentley appended by
                // Path.Combine, e.g. C:\Users\name\AppData\Local\Bentley.
                appDataFolder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                appDataFolder = Path.Combine(appDataFolder, "Bentley");
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
            }
            // Empty if the lookup threw; the folder's existence is neither checked nor ensured.
            return appDataFolder;
        }

    } // end class
} // end namespace
