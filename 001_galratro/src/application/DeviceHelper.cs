/*
 * Interfaces the shared code uses to reach platform services: encryption chosen by a method name,
 * file storage with cache and diary-image folders, image encoding and resizing, network checks, a
 * drawing canvas, and nearby-device discovery. Images move as object, so the shared code never
 * depends on a platform image type. Several canvas calls take an Action and run the given drawing
 * inside that call.
 */
using System;
using galratro.domain;
using System.Collections.Generic;

namespace galratro.application
{
	public interface IEncryptHelper
	{
		/// <summary>
		/// The byte and string overloads mirror each other, and each also hands back an out
		/// reference object beside its result.
		/// </summary>
		byte[] encrypt (string method, byte[] src, out object reference);
		string  encrypt (string method, string src, out object reference);
		byte[] decrypt (string method, byte[] encrypted, out object reference);
		string decrypt (string method, string encrypted, out object reference);
    }

    //安全加解密和文件操作接口
	public interface IFileHelper
	{
		/// <summary>
		/// The file calls take file names as strings; CachePath and DiaryImagePath give the two
		/// folders the app writes into.
		/// </summary>
		string CachePath { get; }
        string DiaryImagePath { get; }
        string[] list (string directory);
        byte[] read (string filename);
        void write (string filename, byte[] data);
        void delete (string filename);
        bool exist (string filename);
	}

	public interface IImageHelper
	{
		string encrypt(object imageObj);
		object decrypt(string encryptedImage);

		byte[] encode(object imageObj);
		object decode(byte[] imageData);

		/// <summary>
		/// Base64 text and raw bytes are two encodings of the same image object, and each has a
		/// matching decode call.
		/// </summary>
		string base64encode (object imageObj);
		object base64decode (string imageData);

		object resizeTouchFromInside(object imageObj, float width, float height);
		object resizeTouchFromOutside(object imageObj, float width, float height);
	}

    //网络状态接口
    public interface INetworkHelper
    {
		NetworkType checkNetworkType ();
		NetworkStatus checkNetworkStatus ();
		NetworkStatus checkNetworkStatus (string url);
    }

    //原生代码绘图接口
	public interface ICanvas
	{
        float width { set; get; }
        float height { set; get; }

        void setStroke (string colorCode, float width, string capType);
        void setStroke (string colorCode, float width, float[] intervals);
        /// <summary>
        /// This is the only overload that can be called with just a colour and a width, because
        /// intervals default to null and the cap to "Butt".
        /// </summary>
        void setStroke (string colorCode, float width, float[] intervals = null, string capType = "Butt");
        void setFill (string colorCode, float alpha = 1);
        void setBackgroundColor (string colorCode);

        void drawLine (Point start, Point end);
        void drawRect(Point start, Point end);
        void drawPath(IList<Point> points);
        void drawArc(Point center, float radius, float startAngle, float sweepAngle);
        void drawCircle(Point center, float radius);
        void drawText(string text, Point position, string colorCode, float fontSize, bool isBold = false);
        void drawText(string text, Point position, string colorCode, float fontSize, string typeFace);
		void drawImage (Point position, object image, bool SrcAtop = false);

		void fillRect (Point start, Point end, float radius = 0);
		void fillPath (IList<Point> points);
		void fillCircle (Point center, float radius);

        Size getTextSize(string text, float fontSize);
        Size getImageSize(object image, bool scalable = false);

        /// <summary>
        /// Each of these takes the drawing code to run as an Action handler rather than returning
        /// state for the caller to undo.
        /// </summary>
        void moveToDraw (float x, float y, System.Action handler);
		void rotateToDraw (float degress, float x, float y, System.Action handler);
        void clicpCircle(Point center, float radius, System.Action handler);
		object getImageWithGradient (object image, string [] colors);
		object getImageWithColor (object image, string color);

		void drawing (System.Action handler);
		void combinedImage(System.Action handler);
	}

    public interface ISupportNearbyDiscovery
    {
        string DeviceFilter {get; set;}

        event EventHandler NearbyListUpdated;
        /// <summary>
        /// The bool carries the new discovery state with each change.
        /// </summary>
        event EventHandler<bool> DiscoveryStatusChanged;
		event EventHandler DeviceDisconnected;

        //获取附近的设备列表
        IReadOnlyList<Device> NearbyDevices ();

        void refresh ();

		void reset();
    }
}
