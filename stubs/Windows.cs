// Stand-in for the CAD host: its dockable WPF windows, shown here as plain floating windows.
using System;
using System.Windows;

namespace Bentley.MstnPlatformNET.WPF
{
    public class AttachingToHostEventArgs : EventArgs
    {
        public System.Drawing.Point AttachPoint { get; set; }
    }

    /// <summary>
    /// A WPF window that the host holds for an add-in.
    /// </summary>
    public class HostedControl : Window, IDisposable
    {
        private AddIn m_AddIn;

        public HostedControl()
        {
            SizeChanged += (sender, e) => OnHostResize();
            LocationChanged += (sender, e) => OnHostUpdate();
        }

        public event EventHandler<AttachingToHostEventArgs> AttachingToHost;
        public event EventHandler<Bentley.Windowing.ContentCloseEventArgs> ContentCloseQuery;
        public event EventHandler DetachingFromHost;

        public bool AutoOpen { get; set; }

        public System.Drawing.Size HostSize { get; set; }

        /// <summary>
        /// The stand-in does not dock, so the common docked size is the hosted size.
        /// </summary>
        public System.Drawing.Size CommonDockSize => HostSize;

        public void Attach(AddIn addIn, string name)
        {
            Attach(addIn, name, HostSize);
        }

        public void Attach(AddIn addIn, string name, System.Drawing.Size size)
        {
            m_AddIn = addIn;
            HostSize = size;
            ShowInTaskbar = false;

            AttachingToHostEventArgs args = new AttachingToHostEventArgs();
            AttachingToHost?.Invoke(this, args);
            Left = args.AttachPoint.X;
            Top = args.AttachPoint.Y;
        }

        public void Detach()
        {
            if (m_AddIn == null) { return; }
            DetachingFromHost?.Invoke(this, EventArgs.Empty);
            m_AddIn = null;
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            Bentley.Windowing.ContentCloseEventArgs args = new Bentley.Windowing.ContentCloseEventArgs();
            ContentCloseQuery?.Invoke(this, args);
            e.Cancel = args.Cancel;
            base.OnClosing(e);
        }

        public new virtual void Close()
        {
            base.Close();
        }

        public void Dispose()
        {
            Detach();
        }

        protected virtual void OnHostResize() { }

        protected virtual void OnHostUpdate() { }
    }

    public class DockableToolbar : HostedControl
    {
        public new virtual void Hide()
        {
            base.Hide();
        }
    }

    public class DockableWindow : HostedControl
    {
    }
}
