/*
 * Width and height as single-precision floats in a mutable value type.
 */
namespace galratro.application
{
    using System;

    public struct Size
    {
        public Single width;
        public Single height;
    }
}
