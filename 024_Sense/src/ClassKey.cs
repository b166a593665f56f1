/*
 * Describes one on-screen key: its rectangle, captions, optional icons, target ids, colours and
 * font. Every constructor fills the geometry, texts, ids and icons, stores the flag bits and then
 * calls SetFlags. SetFlags resets the colours and builds the font from those bits. The overloads
 * that take a font and colours assign them afterwards, so explicit values win over the flag
 * defaults. Right and Bottom are derived from position and size.
 */
using System; 
using Android.Graphics;
using Android.Util;
using Android.Graphics.Drawables;

namespace Sense
{
	public partial class ClassKey : ICloneable
	{
		public ClassKeyButton bt;
		int index;

		int indextext; // index textu
		

		int left;
		int top;
		int width;
		int height;

		int right;
		int bottom;

		string text1;
		string text2;

		string control;
		string jump;

		int flags;

		Font textfont;
		Color textcolor;
		Color bgrcolor;
		Color bgrcolor2;

		int? icon;
		int? icon_pressed;

		// MemberwiseClone
		public object Clone()
		{
			// Shallow copy: reference-type fields point to the same objects in the clone as in the
			// original, so changing one of those objects affects both keys.
			return this.MemberwiseClone();
		}

		public ClassKey(int x,int y,int cx,int cy, int idx, int keyflags)
		{ 
			Left = x;
			Top = y;
			Width = cx;
			Height = cy;		

			Index = idx;

			Text1 = null;
			Text2 = null; 

			Control = null;
			Jump = null;

			// Icon_Pressed is not assigned here and keeps its default null.
			Icon = null;
  

			Flags = keyflags;

			SetFlags();


		}

		public ClassKey(int x,int y,int cx,int cy, int idx,  int keyflags, Font keyfont, Color keytextcolor, Color keybgrcolor, Color keybgrcolor2)
		{ 
			Left = x;
			Top = y;
			Width = cx;
			Height = cy;		

			Index = idx;

			Text1 = null;
			Text2 = null; 

			Control = null;
			Jump = null;

			Icon = null;
  

			Flags = keyflags;

			SetFlags();

			// Assigned after SetFlags because SetFlags overwrites the font and colours.
			TextFont = keyfont;
			TextColor = keytextcolor;
			BgrColor = keybgrcolor;
			BgrColor2 = keybgrcolor2;
		}

		public ClassKey(int x,int y,int cx,int cy, string key_text1, string key_text2, int keyflags, params int?[] bitmap)
		{

			Left = x;
			Top = y;
			Width = cx;
			Height = cy;	


			// The caption-based overloads take no index and set Index to -1.
			Index = -1;

			Text1 = key_text1;
			Text2 = key_text2; 

			Control = null;
			Jump = null;

			// An explicit null array clears both icons; with no bitmap arguments the array is
			// empty and the loop leaves both icons at their default null.
			if(bitmap==null)
			{
				Icon = null;
				Icon_Pressed = null;
			}
			else
			{
				// The first element is the normal icon and the second the pressed one; any further
				// elements are ignored.
				for(int i=0;i<bitmap.Length;i++)
				{
					if (i==0)  Icon = bitmap[i];
					if (i==1)  Icon_Pressed = bitmap[i];

				}
			}
			
			Flags = keyflags;

			SetFlags();


		}

		public ClassKey(int x,int y,int cx,int cy, string key_text1, string key_text2, int keyflags, Font keyfont, Color keytextcolor, Color keybgrcolor, Color keybgrcolor2, params int?[] bitmap)
		{

			Left = x;
			Top = y;
			Width = cx;
			Height = cy;			

			Index = -1;

			Text1 = key_text1;
			Text2 = key_text2; 

			Control = null;
			Jump = null;

			if(bitmap==null)
			{
				Icon = null;
				Icon_Pressed = null;
			}
			else
			{
				for(int i=0;i<bitmap.Length;i++)
				{
					if (i==0)  Icon = bitmap[i];
					if (i==1)  Icon_Pressed = bitmap[i];

				}
			}


			Flags = keyflags;

			SetFlags();

			TextFont = keyfont;
			TextColor = keytextcolor;
			BgrColor = keybgrcolor;
			BgrColor2 = keybgrcolor2;

		}

		/// <summary>
		/// Key with one caption plus control and jump ids; Text2 stays null.
		/// </summary>
		public ClassKey(int x,int y,int cx,int cy, string key_text1, string control_id, string jump_id, int keyflags, params int?[] bitmap)
		{
			Left = x;
			Top = y;
			Width = cx;
			Height = cy;		

			Index = -1;

			Text1 = key_text1;
			Text2 = null; 

			Control = control_id;
			Jump = jump_id;

			if(bitmap==null)
			{
				Icon = null;
				Icon_Pressed = null;
			}
			else
			{
				for(int i=0;i<bitmap.Length;i++)
				{
					if (i==0)  Icon = bitmap[i];
					if (i==1)  Icon_Pressed = bitmap[i];

				}
			}


			Flags = keyflags;

			SetFlags();




		}

