using System.Collections.Generic;
using Xunit;

namespace MSVoiceCommands.Tests
{
    /// <summary>
    /// The rules BsVoiceCommand gives the command list that ReadVoiceCommandsFile fills and the
    /// dialog sorts and edits.
    /// </summary>
    public class VoiceCommandListTests
    {
        [Fact]
        public void SortsByCategoryThenCommand()
        {
            List<BsVoiceCommand> list = new List<BsVoiceCommand>
            {
                new BsVoiceCommand("MicroStation", "View", "Zoom In", "Zooming in", "zoom in 2"),
                new BsVoiceCommand("MicroStation", "Edit", "Undo", "Undone", "undo"),
                new BsVoiceCommand("MicroStation", "View", "Fit View", "Fitting view", "fit view extended"),
                new BsVoiceCommand("MicroStation", "Edit", "Redo", "Redone", "redo"),
            };

            list.Sort();

            Assert.Equal(new[] { "Redo", "Undo", "Fit View", "Zoom In" }, list.ConvertAll(c => c.Command));
        }

        [Fact]
        public void ContainsAndRemoveMatchByValueOfAllFiveFields()
        {
            // A command read from both files is a new object each time, and is kept once.
            List<BsVoiceCommand> list = new List<BsVoiceCommand> { new BsVoiceCommand("MicroStation", "Edit", "Undo", "Undone", "undo") };

            Assert.Contains(new BsVoiceCommand("MicroStation", "Edit", "Undo", "Undone", "undo"), list);
            Assert.DoesNotContain(new BsVoiceCommand("MicroStation", "Edit", "Undo", "Undone", "undo 2"), list);

            Assert.True(list.Remove(new BsVoiceCommand("MicroStation", "Edit", "Undo", "Undone", "undo")));
            Assert.Empty(list);
        }
    }
}
