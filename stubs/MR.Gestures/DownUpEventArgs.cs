// Stand-in for MR.Gestures.DownUpEventArgs (MR.Gestures): what the Down and Up events carry.
using System;

namespace MR.Gestures
{
    public class DownUpEventArgs : EventArgs
    {
    }
}
