/*
 * Holds process-wide static slots for a file, a directory and a bitmap.
 */
using galratro.application;
using galratro.domain;

namespace galratro.droid
{
    public static class App
    {
        public static Java.IO.File _file;
        public static Java.IO.File _dir;
        public static Android.Graphics.Bitmap bitmap;
    }
}