		public ClassKey(int x,int y,int cx,int cy, string key_text1, string control_id, string jump_id, int keyflags, Font keyfont, Color keytextcolor, Color keybgrcolor, Color keybgrcolor2, params int?[] bitmap)
		{
			Left = x;
			Top = y;
			Width = cx;
			Height = cy;		

			Index = -1;

			Text1 = key_text1;
			Text2 = null; 

			Control = control_id;
			Jump = jump_id;

			if(bitmap==null)
			{
				Icon = null;
				Icon_Pressed = null;
			}
			else
			{
				for(int i=0;i<bitmap.Length;i++)
				{
					if (i==0)  Icon = bitmap[i];
					if (i==1)  Icon_Pressed = bitmap[i];

				}
			}


			Flags = keyflags;

			SetFlags();
   
			TextFont = keyfont;
			TextColor = keytextcolor;
			BgrColor = keybgrcolor;
			BgrColor2 = keybgrcolor2;
		}


		/// <summary>
		/// Runs in every constructor; calling it again later replaces any font and colours set
		/// since then with black text on white and light gray, and a font chosen by the flags.
		/// </summary>
		public void SetFlags()
		{
			TextColor = Color.Black;
			BgrColor = Color.White;
			BgrColor2 = Color.LightGray;

			
			Android.Graphics.TypefaceStyle tstyle;

			// Bold unless FontWidthRegular is set.
			if((Flags & (int)Sense.KeyFlags.FontWidthRegular)>0) 
			{
				tstyle = TypefaceStyle.Normal;
			}
			else
			{
				tstyle = TypefaceStyle.Bold;
			}

				float tsize;
				// Size bits are tested in a fixed order and the first one set wins: FontLarge1
				// gives 16.5, FontLarge 20, FontMedium 9, FontSmall 7.5, and 12.5 if none is set;
				// flags with both FontLarge and FontSmall give 20.
				if((Flags & (int)Sense.KeyFlags.FontLarge1)>0) 
				{
				tsize = (float)16.5;
				} 
				else 
				if((Flags & (int)Sense.KeyFlags.FontLarge)>0)
			{
				tsize = (float)20; 
			} 
			else 
				if((Flags & (int)Sense.KeyFlags.FontMedium)>0) 
			{
				tsize = (float)9;
			} 
			else 
					 if((Flags & (int)Sense.KeyFlags.FontSmall)>0) 
				{
				tsize = (float)7.5;
			}
				else
			{
				tsize = (float)12.5;
			}


			TextFont = new Font(Typeface.Default,
				    tsize
                    ,tstyle);

		}
 


		// Index
		public int Index
		{
			get { return index; }
			set { index = value; }
		}

		// IndexText
		public int IndexText
		{
			get { return indextext; }
			set { indextext = value; }
		}

		// Left
		public int Left
		{
			get { return left; }
			set { left = value; }
		}

		// Top
		public int Top
		{
			get { return top; }
			set { top = value; }
		}

		// Width
		public int Width
		{
			get { return width; }
			set { width = value; }
		}

		// Height
		public int Height
		{
			get { return height; }
			set { height = value; }
		}

		// Right
		public int Right
		{
			// Computed on each read, so moving or resizing the key updates it.
			get { return left + width; }
		}

		// Bottom
		public int Bottom
		{
			get { return top + height; }
		}


		// Text1
		public string Text1
		{
			get { return text1; }
			set { text1 = value; }
		}

		// Text2
		public string Text2
		{
			get { return text2; }
			set { text2 = value; }
		}

		// Control
		public string Control
		{
			get { return control; }
			set { control = value; }
		}

		// Jump
		public string Jump
		{
			get { return jump; }
			set { jump = value; }
		}

		// Flags
		public int Flags
		{
			get { return flags; }
			set { flags = value; }
		}


		// TextFont
		public Font TextFont
		{
			get { return textfont; }
			set { textfont = value; }
		}

		// TextColor
		public Color TextColor
		{
			get { return textcolor; }
			set { textcolor = value; }
		}

		// BgrColor
		public Color BgrColor
		{
			get { return bgrcolor; }
			set { bgrcolor = value; }
		}

		// BgrColor2
		public Color BgrColor2
		{
			get { return bgrcolor2; }
			set { bgrcolor2 = value; }
		}


		// Icon
		public int? Icon
		{
			get { return icon; }
			set { icon = value; }
		}

		// Icon_Pressed
		public int? Icon_Pressed
		{
			get { return icon_pressed; }
			set { icon_pressed = value; }
		}

	}
}
