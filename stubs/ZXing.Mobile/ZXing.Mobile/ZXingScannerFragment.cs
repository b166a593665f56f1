// Stand-in for ZXing.Mobile.ZXingScannerFragment: the camera is a device; it sees a code only when a test puts one
// before it (CodeBeforeCamera). While scanning and not paused, a code before the camera is decoded once and handed
// to the callback on a worker thread (as the library's preview thread does).
using System;
using System.Threading.Tasks;

namespace ZXing.Mobile
{
    public class ZXingScannerFragment : Android.Support.V4.App.Fragment
    {
        /// <summary>Stand-in only: the text of the QR code held before the camera (null = nothing to see).</summary>
        public static string CodeBeforeCamera { get; set; }

        Action<Result> callback;
        MobileBarcodeScanningOptions options;
        bool paused;

        public bool UseCustomOverlayView { get; set; }
        public bool IsScanning => callback != null;
        public int AutoFocusRequests { get; private set; }

        public void StartScanning(Action<Result> scanResultHandler, MobileBarcodeScanningOptions options = null)
        {
            callback = scanResultHandler;
            this.options = options ?? new MobileBarcodeScanningOptions();
            paused = false;
            Analyse();
        }

        public void StopScanning() { callback = null; }
        public void PauseAnalysis() { paused = true; }
        public void ResumeAnalysis() { paused = false; Analyse(); }
        public void AutoFocus() { AutoFocusRequests++; }

        void Analyse()
        {
            var text = CodeBeforeCamera;
            var handler = callback;
            if (text == null || handler == null || paused)
                return;
            if (options.PossibleFormats.Count > 0 && !options.PossibleFormats.Contains(BarcodeFormat.QR_CODE))
                return;
            CodeBeforeCamera = null;
            Task.Run(() => handler(new Result(text, System.Text.Encoding.UTF8.GetBytes(text), null, BarcodeFormat.QR_CODE)));
        }
    }
}
