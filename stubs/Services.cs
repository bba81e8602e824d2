// Stand-in for the CAD host: its dispatcher helper, message centre and sign-in client.
using System;
using System.Windows.Threading;

namespace Bentley.UI.Threading
{
    public static class DispatcherHelper
    {
        /// <summary>
        /// Runs the work already queued on the current dispatcher, then returns.
        /// </summary>
        public static void DoEvents()
        {
            DispatcherFrame frame = new DispatcherFrame();
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() => frame.Continue = false));
            Dispatcher.PushFrame(frame);
        }
    }
}

namespace Bentley.DgnPlatformNET
{
    public enum OutputMessagePriority { Info }

    [Flags]
    public enum NotifyTextAttributes { None = 0 }

    public enum OutputMessageAlert { Balloon }

    public class NotifyMessageDetails
    {
        public NotifyMessageDetails(OutputMessagePriority priority, string briefMessage, string detailedMessage, NotifyTextAttributes attributes, OutputMessageAlert alert)
        {
            Priority = priority;
            DetailedMessage = detailedMessage;
        }

        public OutputMessagePriority Priority { get; }
        public string DetailedMessage { get; }
    }

    public static class NotificationManager
    {
        /// <summary>
        /// The stand-in's message centre is its console.
        /// </summary>
        public static void OutputMessage(NotifyMessageDetails details)
        {
            Console.WriteLine(details.Priority + ": " + details.DetailedMessage);
        }
    }
}

namespace Bentley.Connect.Client.API.V1
{
    /// <summary>
    /// Sign-in service client; the stand-in signs nobody in and holds nothing.
    /// </summary>
    public class ConnectClientAPI : IDisposable
    {
        public void Dispose() { }
    }
}
