/*
 * Static helpers for editing RAPID instruction arguments and grid cells, and for placing windows.
 * Numeric helpers parse with the library Convert and Parse methods and fall back to a
 * caller-supplied default instead of throwing. The string helpers quote, strip and trim text for
 * RAPID string values and names. No state is shared between calls: each method works only from its
 * arguments, apart from the view and screen helpers, which read the UI environment. Some cell
 * readers write their default back into the cell when parsing fails.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using System.Windows.Forms;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;

namespace DRAVEVIO.Robotics.RSPP.Machining.ppSupport
{
    internal class PpHelper
    {
        /// <summary>
        /// Returns a normalized number string, or DefaultValue when the text is not a decimal.
        /// CheckDuringEnter lets a lone sign pass while the user is still typing.
        /// </summary>
        public static string RapidNumValue(string Value, string DefaultValue, bool CheckDuringEnter)
        {
            // A lone "-" or "+" is only accepted while typing. Otherwise it falls through, fails
            // conversion and returns the default.
            if (Value == "-")
            {
                if (CheckDuringEnter) return Value;
            }
            if (Value == "+")
            {
                if (CheckDuringEnter) return Value;
            }
            try
            {
                // Convert.ToDecimal parses with the invariant culture and does not allow an
                // exponent. A null string yields 0. The round trip normalizes the text, for
                // example " 2 " becomes "2", while "1.50" stays "1.50" because decimal keeps its
                // scale.
                decimal dVal = Convert.ToDecimal(Value, CultureInfo.InvariantCulture);
                return dVal.ToString(CultureInfo.InvariantCulture);
            }
            catch (Exception e)
            {
                // Every rejected entry is logged as a warning before the default is returned.
                MainClass.OutputLog(LogMessageSeverity.Warning, "Invalid number entry.", e.Message);
                return DefaultValue;
            }
        }

        public static double ConvertToDouble(string Value, double DefaultValue)
        {
            double dVal;
            try
            {
                dVal = Convert.ToDouble(Value);
                return dVal;
            }
            catch { return DefaultValue; }
        }

        public static float ConvertToFloat(string Value, float DefaultValue)
        {
            try
            {
                // The value is parsed through decimal, so "1e3" returns the default here even
                // though ConvertToDouble accepts it. The result is then rounded to float
                // precision.
                decimal dVal = Convert.ToDecimal(Value);
                return (float)dVal;
            }
            catch { return DefaultValue; }
        }

        /// <summary>
        /// Applies the same decimal test as RapidNumValue without the lone-sign exception, so "-"
        /// gives false and null gives true.
        /// </summary>
        public static Boolean IsRapidNumValue(string Value)
        {
            decimal dVal;
            try
            {
                dVal = Convert.ToDecimal(Value, CultureInfo.InvariantCulture);
                return true;
            }
            catch { return false; }
        }

        /// <summary>
        /// Verifys that a string value will fit in a robot string variable. It must
        /// have double quotes around the text and must be no longer than 80 characters
        /// total - with quotes. If the property has a string function in it then it is not checked.
        /// </summary>
        /// <returns>String value with possibly inserted double quotes and leading and trailing
        /// spaces removed. Function strings are ignored.</returns>
        public static string RapidStringValue(string Value)
        {
            string OutValue = Value;
            bool EvenNumberOfQuotes;
            // EvenNumberOfQuotes is only checked when at least one quote is present, because zero
            // quotes also counts as even.
            int NumQuotes = GetNumberOfQuotes(OutValue, out EvenNumberOfQuotes);
            //if there are an even number of quotes  
            if (NumQuotes > 0)
            {
                //return the value unchanged
                //the string may contain a string function that uses quotes and
                //the value is unsuitable for transforming.
                if (EvenNumberOfQuotes)
                {
                    // Balanced quotes, as in "\"abc\"" or a call with quoted arguments, are
                    // returned untouched.
                    return OutValue;
                }
            }

            // if the string contains a function then do not make any transformations
            if (IsFunctionUsed(OutValue))
            {
                // See IsFunctionUsed: any "(" followed later by ")" counts as a function, and the
                // text is kept as is.
                return OutValue;
            }

            OutValue = string.Empty;
            // From here on the input is either unquoted or has an odd quote count. For example, an
            // input of "abc with a stray quote becomes abc before it is requoted.
            string StrippedValue = RemoveDoubleQuotes(Value);

            if (StrippedValue.Length > 0)
            {
                char StringMarker = '"';
                // A stripped value over 78 characters keeps its first 78 characters before the
                // quotes are added.
                if (StrippedValue.Length > 78)
                {
                  OutValue = StringMarker + StrippedValue.Remove(78) + StringMarker;
                }
                else
                {
                    OutValue = StringMarker + StrippedValue + StringMarker;
                }
            }
            // Input that is empty, or only spaces and quotes, yields an empty string with no
            // quotes.
            return OutValue;
        }

        /// <summary>
        /// Return the number of quotes in a string. Also updates EvenNumberOfQuotes to 
        ///true if even and false is odd
        /// </summary>
        private static int GetNumberOfQuotes(string InString, out bool EvenNumberOfQuotes)
        {
            char Quote = '"';
            int NumQuotes = 0;
            // Parity starts as even and flips on every quote, so two quotes end as true and three
            // end as false.
            EvenNumberOfQuotes = true;
            //start by counting the number of quotes
            for (int i = 0; i < InString.Length; i++)
            {
                if (InString[i] == Quote)
                {
                    NumQuotes++;
                    EvenNumberOfQuotes = !EvenNumberOfQuotes;
                }
            }
            return NumQuotes;
        }


        /// <summary>
        /// Checks to see if a string is using a function
        /// </summary>
        private static bool IsFunctionUsed(string InString)
        {
            // Returns true only when some "(" appears before a later ")". "F(x)" is true, while
            // ")(" and "(" alone are false.
            char OpenParentheses = '(';
            char CloseParentheses = ')';
            bool HasOpenParentheses = false;
            bool HasCloseParentheses = false;
            char[] CharArray = InString.ToCharArray();
            for (int i = 0; i < CharArray.Length; i++)
            {
                char c = CharArray[i];
                if (CharArray[i] == OpenParentheses)
                {
                    if (!HasCloseParentheses)
                    {
                        HasOpenParentheses = true;
                    }
                }
                else if (CharArray[i] == CloseParentheses)
                {
                    if (HasOpenParentheses)
                    {
                        HasCloseParentheses = true;
                    }
                }
            }

            if (HasOpenParentheses)
            {
                if (HasCloseParentheses)
                {
                    return true;
                }
            }
            return false;

        }

        /// <summary>
        /// Removes the quotes from a robot string variable and section trailing spaces
        /// </summary>
        public static string RemoveDoubleQuotes(string Value)
        {
            string OutValue = string.Empty;
            if (Value.Length > 0)
            {
                char Quote = '"';

                // Outer whitespace is trimmed first, then every quote is dropped, including inner
                // ones. For example, " \"a\"b\" " gives "ab".
                string TrimValue = Value.Trim();
                for (int i = 0; i < TrimValue.Length; i++)
                {
                    if (TrimValue[i] != Quote)
                    {
                        OutValue += TrimValue[i];
                    }
                }
            }
            return OutValue;
        }


        /// <summary>
        /// Splits the trailing digits of an input string off as its index number.
        /// </summary>
        public static string RemoveIndexNumber(string InString, out int IndexNumber)
        {
            IndexNumber = 0;
            string OutString = string.Empty;
            string NumberString = string.Empty;
            if (InString.Length > 0)
            {
                Boolean ProcessingIndexNumber = true;
                string TrimString = InString.Trim();
                // Scans from the last character backwards, so both NumberString and OutString are
                // built in reverse order.
                for (int i = TrimString.Length - 1; i >= 0; i--)
                {
                    char c = TrimString[i];
                    // After the first non-digit, all further characters go to the text part, even
                    // digits. "a1b2" gives "a1b" and index 2.
                    if (Char.IsDigit(TrimString[i]) && ProcessingIndexNumber != false)
                    {
                        NumberString += TrimString[i];
                    }
                    else
                    {
                        ProcessingIndexNumber = false;
                        OutString += TrimString[i];
                    }
                }
            }

            if (NumberString.Length > 0)
            {
                // Reverses the collected digits back into reading order. A digit run too large for
                // an int makes Convert.ToInt32 throw OverflowException.
                IndexNumber = Convert.ToInt32(pvReverseString(NumberString));
            }
            // For example, "Target_10" returns "Target_" with IndexNumber 10, "abc" returns "abc"
            // with 0, and "123" returns "" with 123.
            return pvReverseString(OutString);
        }

        /// <summary>
        /// Returns a reverse string (backwards)
        /// </summary>
        private static string pvReverseString(string In)
        {
            string OutString = string.Empty;
            if (In.Length > 0)
            {
                for (int i = In.Length - 1; i >= 0; i--)
                {
                    OutString += In[i];
                }
            }
            return OutString;
        }

        /// <summary>
        /// Trim a string from left (end of string) to a specified length. Optionally removes
        /// a first underscore.
        /// </summary>
        public static string TrimStringLengthKeepEnd(string InString, int MaxLength, Boolean RemoveFirstUnderscore)
        {
            string OutString = InString;

            if (InString.Length > MaxLength)
            {
                // Keeps the last MaxLength characters. "LongName" with MaxLength 4 gives "Name".
                OutString = InString.Substring(InString.Length - MaxLength, MaxLength);
            }

            if (RemoveFirstUnderscore)
            {
                char FirstChar = '_';
                // At most one leading underscore is removed, so the result can end up one
                // character shorter than MaxLength.
                if (OutString.Length > 0 && OutString[0] == FirstChar)
                {
                    OutString = OutString.Remove(0, 1);
                }
            }
            return OutString;
        }

        public static void SetViewCenter(Vector3 ViewCenter)
        {
            // Every focusable graphic window is recentered, not only the active one, and each
            // receives the fixed 0.15f second argument.
            foreach (Window window in UIEnvironment.Windows)
            {
                if (window.Control is GraphicControl)
                {
                    GraphicControl View = (GraphicControl)window.Control;
                    if (View.CanFocus)
                    {
                        View.ViewCenter(ViewCenter, 0.15f);
                    }
                }
            }
        }

        /// <summary>
        /// Read DataGridView Cell value as a double
        /// </summary>
        public static double ReadCellAsDouble(DataGridViewCell Cell, double DefaultValue)
        {
            try
            {
                // The cast requires the cell to hold a string. A boxed number, a null value or
                // unparsable text all end in the catch block.
                double DoubleValue = double.Parse((string)Cell.Value);
                return DoubleValue;
            }
            catch
            {
                // On failure the default is written back into the cell, so the grid then shows the
                // value that was returned.
                Cell.Value = DefaultValue;
                return DefaultValue;
            }
        }

        /// <summary>
        /// Read DataGridView Cell value as an int
        /// </summary>
        public static int ReadCellAsInt(DataGridViewCell Cell, int DefaultValue)
        {
            try
            {
                int IntValue = int.Parse((string)Cell.Value);
                return IntValue;
            }
            catch
            {
                Cell.Value = DefaultValue;
                return DefaultValue;
            }
        }

        /// <summary>
        /// Read DataGridView Cell value as a string
        /// </summary>
        public static string ReadCellAsString(DataGridViewCell Cell, string DefaultValue)
        {
            try
            {
                // A null cell value throws NullReferenceException here, which replaces it with the
                // default.
                string StrValue = Cell.Value.ToString();
                return StrValue;
            }
            catch
            {
                Cell.Value = DefaultValue;
                return DefaultValue;
            }
        }


        /// <summary>
        /// Unlike the ReadCell methods, this leaves the cell untouched and reports failure through
        /// the return value, with Value set to 0.
        /// </summary>
        public static Boolean ConvertCellValueToDouble(DataGridViewCell Cell, out double Value)
        {
            try
            {
                double DoubleValue = double.Parse((string)Cell.Value);
                Value = DoubleValue;
                return true;
            }
            catch
            {
                Value = 0;
                return false;
            }
        }

        // ensure the form will be inside the workspace completely

        // find the start location manually, because Rapid Simulator form will 
        // be located in the second monitor. Otherwise the our form will be half in first
        // monitor and half in second monitor.
        public static System.Drawing.Point AdjustedFormStartLocation(int Location_X, int Location_Y,
             int FormWidth, int FormHeight)
        {
            // These defaults apply only when no screen's working area contains the form's
            // horizontal center.
            int WA_X = 0;
            int WA_X_Max = 900;  // This default value might be no good. Anyways we only have two screens under normal case.
            int WA_Y_Max = 900;
            // All screens are checked, and a later match overwrites an earlier one, so the last
            // screen containing the center wins.
            for (int i = 0; i < Screen.AllScreens.GetLength(0); i++)
            {
                Screen screen = Screen.AllScreens[i];

                // Primary screen should always has x = 0
                // process in following order result in default value that primary screen first fits

                if (Location_X + FormWidth / 2 >= screen.WorkingArea.Location.X)
                {
                    if (Location_X + FormWidth / 2 <= screen.WorkingArea.Location.X + screen.WorkingArea.Size.Width)
                    {
                        WA_X = screen.WorkingArea.Location.X;
                        WA_Y_Max = screen.WorkingArea.Size.Height;
                        WA_X_Max = WA_X + screen.WorkingArea.Size.Width;
                    }
                }
            }

            if (Location_X + FormWidth > WA_X_Max)
            {
                // Continuing that example: the right edge 2200 is within 3840, so no change is
                // made here.
                Location_X = WA_X_Max - FormWidth;
            }

            // The left edge 1800 is less than 1930, so X becomes 1930. The left margin is applied
            // after the right clamp, so a form wider than the area is pinned 10 pixels from the
            // left.
            if (Location_X < WA_X + 10)
            {
                Location_X = WA_X + 10;
            }

            //primary screen will always has y=0

            if (Location_Y + FormHeight > WA_Y_Max)
            {
                Location_Y = WA_Y_Max - FormHeight;
            }

            // Applied last, so a form taller than the area is pinned 10 pixels from the top.
            if (Location_Y < 10)
            {
                Location_Y = 10;
            }

            return new System.Drawing.Point(Location_X,Location_Y);
        }
    }
}
