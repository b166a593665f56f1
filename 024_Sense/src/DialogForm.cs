/*
 * Enumerations shared across the application for test modes, field options, dialog results, button
 * appearance and planes. TestFlags and DialogResult are plain sequential codes. FieldsFlags,
 * KeyFlags and Plane give each member its own bit, so their values can be OR-ed together and
 * tested with a mask.
 */
using System;
using System.Drawing;
using Mono.Data.Sqlite;

using System.Timers;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Media;
using Android.Net;
using Android.OS;
using Android.Provider;
using Android.Telephony;
using Android.Text;
using Android.Text.Method;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using Android.Views.InputMethods;
using Android.Webkit;
using Android.Widget;
using Android.Runtime;
using static Android.Widget.TextView;
using static Android.Graphics.Paint;
using Sense.Properties;
using Java.Nio;
using Android.Bluetooth;
using RtfWriter;

namespace Sense
{
    #region Flags
    /// <summary>
    /// Values run from 0 to 8 in sequence, so they are not separate bits: f_once is 3, which equals
    /// f_fix | f_free, so test these values with == and not with a mask.
    /// </summary>
    public enum TestFlags
    {
        f_none = 0,
        f_fix = 1,
        f_free = 2,
        f_once = 3,
        f_length = 4,
        f_123 = 5,
        f_abc = 6,
        f_abc0 = 7,
        f_frage = 8
    }

    /// <summary>
    /// Bit flags with f_none as the empty set, e.g. f_index | f_nospaces is 9.
    /// </summary>
    public enum FieldsFlags
    {
        f_none = 0,
        f_index = 1 << 0,
        f_prefnull = 1 << 1,
        f_shownull = 1 << 2,
        f_nospaces = 1 << 3
    }

    public enum DialogResult
    {
        None = 0,
        Yes,
        No,
        Ok,
        Cancel,
        Ignore
    }

    /// <summary>
    /// Flags für die Darstellungsweise des Buttons
    /// </summary>
    public enum KeyFlags
    {
        FontSmall = 1 << 0,
        FontMedium = 1 << 1,
        FontNormal = 1 << 2,
        FontLarge = 1 << 3,
        FontWidthRegular = 1 << 4,
        AlignLeft = 1 << 5,
        AlignRight = 1 << 6,
        AlignTop = 1 << 7,
        AlignBottom = 1 << 8,
        NoFrame = 1 << 9,
        /// <summary>
        /// Bits 10 to 12 are skipped, so CenterImage is 8192 and not the next bit after NoFrame.
        /// </summary>
        CenterImage = 1 << 13,
        StretchImage = 1 << 14,
        NoWrap = 1 << 15,
        CenterImage2 = 1 << 16,
        Frame = 1 << 17,
        FontLarge1 = 1 << 18
    }

    /// <summary>
    /// Declared as uint so that all 32 bits are available: Plane_1 to Plane_16 take the low half
    /// and AltPlane_1 to AltPlane_16 the high half, so AltPlane_n equals Plane_n shifted left by
    /// 16.
    /// </summary>
    public enum Plane : uint
    {
        Plane_1 = 1 << 0,
        Plane_2 = 1 << 1,
        Plane_3 = 1 << 2,
        Plane_4 = 1 << 3,
        Plane_5 = 1 << 4,
        Plane_6 = 1 << 5,
        Plane_7 = 1 << 6,
        Plane_8 = 1 << 7,
        Plane_9 = 1 << 8,
        Plane_10 = 1 << 9,
        Plane_11 = 1 << 10,
        Plane_12 = 1 << 11,
        Plane_13 = 1 << 12,
        Plane_14 = 1 << 13,
        Plane_15 = 1 << 14,
        Plane_16 = 1 << 15,
        AltPlane_1 = 1 << 16,
        AltPlane_2 = 1 << 17,
        AltPlane_3 = 1 << 18,
        AltPlane_4 = 1 << 19,
        AltPlane_5 = 1 << 20,
        AltPlane_6 = 1 << 21,
        AltPlane_7 = 1 << 22,
        AltPlane_8 = 1 << 23,
        AltPlane_9 = 1 << 24,
        AltPlane_10 = 1 << 25,
        AltPlane_11 = 1 << 26,
        AltPlane_12 = 1 << 27,
        AltPlane_13 = 1 << 28,
        AltPlane_14 = 1 << 29,
        AltPlane_15 = 1 << 30,
        /// <summary>
        /// Written with 1u because 1 &lt;&lt; 31 is a negative int constant that cannot convert to
        /// uint.
        /// </summary>
        AltPlane_16 = 1u << 31
    }
    #endregion
}
