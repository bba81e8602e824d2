/*
 * Reports use of the voice command feature to the platform's feature tracking.
 * StartFeatureTracking tags the start with the current product ID and stores the returned handle
 * in a static field, and StopFeatureTracking passes that same handle to EndFeature, so the two
 * methods share that state.
 */
using System;
using System.Diagnostics;

using Bentley.MstnPlatformNET;
using Bentley.DgnPlatformNET;
using Bentley.Internal.MstnPlatformNET;

namespace MSVoiceCommands
{
    internal static class BsFeatureTrackingTool
    {
        /// <summary>
        /// Stays IntPtr.Zero, the static default, until StartFeature writes a handle into it
        /// through the ref parameter.
        /// </summary>
        private static IntPtr m_pMSVoiceCommandFeature;

        private static readonly ValueType m_MSVoiceCommandFeatureGUID = Guid.Parse("EDB19C4C-3996-4131-B96D-D8DF53AA6C59");

        private static readonly string m_sMSVoiceCommandFearureName = "Voice Commands";
        
        public static void StartFeatureTracking()
        {
            try
            {
                FeatureTrackingUserData data = new FeatureTrackingUserData();
                Session.ProductID pID = Session.Instance.Product;

                // The product enum is turned into its integer value and sent as a decimal string
                // under the key "Product ID".
                int id = Convert.ToInt32(pID);
                data.AddUserData("Product ID", id.ToString());

                Bentley.Internal.MstnPlatformNET.FeatureTracking.StartFeature(ref m_pMSVoiceCommandFeature, m_sMSVoiceCommandFearureName, data);
            }
            catch
            {
                // Any failure while starting ends the feature with whatever handle has been stored
                // so far.
                StopFeatureTracking();
            }
        }

        public static void StopFeatureTracking()
        {
            try
            {
                // Exceptions are traced, and only a failed end calls EndFeature with the same
                // handle a second time.
                Bentley.Internal.MstnPlatformNET.FeatureTracking.EndFeature(m_pMSVoiceCommandFeature);
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
                Bentley.Internal.MstnPlatformNET.FeatureTracking.EndFeature(m_pMSVoiceCommandFeature);
            }
        }
    }
}
