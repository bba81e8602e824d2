using System;
using System.IO;
using Bentley.MstnPlatformNET;
using Xunit;

namespace MSVoiceCommands.Tests
{
    public class KeyinTests
    {
        [Fact]
        public void VoiceCommandKeyinReachesTheHost()
        {
            // The add-in's key-in table loads as the host loads it, every entry naming a handler.
            Session.Instance.LoadKeyinTable(typeof(Keyins).Assembly);
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            try
            {
                QuasaVan.GeneralUtilities.RunKeyInCommand("fit view extended");
            }
            finally
            {
                Console.SetOut(console);
            }

            // The key-in comes back in its original case because the session echoes it before
            // normalizing. Trim drops the newline that WriteLine adds.
            Assert.Equal("Host key-in received: fit view extended", output.ToString().Trim());
        }
    }
}
