/*
 * Combinable flags: each named application has its own bit, and None is zero.
 */
using System;

namespace CamtasiaBA.DataTypes
{
    [Flags]
    public enum RunningApplication
    {
        None = 0,
        Editor = 2,
        Recorder = 4,
        PPTAddin = 8
    };
}
