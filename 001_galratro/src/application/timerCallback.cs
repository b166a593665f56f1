/*
 * Internal callback type that takes one object of state and returns nothing.
 */
namespace galratro.application
{
    using System;
    using System.Runtime.CompilerServices;

    internal delegate void TimerCallback(Object state);
}
