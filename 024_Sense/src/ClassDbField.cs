/*
 * Holds one typed value of a named field (numeric, text or date/time) together with its previous
 * value, and renders it as fixed-width text. Constructors set the name, type, display width and
 * digit layout. The typed setters copy the current value into the old slot before storing the new
 * one. They then ask GetFormatedValue whether the result counts as blank. Numbers are stored as
 * scaled integers and divided by ten for each decimal place. GetNoSpacesValue and IsEmpty build on
 * the formatter, so a zero hidden by the flags also reads as empty.
 */
using System; 
using System.Globalization; 
using System.Xml; 

namespace Sense
{
	public class ClassDbField
	{
		String name;
		/// <summary>
		/// Selects which of the three value pairs is live; the typed accessors reject the other two
		/// with a message box and return or store null.
		/// </summary>
		ValidationType type;
		int length;

		/// <summary>
		/// Digit counts before and after the decimal point for numeric fields; After also sets how
		/// many times the stored integer is divided by ten.
		/// </summary>
		int before;
		int after;

		/// <summary>
		/// Bit set tested against FieldsFlags values when formatting.
		/// </summary>
		int flags;

		// old value (before change)
		Int64? longvalueold;
		string strvalueold;
		DateTime? dtvalueold;

		// current value
		Int64? longvalue;
		string strvalue;
		DateTime? dtvalue;

		// konstruktor:
		public  ClassDbField(String fieldname,ValidationType fieldtype , int fieldlength, int fieldflags)
		{
			name =  fieldname;
			type = fieldtype;
			length = fieldlength;
			flags = fieldflags;
		}

		// konstruktor:
		public  ClassDbField(String fieldname,ValidationType fieldtype , int before_comma,int after_comma, int fieldflags)
		{
			name =  fieldname;
			type = fieldtype;
			before = before_comma;
			after = after_comma;
			if(after_comma>0)
			{
				// One extra character for the decimal point, so 5 and 2 give a width of 8.
				length = before_comma+1+after_comma;
			}
			else
			{
				length = before_comma;
			}
			flags = fieldflags;
		}	


		public  ClassDbField(String fieldname,ValidationType fieldtype,int fieldflags)
		{
			name =  fieldname;
			type = fieldtype;
			// Width used when no layout is given.
			length = 50;
			flags = fieldflags;
		}


		
		// vlastnosti
		// -------------------------------

		// Name
		public String Name
		{
			get { return name; }
			set { name = value; }
		}

		// Type
		public ValidationType Type
		{
			get { return type; }
			set { type = value; }
		}

		// Length
		public int Length
		{
			get { return length; }
			set { length = value; }
		}

		// Before
		public int Before
		{
			get { return before; }
			set { before = value; }
		}

		// After
		public int After
		{
			get { return after; }
			set { after = value; }
		}

		// Flags
		public int Flags
		{
			get { return flags; }
			set { flags = value; }
		}

		// Old Value Long
		public Int64? lValOld
		{
			get { return longvalueold; }
		}

		// Old Value String
		public string strValOld
		{
			get { return strvalueold; }
			set { strvalueold = value; }
		}

		// Old Value DateTime
		public DateTime? dtValOld
		{
			get { return dtvalueold; }
		}

		// Long Value
		public Int64? lVal
		{
			get 
			{
				if(type==ValidationType.Numeric)
				{
					return longvalue;
				}
				else
				{
					MessageBoxAttention.Show("Invalid type (get long)!","Error");
					return null;
				}
			}

			set 
			{
				// The previous value is saved even when the type check below fails.
				longvalueold = longvalue;
				if(type==ValidationType.Numeric)
				{
					longvalue = value;
					// Checked after assigning because the formatter reads the new value; a null,
					// or a zero without f_shownull, formats as blank and is stored as null.
					if(GetNoSpacesValue()=="") longvalue = null;
				}
				else
				{
					MessageBoxAttention.Show("Invalid type (set long)!","Error");
					longvalue = null;
				}

			}
		}
		// Long Value EX
		public Int64? lValEx
		{
			set 
			{
				longvalueold = longvalue;
				if(type==ValidationType.Numeric)
				{
					longvalue = value;
					// Unlike lVal, a value that formats as blank is kept as zero instead of null.
					if(GetNoSpacesValue()=="") longvalue = Convert.ToInt64(0);
				}
				else
				{
					MessageBoxAttention.Show("Invalid type (set long)!","Error");
					longvalue = null;
				}

			}
		}


		// String Value
		public string strVal
		{
			get 
			{
				if(type==ValidationType.Text)
				{
					return strvalue;
				}
				else
				{
					MessageBoxAttention.Show("Invalid type (get string)!","Error");
					return null;
				}
			}

			set 
			{
				strvalueold = strvalue;
				if(type==ValidationType.Text)
				{
					strvalue = value;
					// Whitespace-only text pads and trims to nothing, so it is stored as null.
					if(GetNoSpacesValue()=="") strvalue = null;
				}
				else
				{
					MessageBoxAttention.Show("Invalid type (set string)!","Error");
					strvalue = null;
				}

			}
		}

	 

