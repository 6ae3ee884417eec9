/*
 * Lists the AI levels for the Memory game; None is the zero default.
 */
using System;

namespace JKTG.Games.Memory
{
    public enum eAI
    {
        None,
        Perfect,
        Hard,
        Normal,
        Easy
    }

}
