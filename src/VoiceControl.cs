/*
 * Declares the Off/On/Sleeping console state and Default/Partial/Complete detail-view state enums.
 */
using MSVoiceCommands.Forms;

namespace MSVoiceCommands
{
    internal enum VoiceCommandsConsoleState
    {
        Off = 0,
        On,
        Sleeping
    }

    internal enum DetailedViewState
    {
        Default,
        Partial,
        Complete
    }
}
