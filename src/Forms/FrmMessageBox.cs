/*
 * Shows a message in a small WinForms box that hides itself after nTimerInterval milliseconds
 * unless the pointer rests on it. A one-shot System.Timers.Timer starts when the box becomes
 * visible. It stops while the mouse hovers over the form, label or OK button, and restarts with
 * the full interval when the mouse leaves. Its Elapsed event runs off the UI thread, so CloseForm
 * moves to the form's thread before hiding. The box is hidden rather than closed, so the same
 * instance can be shown again for the next message.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.Timers;
namespace MSVoiceCommands.Forms
{
    public partial class FrmMessageBox : Form
    {
        #region Variables
        private delegate void CloseFormCallback();
        /// <summary>
        /// Set true by the hover and leave handlers; Load applies nTimerInterval to the timer only
        /// while this is still false.
        /// </summary>
        public bool bDontCloseFormFlag = false;
        /// <summary>
        /// Auto-hide delay in milliseconds: with 4000 the box hides 4 seconds after it is shown, or
        /// 4 seconds after the pointer last left it.
        /// </summary>
        public int nTimerInterval = 4000;
        /// <summary>
        /// Fires once per start; OnVisibleChanged starts it each time the box is shown.
        /// </summary>
        private System.Timers.Timer timer = new System.Timers.Timer { AutoReset = false };
        #endregion
        //--------------------------------------------
        // PUBLIC METHODS
        //--------------------------------------------
        #region PublicMethods
        public FrmMessageBox()
        {
            InitializeComponent();
        }
        #endregion
        //--------------------------------------------
        // PRIVATE METHODS
        //--------------------------------------------
        #region PrivateMethods
        //--------------------------------------------
        private void CloseForm()
        {
            try
            {
                // Elapsed is raised on a thread-pool thread, where the form must not be touched,
                // so the call re-enters CloseForm on the UI thread through Invoke.
                if (this.InvokeRequired)
                {
                    this.Invoke(new CloseFormCallback(CloseForm));
                }
                else
                {
                    // Hiding keeps the form and its timer alive for reuse; OnVisibleChanged
                    // restarts the countdown when the box is shown again.
                    this.Hide();
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }
        //--------------------------------------------
        private void OnTimedEvent(Object sender, ElapsedEventArgs e)
        {
            CloseForm();
        }
        //--------------------------------------------
        private void BtnOK_Click(object sender, EventArgs e)
        {
            this.Hide();
        }
        //--------------------------------------------
        private void FrmMessageBox_MouseClick(object sender, MouseEventArgs e)
        {
            bDontCloseFormFlag = false;
            return;
        }
        //--------------------------------------------
        private void FrmMessageBox_MouseHover(object sender, EventArgs e)
        {
            // Stopping the timer while the form is pointed at keeps the box open for as long as
            // the mouse stays over it.
            timer.Stop();
            bDontCloseFormFlag = true;
            return;
        }
        //--------------------------------------------
        private void FrmMessageBox_MouseLeave(object sender, EventArgs e)
        {
            // Leaving restarts the countdown from the full interval, not from whatever remained
            // before the hover.
            timer.Interval = nTimerInterval;
            timer.Start();
            bDontCloseFormFlag = true;
            return;
        }
        //--------------------------------------------
        private void LblMessage_MouseHover(object sender, EventArgs e)
        {
            // The label and OK button cover most of the form, so their hover and leave events
            // drive the same timer logic as the form's own.
            MouseHovers();
        }
        //--------------------------------------------
        private void LblMessage_MouseLeave(object sender, EventArgs e)
        {
            MouseLeaves();
        }
        //--------------------------------------------
        private void BtnOK_MouseHover(object sender, EventArgs e)
        {
            MouseHovers();
        }
        //--------------------------------------------
        private void BtnOK_MouseLeave(object sender, EventArgs e)
        {
            MouseLeaves();
        }
        //--------------------------------------------
        private void MouseHovers()
        {
            timer.Stop();
            bDontCloseFormFlag = true;
        }
        //--------------------------------------------
        private void MouseLeaves()
        {
            timer.Interval = nTimerInterval;
            timer.Start();
            bDontCloseFormFlag = true;
        }
        //--------------------------------------------
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            // A box that is shown again for the next message gets the full delay again.
            if (this.Visible)
            {
                timer.Interval = nTimerInterval;
                timer.Start();
            }
        }
        //--------------------------------------------
        private void FrmMessageBox_Load(object sender, EventArgs e)
        {
            try
            {
                // After any hover or leave has run, the interval is left as it stands.
                if (!bDontCloseFormFlag)
                {
                    timer.Interval = nTimerInterval;
                }
                timer.Enabled = true;
                timer.Start();
                // The handler is attached during the first load; later shows reuse it and only
                // restart the timer through OnVisibleChanged.
                timer.Elapsed += new System.Timers.ElapsedEventHandler(OnTimedEvent);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }
        #endregion
    }
}
