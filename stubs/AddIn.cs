// Stand-in for the CAD host: the add-in base class and its attribute, with only what the add-in uses.
using System;

namespace Bentley.MstnPlatformNET
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddInAttribute : Attribute
    {
        public string MdlTaskID { get; set; }
    }

    public abstract class AddIn
    {
        public delegate void NewDesignFileEventHandler(AddIn sender, NewDesignFileEventArgs eventArgs);
        public delegate void ExitDesignFileStateEventHandler(AddIn sender, EventArgs eventArgs);

        public sealed class NewDesignFileEventArgs : EventArgs
        {
            public enum When { AfterDesignFileOpen }

            public NewDesignFileEventArgs(When whenCode) { WhenCode = whenCode; }

            public When WhenCode { get; }
        }

        public sealed class UnloadingEventArgs : EventArgs { }

        protected AddIn(IntPtr mdlDesc) { }

        public event NewDesignFileEventHandler NewDesignFileEvent;
        // The host raises it when a design file closes; the stand-in keeps its one file open.
#pragma warning disable CS0067
        public event ExitDesignFileStateEventHandler ExitDesignFileStateEvent;
#pragma warning restore CS0067

        protected abstract int Run(string[] commandLine);

        protected virtual void OnUnloading(UnloadingEventArgs eventArgs) { }

        internal int Start(string[] commandLine) => Run(commandLine);

        internal void OpenDesignFile() => NewDesignFileEvent?.Invoke(this, new NewDesignFileEventArgs(NewDesignFileEventArgs.When.AfterDesignFileOpen));
    }
}
