/*
 * Provides the base Activity that hosts one form at a time as its content view, plus the shared
 * settings and helpers those forms use. Until InitApp runs, the scale factors fFactorX, fFactorY
 * and fFactorFont are zero. InitApp fixes the orientation, measures the display, derives those
 * factors and then calls the SetLayout hook. SwitchToForm swaps the active form into the content
 * view and awaits its InitDialog. The message helpers build FormAttention, FormQuestion and the
 * multi-button forms and await their results. Colour parsing, number conversion, version strings
 * and file copying are stateless helpers, and the empty virtual methods are hooks for a derived
 * app.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Media;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using System;
using System.IO;
using Debugger = System.Diagnostics.Debugger;
using System.Reflection;
using System.Threading.Tasks;
using System.Text.RegularExpressions;
using System.Net.NetworkInformation;
using System.Diagnostics;
using System.Timers;
using System.Globalization;

namespace Sense
{
	/// <summary>
	/// Forms reach the style fields below through the app they were built with, as FormFullMessage
	/// and FormInfo do through theApp.
	/// </summary>
	[Activity (Label = "My Activity")]
	public class ClassAppBase: Activity
	{
		/// <summary>
		/// Wait box created by ShowWaitCursor; only the most recently shown one is held here and
		/// dismissed on hide.
		/// </summary>
		public FormInfo formInfo;
		public static FormFullMessage formFullMessage;
		public bool keyCtrlDown = false;

		/// <summary>
		/// Height of the top panel; InitApp overwrites it with 35 in landscape and 50 in portrait.
		/// </summary>
		int paneltopheight = 35;
		public int PanelTopHeight
		{
			get
			{
				return paneltopheight;
			}
			set
			{
				paneltopheight = value;
			}
		}
		/// <summary>
		/// Form currently set as content view; SwitchToForm moves the previous one into old before
		/// replacing it.
		/// </summary>
		private FormBase active;
		private FormBase old;
		public static string AppName;
		private string apptext;
		public string AppText
		{
			get
			{
				return apptext;
			}
			set
			{
				apptext = value;
			}
		}
		public FormBase activeForm
		{
			get
			{
				return active;
			}
			set
			{
				active = value;
			}
		}
		public FormBase oldForm
		{
			get
			{
				return old;
			}
			set
			{
				old = value;
			}
		}
		bool sounds = false;
		public bool Sounds
		{
			get
			{
				return sounds;
			}
			set
			{
				sounds = value;
			}
		}
		/// <summary>
		/// Default for FormDb.AutoNextPlane, read once in the FormDb constructor, so changing it
		/// later does not affect forms already built.
		/// </summary>
		bool autonextplane = true;
		public bool AutoNextPlane
		{
			get
			{
				return autonextplane;
			}
			set
			{
				autonextplane = value;
			}
		}
		public FormAttention formAttention;
		public FormQuestion formQuestion;
		public Form3Question form3Question;
		public Form4Question form4Question;
		/// <summary>
		/// InitApp picks Quer when the height is less than the width and requests a landscape
		/// orientation for it, and picks Hoch with a portrait orientation otherwise.
		/// </summary>
		public enum Orientation
		{
			Hoch,
			Quer
		}
		public Orientation orientation;
		/// <summary>
		/// Screen size in pixels after InitApp, swapped if needed so that width and height match
		/// the chosen orientation.
		/// </summary>
		public int iWidth;
		public int iHeight;
		/// <summary>
		/// Reference layout size that form coordinates are designed for; it must be set before
		/// InitApp, since the factors divide by it and a zero makes them infinite or NaN.
		/// </summary>
		public float iDefaultWidth;
		public float iDefaultHeight;
		/// <summary>
		/// Requests the reverse landscape or reverse portrait orientation instead of the normal
		/// one.
		/// </summary>
		public bool bReverse = false;
		/// <summary>
		/// Multipliers from the reference layout to real pixels, e.g. a 1920 pixel wide screen
		/// against an iDefaultWidth of 1024 gives fFactorX 1.875.
		/// </summary>
		public float fFactorX;
		public float fFactorY;
		public float fFactorFont;
		/// <summary>
		/// When true, HideNavigationBar acts and InitApp measures the real display size; when
		/// false, the status bar height may be subtracted instead.
		/// </summary>
		public bool bFullScreen = true;
		public bool bShowHeader = true;
		public bool bShowHeaderIcon = true;
		public bool bArrowsPage = true;

		public bool AutoGrayDisabledTextBox = false;
		public string FontGeneral = "Tahoma";
		public string FontFixed = "Lucida Console";
		public Color BackColorForm = Color.LightSteelBlue;
		public Color BackColorSelection = Color.Yellow;

		/// <summary>
		/// Parsed when the app object is built: "#293133" yields red 0x29 (41), green 0x31 (49) and
		/// blue 0x33 (51).
		/// </summary>
		public Color BackColorTab = HexStringToColor("#293133");

		/// <summary>
		/// Style tables with ten slots each (indices 0 to 9); nothing in this class fills them, so
		/// entries keep their default values until set.
		/// </summary>
		public float[] FontSizeLabel = new float[10];
		public TypefaceStyle[] FontStyleLabel = new TypefaceStyle[10];
		public Color[] ForeColorLabel = new Color[10];
		public Color[] BackColorLabel = new Color[10];
		public Color BackColorPanel = Color.Black;

		public float[] FontSizeTextBox = new float[10];
		public TypefaceStyle[] FontStyleTextBox = new TypefaceStyle[10];
		public Color[] ForeColorTextBox = new Color[10];
		public Color[] BackColorTextBox = new Color[10];
		public Color[] SelectionBackColorTextBox = new Color[10];
		public Color[] SelectionForeColorTextBox = new Color[10];
		public Color[] DisabledBackColorTextBox = new Color[10];
		public Color[] DisabledForeColorTextBox = new Color[10];

		public float[] FontSizeButton = new float[10];
		public TypefaceStyle[] FontStyleButton = new TypefaceStyle[10];
		public Color[] ForeColorButton = new Color[10];
		public Color[] BackColorButton = new Color[10];
		public Color[] BackColorFocusedButton = new Color[10];
		public Color[] BackColorPressedButton = new Color[10];

		public int ColumnHeaderHeight = 35;
		public int GridRowHeight = 40;

		public float FontSizeListViewHeader = 20;
		public float FontSizeListViewItem = 20;
		public TypefaceStyle FontStyleListViewHeader = TypefaceStyle.Bold;
		public TypefaceStyle FontStyleListViewItem = TypefaceStyle.Bold;
		public Color BackColorListViewHeader = Color.DimGray;
		public Color ForeColorListViewHeader = Color.White;
		public Color ForeColorListViewItem = Color.Black;
		public Color BackColorListViewItem = Color.White;
		public Color BackColorFocusedListViewItem = Color.Blue;
		public Color ForeColorFocusedListViewItem = Color.White;

		public Color BackColorKey = Color.Silver;

		/// <summary>
		/// Reapplies the bar hiding to the active form each time the activity returns to the
		/// foreground; with no active form nothing changes.
		/// </summary>
		protected override void OnResume()
		{
			base.OnResume ();
			HideNavigationBar (this.activeForm);
		}
		/// <summary>
		/// Does nothing unless full screen is enabled and a view is given; the visibility flags are
		/// applied to that view only.
		/// </summary>
		public void HideNavigationBar(View view)
		{
			if (bFullScreen == false)
				return;
			if (view == null)
				return;
			view.SystemUiVisibility = (StatusBarVisibility)5894; //Hides the navigation/status bars.
		}
		/// <summary>
		/// Routes the back key to the active form's close handler instead of calling the base
		/// method, so the default back handling does not finish the activity; with no active form
		/// the key is ignored.
		/// </summary>
		public override void OnBackPressed()
		{
			if (this.activeForm != null)
			{
				this.activeForm.btClose_Click (null, null);
			}
		}
		/// <summary>
		/// Orientation comes from iWidth and iHeight as they stand before the display is measured,
		/// so they must already hold the intended size; with both still 0 the result is Hoch.
		/// </summary>
		public bool InitApp()
		{
			if (iHeight < iWidth)
			{
				orientation = Orientation.Quer;
			}
			else
			{
				orientation = Orientation.Hoch;
			}

			Window.AddFlags (WindowManagerFlags.LocalFocusMode | WindowManagerFlags.HardwareAccelerated);

			if (orientation == Orientation.Quer)
			{
				if (bReverse)
					RequestedOrientation = ScreenOrientation.ReverseLandscape;
				else
					RequestedOrientation = ScreenOrientation.Landscape;
			}
			else
			{
				if (bReverse)
					RequestedOrientation = ScreenOrientation.ReversePortrait;
				else
					RequestedOrientation = ScreenOrientation.Portrait;
			}

			//Hide the window title bar
			this.RequestWindowFeature(WindowFeatures.NoTitle);

			// RequestWindowFeature above has to run before any SetContentView, which SwitchToForm
			// performs, so InitApp must precede the first form switch.
			Display display = this.WindowManager.DefaultDisplay;
			DisplayMetrics displayMetrics = new DisplayMetrics();
			// Full screen measures the whole display; otherwise GetMetrics reports only the area
			// available to the app.
			if (bFullScreen == true)
				display.GetRealMetrics(displayMetrics);
			else
				display.GetMetrics(displayMetrics);
            iWidth = displayMetrics.WidthPixels;
			iHeight = displayMetrics.HeightPixels;
			// The reported size can be in the other rotation, so width and height are swapped to
			// agree with the chosen orientation: in Quer a reported 1080x1920 becomes 1920x1080.
			if (this.orientation == Orientation.Quer)
			{
				if (iWidth < iHeight)
				{
					iWidth = displayMetrics.HeightPixels;
					iHeight = displayMetrics.WidthPixels;
				}
			}
			else
			{
				if (iWidth > iHeight)
				{
					iWidth = displayMetrics.HeightPixels;
					iHeight = displayMetrics.WidthPixels;
				}
			}
            // Outside full screen the status bar height is taken off the height, except when it
            // equals the navigation bar height; a resource that is not found counts as 0.
            if (bFullScreen == false)
			{
				int resultHeight = 0;
				int resourceId = this.Resources.GetIdentifier("status_bar_height", "dimen", "android");
				if (resourceId > 0)
				{
					resultHeight = this.Resources.GetDimensionPixelSize(resourceId);
				}
				int resultHeightNav = 0;
				resourceId = this.Resources.GetIdentifier("navigation_bar_height", "dimen", "android");
				if (resourceId > 0)
				{
					resultHeightNav = this.Resources.GetDimensionPixelSize(resourceId);
				}

				if (resultHeight != resultHeightNav)
					iHeight -= resultHeight;
			}
			// Font scaling divides the height by 600 in landscape and by 854 in portrait; a
			// landscape height of 1080 gives fFactorFont 1.8, and a portrait height of 1708 gives
			// 2.0.
			if (this.iHeight < this.iWidth)
			{
				this.fFactorX = this.iWidth / this.iDefaultWidth;
				this.fFactorY = this.iHeight / this.iDefaultHeight;
				this.PanelTopHeight = 35;
				this.fFactorFont = this.iHeight / 600.0f;
			}
			else
			{
				this.fFactorX = this.iWidth / this.iDefaultWidth;
				this.fFactorY = this.iHeight / this.iDefaultHeight;
				this.PanelTopHeight = 50;
				this.fFactorFont = this.iHeight / 854.0f;
			}
			// Hook for a derived app to build its layout now that the factors are in place.
			SetLayout();
			return true;
		}
		/// <summary>
		/// Hook run by SwitchToForm before the app finishes when a null form is passed.
		/// </summary>
		public virtual void ExitApp()
		{
		}
		/// <summary>
		/// A null form ends the app. Passing the form that is already active re-runs its InitDialog
		/// without replacing the content view. Any other form becomes active, the previous one is
		/// kept in oldForm, and its InitDialog is awaited after it is shown.
		/// </summary>
		public async virtual Task SwitchToForm(FormBase form)
		{
			if (form == null)
			{
				// ExitApp runs before the Finish and process kill that follow, so any final saving
				// by a subclass belongs there.
				ExitApp();
				Finish();
				Android.OS.Process.KillProcess(Android.OS.Process.MyPid());
				Intent startMain = new Intent(Intent.ActionMain);
				startMain.AddCategory(Intent.CategoryHome);
				StartActivity(startMain);
			}
			else
				if (this.activeForm == form)
			{
				await this.activeForm.InitDialog();
			}
			else
			{
				this.old = this.activeForm;
				this.activeForm = form;
                // Bars are hidden on the new view before it becomes the content view.
                HideNavigationBar(form);
				SetContentView(form);
                await form.InitDialog();
			}
		}

		/// <summary>
		/// Showing creates a fresh FormInfo non-modally and stores it in formInfo, so a second show
		/// without a hide replaces the reference and only the newer box is dismissed later; hiding
		/// when none was shown does nothing.
		/// </summary>
		public void ShowWaitCursor(bool bShow, string text = null)
		{
			// A null text is replaced by the configured general wait message, which
			// GetKonfigString returns unchanged unless it is overridden.
			if (text == null)
				text = this.GetKonfigString("Allgemein", "Bitte warten, Vorgang kann etwas dauern...");
			if (bShow == true)
			{
				formInfo = new FormInfo(this, text);
				formInfo.ShowDialogNonModal();
			}
			else
			{
				if (formInfo != null)
				{
					formInfo.Dismiss();
				}
			}
		}
		protected virtual void SetLayout()
		{
		}
		/// <summary>
		/// Scales a design size by fFactorFont: 20 at a factor of 1.8 gives 36.
		/// </summary>
		public float GetFontSize(float size)
		{
			return (float)(size * this.fFactorFont);
		}
		/// <summary>
		/// Matching is exact and case-sensitive; "Regular" and any unknown or null text map to
		/// Normal.
		/// </summary>
		public TypefaceStyle GetFontStyle(string style)
		{
			if (style == "Bold")
				return TypefaceStyle.Bold;
			else
				if (style == "Italic")
				return TypefaceStyle.Italic;
			else
				if (style == "Regular")
				return TypefaceStyle.Normal;
			else
				return TypefaceStyle.Normal;
		}
		/// <summary>
		/// Parses "#RRGGBB" after dropping non-hex characters, producing a fully opaque colour.
		/// Anything that does not leave exactly six hex digits yields Gray, such as "#FFF" or an
		/// eight-digit ARGB value.
		/// </summary>
		public static Android.Graphics.Color HexStringToColor(string hexColor)
		{
			string hc = ExtractHexDigits(hexColor);

			if (hc.Length != 6)
			{
				return Android.Graphics.Color.Gray;
			}
			string hexRed = hc.Substring(0, 2);
			string hexGreen = hc.Substring(2, 2);
			string hexBlue = hc.Substring(4, 2);

			Android.Graphics.Color col = Android.Graphics.Color.Gray;
			try
			{
				int red = int.Parse(hexRed, System.Globalization.NumberStyles.HexNumber);
				int green = int.Parse(hexGreen, System.Globalization.NumberStyles.HexNumber);
				int blue = int.Parse(hexBlue, System.Globalization.NumberStyles.HexNumber);
				col = Android.Graphics.Color.Rgb(red, green, blue);
			}
			catch
			{
				return Android.Graphics.Color.Gray;
			}
			return col;
		}
		private static string ExtractHexDigits(string input)
		{
			// remove any characters that are not hex digits (like #)
			Regex isHexDigit = new Regex("[abcdefABCDEF\\d]+", RegexOptions.Compiled);
			string newnum = "";
			// Each character is tested on its own against the pattern, so "#29-31 33" yields
			// "293133".
			foreach (char c in input)
			{
				if (isHexDigit.IsMatch(c.ToString()))
					newnum += c.ToString();
			}
			return newnum;
		}
		/// <summary>
		/// A leading '#' sends the text to HexStringToColor. Otherwise the name must match a case
		/// exactly, including letter case, and unknown names give Transparent. The first character
		/// is read directly, so null or empty text throws.
		/// </summary>
		public static Android.Graphics.Color GetColor(string color)
		{
			if (color[0] == '#')
				return ClassAppBase.HexStringToColor(color);
			switch (color)
			{
				case "Beige":
					return Android.Graphics.Color.Beige;
				case "Black":
					return Android.Graphics.Color.Black;
				case "Blue":
					return Android.Graphics.Color.Blue;
				case "BlueViolet":
					return Android.Graphics.Color.BlueViolet;
				case "Brown":
					return Android.Graphics.Color.Brown;
				case "Cyan":
					return Android.Graphics.Color.Cyan;
				case "Chocolate":
					return Android.Graphics.Color.Chocolate;
				case "DarkBlue":
					return Android.Graphics.Color.DarkBlue;
				case "DarkGray":
					return Android.Graphics.Color.DarkGray;
				case "DarkGreen":
					return Android.Graphics.Color.DarkGreen;
				case "DarkOrange":
					return Android.Graphics.Color.DarkOrange;
				case "DarkRed":
					return Android.Graphics.Color.DarkRed;
				case "DarkSeaGreen":
					return Android.Graphics.Color.DarkSeaGreen;
				case "DarkSlateBlue":
					return Android.Graphics.Color.DarkSlateBlue;
				case "DarkSlateGray":
					return Android.Graphics.Color.DarkSlateGray;
				case "DeepSkyBlue":
					return Android.Graphics.Color.DeepSkyBlue;
				case "DimGray":
					return Android.Graphics.Color.DimGray;
				case "DodgerBlue":
					return Android.Graphics.Color.DodgerBlue;
				case "Fuchsia":
					return Android.Graphics.Color.Fuchsia;
				case "Gold":
					return Android.Graphics.Color.Gold;
				case "Gray":
					return Android.Graphics.Color.Gray;
				case "Green":
					return Android.Graphics.Color.Green;
				case "Honeydew":
					return Android.Graphics.Color.Honeydew;
				case "Khaki":
					return Android.Graphics.Color.Khaki;
				case "LightBlue":
					return Android.Graphics.Color.LightBlue;
				case "LightCyan":
					return Android.Graphics.Color.LightCyan;
				case "LightGray":
					return Android.Graphics.Color.LightGray;
				case "LightGreen":
					return Android.Graphics.Color.LightGreen;
				case "MintCream":
					return Android.Graphics.Color.MintCream;
				// Custom shades that the platform does not name are built from explicit alpha,
				// red, green and blue values.
				case "GreenPale":
					return Android.Graphics.Color.Argb(255, 200, 255, 200);
				case "PaleGreen":
					return Android.Graphics.Color.PaleGreen;
				case "LightSeaGreen":
					return Android.Graphics.Color.LightSeaGreen;
				case "LightSkyBlue":
					return Android.Graphics.Color.LightSkyBlue;
				case "LightSlateGray":
					return Android.Graphics.Color.LightSlateGray;
				case "LightSteelBlue":
					return Android.Graphics.Color.LightSteelBlue;
				case "LightYellow":
					return Android.Graphics.Color.LightYellow;
				case "Lime":
					return Android.Graphics.Color.Lime;
				case "Magenta":
					return Android.Graphics.Color.Magenta;
				case "Maroon":
					return Android.Graphics.Color.Maroon;
				case "MidnightBlue":
					return Android.Graphics.Color.MidnightBlue;
				case "NavajoWhite":
					return Android.Graphics.Color.NavajoWhite;
				case "Navy":
					return Android.Graphics.Color.Navy;
				case "Olive":
					return Android.Graphics.Color.Olive;
				case "Orange":
					return Android.Graphics.Color.Orange;
				case "OrangeRed":
					return Android.Graphics.Color.OrangeRed;
				case "LightOrange":
					return Android.Graphics.Color.Argb(255, 255, 200, 70);
				case "Purple":
					return Android.Graphics.Color.Purple;
				case "Red":
					return Android.Graphics.Color.Red;
				case "Salmon":
					return Android.Graphics.Color.Salmon;
				case "SandyBrown":
					return Android.Graphics.Color.SandyBrown;
				case "SeaGreen":
					return Android.Graphics.Color.SeaGreen;
				case "Silver":
					return Android.Graphics.Color.Silver;
				case "SkyBlue":
					return Android.Graphics.Color.SkyBlue;
				case "SlateBlue":
					return Android.Graphics.Color.SlateBlue;
				case "SlateGray":
					return Android.Graphics.Color.SlateGray;
				case "Snow":
					return Android.Graphics.Color.Snow;
				case "SpringGreen":
					return Android.Graphics.Color.SpringGreen;
				case "SteelBlue":
					return Android.Graphics.Color.SteelBlue;
				case "Teal":
					return Android.Graphics.Color.Teal;
				case "Transparent":
					return Android.Graphics.Color.Transparent;
				case "Turquoise":
					return Android.Graphics.Color.Turquoise;
				case "Violet":
					return Android.Graphics.Color.Violet;
				case "Wheat":
					return Android.Graphics.Color.Wheat;
				case "White":
					return Android.Graphics.Color.White;
				case "WhiteSmoke":
					return Android.Graphics.Color.WhiteSmoke;
				case "Yellow":
					return Android.Graphics.Color.Yellow;
				case "YellowLight":
					return Android.Graphics.Color.Argb(255, 255, 255, 150);
				case "YellowMedium":
					return Android.Graphics.Color.Argb(255, 255, 255, 100);
				case "OrangeLight":
					return Android.Graphics.Color.Argb(255, 255, 200, 0);
				case "BlueLight":
					return Android.Graphics.Color.Argb(255, 170, 220, 255);
			}
			return Android.Graphics.Color.Transparent;
		}
		/// <summary>
		/// Sound hooks played before dialogs, PlayHard for attention boxes and PlaySoft for
		/// questions; empty here.
		/// </summary>
		public virtual void PlayKeyboard()
		{
		}
		public virtual void PlayHard()
		{
		}
		public virtual void PlaySoft()
		{
		}
		/// <summary>
		/// Lookup for user-visible texts, keyed by a section and a default text; this base version
		/// returns the default unchanged.
		/// </summary>
		public virtual string GetKonfigString(string strForm, string strText)
		{
			return strText;
		}
		/// <summary>
		/// The using block disposes the attention form once the awaited dialog has closed, though
		/// the formAttention field still refers to it afterwards.
		/// </summary>
		public async Task ShowMessageOk(string text, string button, string caption)
		{
			using (formAttention = new FormAttention(this, caption, text, button))
			{
				PlayHard();
				await formAttention.ShowDialog();
			} 
		}
		/// <summary>
		/// The shorter overloads fill in the button text and caption from GetKonfigString defaults,
		/// then call the full version.
		/// </summary>
		public async Task ShowMessageOk(string text)
		{
			await ShowMessageOk(text, GetKonfigString("Allgemein", "OK"));
		}
		public async Task ShowMessageOk(string text, string button)
		{
			await ShowMessageOk(text, button, GetKonfigString("Allgemein", "Achtung!"));
		}
		/// <summary>
		/// Plays the soft sound hook, then awaits the question dialog's result; iFocus is passed to
		/// FormQuestion unchanged.
		/// </summary>
		public async Task<DialogResult> ShowMessageYesNoAllg(string caption, string text, string button1, string button2, int iFocus)
		{
			formQuestion = new FormQuestion(this, caption, text, button1, button2, iFocus);
			PlaySoft();
			return await formQuestion.ShowDialog();
		}
		/// <summary>
		/// The YesNo, YesNo1 and YesNo2 families differ only in the iFocus value they pass: 1, 2
		/// and 0.
		/// </summary>
		public async Task<DialogResult> ShowMessageYesNo(string text)
		{
			return await ShowMessageYesNoAllg(GetKonfigString("Allgemein", "Frage"), text, GetKonfigString("Allgemein", "JA"), GetKonfigString("Allgemein", "NEIN"), 1);
		}
		public async Task<DialogResult> ShowMessageYesNo(string text, string button1, string button2)
		{
			return await ShowMessageYesNoAllg(GetKonfigString("Allgemein", "Frage"), text, button1, button2, 1);
		}
		public async Task<DialogResult> ShowMessageYesNo1(string text)
		{
			return await ShowMessageYesNoAllg(GetKonfigString("Allgemein", "Frage"), text, GetKonfigString("Allgemein", "JA"), GetKonfigString("Allgemein", "NEIN"), 2);
		}
		public async Task<DialogResult> ShowMessageYesNo1(string text, string button1, string button2)
		{
			return await ShowMessageYesNoAllg(GetKonfigString("Allgemein", "Frage"), text, button1, button2, 2);
		}
		public async Task<DialogResult> ShowMessageYesNo2(string text)
		{
			return await ShowMessageYesNoAllg(GetKonfigString("Allgemein", "Frage"), text, GetKonfigString("Allgemein", "JA"), GetKonfigString("Allgemein", "NEIN"), 0);
		}
		public async Task<DialogResult> ShowMessageYesNo2(string text, string button1, string button2)
		{
			return await ShowMessageYesNoAllg(GetKonfigString("Allgemein", "Frage"), text, button1, button2, 0);
		}
		/// <summary>
		/// Three-button choice under the configured selection caption; the form is disposed once
		/// its result arrives.
		/// </summary>
		public async Task<DialogResult> ShowMessage3Buttons(string text, string button1, string button2, string button3, int iFocus)
		{
			using (form3Question = new Form3Question(this, GetKonfigString("Allgemein", "Auswahl"), text, button1, button2, button3, iFocus))
			{
				PlaySoft();
				return await form3Question.ShowDialog();
			}
		}
		/// <summary>
		/// The local variable here hides the form4Question field, so unlike the three-button
		/// version the field is not updated.
		/// </summary>
		public async Task<DialogResult> ShowMessage4Buttons(string text, string button1, string button2, string button3, string button4, int iFocus)
		{
			using (Form4Question form4Question = new Form4Question(this, GetKonfigString("Allgemein", "Auswahl"), text, button1, button2, button3, button4, iFocus))
			{
				PlaySoft();
				return await form4Question.ShowDialog();
			}
		}
		public string GetAssemblyVersion()
		{
			return "V" + Assembly.GetCallingAssembly().GetName().Version.ToString();
		}
		public static string GetSwVersion()
		{
			return "V" + String.Format("{0,4:0000}", Assembly.GetCallingAssembly().GetName().Version.Major) + "." +
					String.Format("{0,4:0000}", Assembly.GetCallingAssembly().GetName().Version.Minor) + "." +
					String.Format("{0,4:0000}", Assembly.GetCallingAssembly().GetName().Version.Build) + "." +
					String.Format("{0,4:0000}", Assembly.GetCallingAssembly().GetName().Version.Revision);
		}
		/// <summary>
		/// Returns the first index whose entry equals text once trailing whitespace is trimmed from
		/// both, e.g. "B" in {"A", "B  "} gives 1. Null entries are skipped, and a null text or no
		/// match gives -1.
		/// </summary>
		public int TextOffset(string[] array, string text)
		{
			int ret = -1;
			for (int i = 0; i < array.Length; i++)
			{
				if ((text != null) && (array[i] != null))
				{
					if (text.TrimEnd() == array[i].TrimEnd())
					{
						return i;
					}
				}
			}
			return ret;
		}
		/// <summary>
		/// Commas in strings become dots, so "3,5" is passed on as "3.5" with '.' set as the
		/// decimal separator. Non-string values use the same format, and any failure gives 0.
		/// </summary>
		public double ConvertToDouble(object obj)
		{
			double ret = 0;
			try
			{
				if (obj is string)
				{
					obj = ((string)obj).Replace(',', '.');
				}
				NumberFormatInfo format = (new CultureInfo("de-DE", false)).NumberFormat;
				format.NumberDecimalSeparator = ".";
				ret = Convert.ToDouble(obj, format);
			}
			catch
			{
				ret = 0;
			}
			return ret;
		}
		/// <summary>
		/// Any failure, including overflow and unparsable text, yields 0, so a real 0 and an error
		/// look the same. Fractional numbers are rounded to the nearest even integer, e.g. 2.5
		/// gives 2.
		/// </summary>
		public int ConvertToInt(object obj)
		{
			int ret = 0;
			try
			{
				ret = Convert.ToInt32(obj);
			}
			catch
			{
				ret = 0;
			}
			return ret;
		}
		/// <summary>
		/// Same rules as ConvertToInt, with the 64-bit range.
		/// </summary>
		public long ConvertToLong(object obj)
		{
			long ret = 0;
			try
			{
				ret = Convert.ToInt64(obj);
			}
			catch
			{
				ret = 0;
			}
			return ret;
		}
		public virtual void CloseButtonPressed(bool userclosing)
		{
		}
		/// <summary>
		/// Copies by reading the whole source into memory and writing it out, replacing any
		/// existing destination. It then asks the media scanner to index the new file.
		/// </summary>
		public static void FileCopy(string src, string dst, bool owerwrite)
		{
			Byte[] bytes = System.IO.File.ReadAllBytes(src);
			File.WriteAllBytes(dst, bytes);
			MediaScannerConnection.ScanFile(Android.App.Application.Context, new String[] { dst }, null, null);
		}
		/// <summary>
		/// Moves by copying and then deleting; if the write throws, the source is never deleted.
		/// Both paths are rescanned so the media index drops the source and picks up the
		/// destination.
		/// </summary>
		public static void FileMove(string src, string dst)
		{
			Byte[] bytes = System.IO.File.ReadAllBytes(src);
			File.WriteAllBytes(dst, bytes);
			File.Delete(src);
			MediaScannerConnection.ScanFile(Android.App.Application.Context, new String[] { src }, null, null);
			MediaScannerConnection.ScanFile(Android.App.Application.Context, new String[] { dst }, null, null);
		}
		/// <summary>
		/// Logging hook; the base version discards the text.
		/// </summary>
		public virtual void WriteLog(string strText)
		{
		}
	}
}
