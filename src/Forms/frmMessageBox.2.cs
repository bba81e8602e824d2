/*
 * A small message form that hides itself after a delay unless the pointer rests on it. Its one
 * System.Timers.Timer restarts whenever the form becomes visible or the pointer leaves the form,
 * label or button, and stops on hover. The Elapsed handler is attached on first load. Because the
 * form hides rather than closes, the same instance stays in the open-forms list and can be shown
 * again with new text.
 */
using System;
using System.Windows.Forms;

namespace MSVoiceCommands.Forms
{
    public partial class frmMessageBox : Form
    {
        private delegate void CloseFormCallback();
        public bool bDontCloseFormFlag = false;
        /// <summary>
        /// Delay in milliseconds before the box hides: 4000 means about four seconds after showing,
        /// or after the pointer last left it.
        /// </summary>
        public int nTimerInterval = 4000;
        /// <summary>
        /// Fires once per start; OnVisibleChanged starts it each time the box is shown.
        /// </summary>
        private System.Timers.Timer timer = new System.Timers.Timer { AutoReset = false };

        public frmMessageBox()
        {
            InitializeComponent();
        }

        private void CloseForm()
        {
            try
            {
                // Elapsed runs on a thread-pool thread, so the call is marshalled onto the form's
                // UI thread before hiding.
                if (this.InvokeRequired)
                {
                    this.Invoke(new CloseFormCallback(CloseForm));
                }
                else
                {
                    this.Hide();
                }
            }
            catch (System.Exception ex)
            {
                System.Console.WriteLine(ex.Message);
            }
        }

        private void OnTimedEvent(object sender, System.Timers.ElapsedEventArgs e)
        {
            CloseForm();
        }

        private void BtnOK_Click(object sender, EventArgs e)
        {
            this.Hide();
        }

        private void FrmMessageBox_MouseClick(object sender, MouseEventArgs e)
        {
            bDontCloseFormFlag = false;
        }

        private void FrmMessageBox_MouseHover(object sender, EventArgs e)
        {
            timer.Stop();
            bDontCloseFormFlag = true;
        }

        private void FrmMessageBox_MouseLeave(object sender, EventArgs e)
        {
            timer.Interval = nTimerInterval;
            timer.Start();
            bDontCloseFormFlag = true;
        }

        private void LblMessage_MouseHover(object sender, EventArgs e)
        {
            MouseHovers();
        }

        private void LblMessage_MouseLeave(object sender, EventArgs e)
        {
            MouseLeaves();
        }

        private void BtnOK_MouseHover(object sender, EventArgs e)
        {
            MouseHovers();
        }

        private void BtnOK_MouseLeave(object sender, EventArgs e)
        {
            MouseLeaves();
        }

        /// <summary>
        /// Hovering any part of the box stops the countdown, so a message being read does not
        /// vanish.
        /// </summary>
        private void MouseHovers()
        {
            timer.Stop();
            bDontCloseFormFlag = true;
        }

        /// <summary>
        /// Leaving restarts with the full interval rather than resuming the remaining time.
        /// </summary>
        private void MouseLeaves()
        {
            timer.Interval = nTimerInterval;
            timer.Start();
            bDontCloseFormFlag = true;
        }

        /// <summary>
        /// A box that is shown again for the next message gets the full delay again.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (this.Visible)
            {
                timer.Interval = nTimerInterval;
                timer.Start();
            }
        }

        private void FrmMessageBox_Load(object sender, EventArgs e)
        {
            try
            {
                if (!bDontCloseFormFlag)
                {
                    timer.Interval = nTimerInterval;
                }
                // Load runs on the first show only, so the Elapsed handler is attached once; later
                // shows rely on OnVisibleChanged to restart the timer.
                timer.Enabled = true;
                timer.Start();
                timer.Elapsed += OnTimedEvent;
            }
            catch (System.Exception ex)
            {
                System.Console.WriteLine(ex.Message);
            }
        }
    }
}
