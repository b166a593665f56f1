/*
 * Option enums for the RTF writer: font styles, paper size and orientation, alignment, image
 * types, locale identifiers, borders, sides and header or footer kinds. Most are plain codes
 * starting at 0 or 1. Only FontStyleFlag uses single bits, so font styles can be combined.
 */
using Sense;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Widget;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using Android.Runtime;

namespace RtfWriter
{
  /// <summary>
  /// Each member is one bit, e.g. Bold | Underline is 5.
  /// </summary>
  public enum FontStyleFlag
  {
    Bold=1,
    Italic=2,
    Underline=4,
    Super=8,
    Sub=16,
    Scaps=32,
    Strike=64
  }

  public enum PaperOrientation
  {
    Portrait=1,
    Landscape=2
  }

  public enum Align
  {
    None,
    Left,
    Right,
    Center,
    FullyJustify,
    Distributed
  }

  public enum AlignVertical
  {
    Top=1,
    Middle,
    Bottom
  }

  public enum ImageFileType
  {
    Jpg=1,
    Gif,
    Png
  }

  public enum PaperSize
  {
    Letter=1,
    A4,
    A3
  }

  /// <summary>
  /// Values are Windows locale identifiers, e.g. 1033 for English and 1031 for German.
  /// </summary>
  public enum Lcid
  {
    TraditionalChinese = 1028,
    English = 1033,
    French = 1036,
    German = 1031,
    Italian = 1040,
    Japanese = 1041,
    Korean = 1042,
    SimplifiedChinese = 2052,
    Spanish = 3082
  }

  public enum SectionStartEnd
  {
    Start = 0,
    End = 1
  }

  public enum BorderStyle
  {
    None=0,
    Single=1,
    Dotted=2,
    Dashed=3,
    Double=4
  }

  public enum Direction
  {
    Top = 0,
    Right = 1,
    Bottom = 2,
    Left = 3
  }

  enum HeaderFooterType
  {
    Header=1,
    Footer=2
  }

  public enum TwoInOneStyle
  {
    NotEnabled=0,
    None=1,
    Parentheses=2,
    SquareBrackets=3,
    AngledBrackets=4,
    Braces=5
  }
}