		// Datetime Value
		public DateTime? dtVal
		{
			get 
			{
				if(type==ValidationType.DateTime)
				{
					return dtvalue;
				}
				else
				{
					MessageBoxAttention.Show("Invalid type (get datetime)!","Error");
					return null;
				}
			}

			set 
			{
				dtvalueold = dtvalue;
				if(type==ValidationType.DateTime)
				{
					dtvalue = value;
				}
				else
				{
					MessageBoxAttention.Show("Invalid type (set datetime)!","Error");
					dtvalue = null;
				}

			}
		}

	 

		// IsEmpty
		public bool IsEmpty
		{
			// Numeric and text fields count as empty when their formatted text is blank, so a
			// hidden zero or a whitespace string is empty too; a type other than the three handled
			// here is reported empty.
			get 
			{ 
				if(type==ValidationType.Numeric)
				{
					if(longvalue==null || GetNoSpacesValue()=="") 
					{
						return true; 
					}
					else
					{
						return false;
					}	
				}
		
				if(type==ValidationType.Text)
				{
					if(strvalue==null || GetNoSpacesValue()=="") 
					{
						return true; 
					}
					else
					{
						return false;
					}	
				}

				if(type==ValidationType.DateTime)
				{
					if(dtvalue==null) 
					{
						return true; 
					}
					else
					{
						return false;
					}	
				}

				return true;

			}
		}

		// formats value
		public string GetFormatedValue()
		{
			string retval = null;

			// numeric
			if(type==ValidationType.Numeric)
			{
				if(lVal==null) 
				{
					// With no value, f_nospaces yields an empty string, otherwise Length spaces so
					// columns stay aligned.
					if((Flags & (int)FieldsFlags.f_nospaces)>0) 
					{
						return "";
					}
					else
					{
						return string.Format("{0," + Length + "}", " ");	
					}

				}
				
				// Formats the number when f_shownull is set or the value is non-zero; otherwise a
				// zero prints as blank.
				if(((Flags & (int)FieldsFlags.f_shownull)==0 && lVal!=0) || (Flags & (int)FieldsFlags.f_shownull)>0)
				{
					// string vystupu
					string sFormat = "{0," + Length;
			
					sFormat += ":";

					// value
					double outval = (double)lVal;
					if(lVal==null) outval = 0.0;

					// delimiter
					int i;
					// The stored value is a scaled integer: with After 2, 12345 becomes 123.45.
					for(i=1;i<=After;i++) 
						outval /= 10;

					// zobrazeni mista pred carkou s nulami
					for(i=1;i<=Before;i++)
					{
						// Only the last integer place is forced to 0 unless f_prefnull pads every
						// Before place; with Before 3, After 2 and Length 6, the value 5 gives
						// "{0,6:0.00}" and "  0.05", or "{0,6:000.00}" and "000.05" with
						// f_prefnull.
						if(i==Before)
						{
							sFormat += "0";
						}
						else
						{
							if((Flags & (int)FieldsFlags.f_prefnull)>0) sFormat += "0";
						}						
					}

					// za carkou vypisuj nuly
					if(After>0)
					{
						// separator
						sFormat += ".";
						for(i=1;i<=After;i++)
							sFormat += "0";
					}

					sFormat += "}";

					retval = string.Format(sFormat,outval);
					// Cultures with a decimal comma produce one here; it is turned back into a dot
					// so the text looks the same in every culture.
					retval = retval.Replace(',','.');

					if((Flags & (int)FieldsFlags.f_nospaces)>0) 
					{
						retval = retval.Trim();
					}

				}
				else
				{
					string s = "";

					// cislo nulove a hodnota Nula se ma tisknout jako prazdne misto
					retval = string.Format("{0,-" + Length + "}",s);

					if((Flags & (int)FieldsFlags.f_nospaces)>0) 
					{
						retval = retval.Trim();
					}


				}



			}


			// text
			if(type==ValidationType.Text)
			{
				// Left-aligned and padded to Length; longer text is not cut.
				retval = string.Format("{0,-" + Length + "}",strVal);

				if((Flags & (int)FieldsFlags.f_nospaces)>0) 
				{
					retval = retval.Trim();
				}

			}


			// datetime
			if(type==ValidationType.DateTime)
			{
					// Uses the current culture's default date format; a null value gives an empty
					// string.
					retval = dtVal.ToString();	 
			}

			return retval;
		}



		// vraci vyformatovanou hodnotu bez mezer
		public String GetNoSpacesValue()
		{
			// Trims the padding, so a null or hidden-zero numeric field gives an empty string.
			return GetFormatedValue().Trim();
		}

		// vraci vyformatovanou hodnotu bez mezer
		// dvojteckou v CZ nahradi carkou
		public String GetNoSpacesValueCulture()
		{
			String val = GetNoSpacesValue();
			if(type==ValidationType.Numeric)
			{
				// Reverses the dot normalisation so the text matches the current culture, for
				// example 123.45 becomes 123,45 where the separator is a comma.
				val = val.Replace(".",CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
			}

			return val;
		}


	}
}
