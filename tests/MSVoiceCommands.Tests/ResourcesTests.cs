/*
 * Checks that the add-in's embedded resources load: the icons, the wake-up sound, the WPF images
 * compiled into the g.resources set, and the text of the default command files.
 */
using System.IO;
using System.Reflection;
using MSVoiceCommands.Properties;
using Xunit;

namespace MSVoiceCommands.Tests
{
    public class ResourcesTests
    {
        [Fact]
        public void ArtAndSoundLoad()
        {
            Assert.NotNull(Resources.AppIcon);
            Assert.NotNull(Resources.Mic_On);
            Assert.NotNull(Resources.Mic_Off);
            Assert.NotNull(Resources.Mic_Sleeping);

            // A RIFF file, such as a WAVE sound, starts with the four ASCII bytes RIFF, so
            // matching them shows the stream holds that kind of file and not an empty or other
            // resource.
            byte[] riff = new byte[4];
            using (Stream sound = Resources.WakeUp)
            {
                sound.Read(riff, 0, 4);
            }
            Assert.Equal("RIFF", System.Text.Encoding.ASCII.GetString(riff));
        }

        [Fact]
        public void ToolbarImagesAreWpfResources()
        {
            // ToolbarControl.xaml's image brushes load these when the toolbar is created.
            using (Stream stream = typeof(Resources).Assembly.GetManifestResourceStream("MSVoiceCommands.g.resources"))
            using (System.Resources.ResourceSet wpfResources = new System.Resources.ResourceSet(stream))
            {
                // WPF stores Resource items in this set under lowercased relative paths, so the
                // keys are lower case whatever the files are named.
                Assert.NotNull(wpfResources.GetObject("images/whiteeyes.png"));
                Assert.NotNull(wpfResources.GetObject("images/help_2.jpg"));
            }
        }

        [Fact]
        public void DefaultCommandFileHoldsTheBuiltInPhrases()
        {
            string commands = Resources.MicroStation;

            foreach (string phrase in new[] { "Hello", "Take a break", "Stop Voice Command", "Show Commands", "Hide Commands" })
            {
                Assert.Contains("MicroStation | Console | " + phrase + " |", commands);
            }
        }

        [Fact]
        public void EveryProductHasDefaultCommandsOrBlank()
        {
            // ValidateCommandsFiles reads the property named like the current application and
            // calls ToString on it, so none may be missing.
            foreach (PropertyInfo prop in typeof(Resources).GetProperties(BindingFlags.Public | BindingFlags.Static))
            {
                // Only string properties are checked; non-string ones such as the images and the
                // sound stream are skipped.
                if (prop.PropertyType == typeof(string))
                {
                    Assert.NotNull(prop.GetValue(null, null));
                }
            }
        }
    }
}
