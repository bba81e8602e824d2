/*
 * Drives FrmMessageBox, both through ToolUtilities.ShowMessage and directly, and pumps the
 * WinForms message loop so the box's timer can fire and hide it. The tests share
 * Application.OpenForms, so parallel runs are off for the assembly, and Dispose, which xUnit calls
 * after each test, disposes every open form.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using MSVoiceCommands.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MSVoiceCommands.Tests
{
    public class MessageBoxTests : IDisposable
    {
        [Fact]
        public void ShowMessageReusesTheOpenBox()
        {
            ToolUtilities.ShowMessage("Failed to load grammer and commands");
            ToolUtilities.ShowMessage("Voice recognition failed.");

            // Single fails if the second message opened a new box.
            FrmMessageBox box = Assert.Single(Application.OpenForms.OfType<FrmMessageBox>());
            Assert.True(box.Visible);
            Assert.Equal("Voice recognition failed.", box.lblMessage.Text);
        }

        [Fact]
        public void BoxHidesItselfAfterItsInterval()
        {
            FrmMessageBox box = new FrmMessageBox { nTimerInterval = 200 };
            box.Show();
            Pump(5000, () => box.Visible);

            Assert.False(box.Visible);
        }

        [Fact]
        public void ReshownBoxGetsTheFullIntervalAgain()
        {
            FrmMessageBox box = new FrmMessageBox { nTimerInterval = 2000 };
            box.Show();
            Pump(5000, () => box.Visible);
            // The box stays hidden a further second and is then shown again; it is still visible
            // 1500 of its 2000 ms later, so the interval restarts on Show.
            Pump(1000, () => true);

            // The next message shows the hidden box again, as ShowMessage does.
            box.Show();
            Pump(1500, () => box.Visible);

            Assert.True(box.Visible);
        }

        private static void Pump(int milliseconds, Func<bool> condition)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (condition() && watch.ElapsedMilliseconds < milliseconds)
            {
                Application.DoEvents();
            }
        }

        public void Dispose()
        {
            // ToList copies the forms first, because disposing a form removes it from OpenForms
            // during the loop.
            foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
            {
                form.Dispose();
            }
        }
    }
}
