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

            FrmMessageBox box = Assert.Single(Application.OpenForms.OfType<FrmMessageBox>());
            Assert.True(box.Visible);
            Assert.Equal("Voice recognition failed.", box.lblMessage.Text);
        }

        [Fact]
        public void BoxHidesItselfAfterItsInterval()
        {
            FrmMessageBox box = new FrmMessageBox { nTimerInterval = 200 };
            box.Show();

            Stopwatch watch = Stopwatch.StartNew();
            while (box.Visible && watch.ElapsedMilliseconds < 5000)
            {
                Application.DoEvents();
            }

            Assert.False(box.Visible);
        }

        public void Dispose()
        {
            foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
            {
                form.Dispose();
            }
        }
    }
}
