/*
 * Direction flags starting at bit one, combinable with bitwise OR.
 */
using System;

namespace Assets.Scripts.Logic
{
    [Flags]
    public enum CardinalDirection
    {
        NORTH = 1 << 1,
        EAST = 1 << 2,
        SOUTH = 1 << 3,
        WEST = 1 << 4
    }
}
