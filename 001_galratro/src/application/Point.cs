/*
 * Two single-precision coordinates, x and y, in a mutable value type.
 */
namespace galratro.application
{
    using System;

    public struct Point
    {
        public Single x;
        public Single y;
    }
}
