using Android.Widget;
using Font = Android.Graphics.Typeface;
using System.Runtime.CompilerServices;
namespace RtfWriter
{
}
