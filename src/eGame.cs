/*
 * Lists the game modes to choose from: MultiCar, Memory and Runner.
 */
using System;

namespace JKTG
{
    public enum eGame
    {
        MultiCar,
        Memory,
        Runner
    }
}
