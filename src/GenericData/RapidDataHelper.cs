/*
 * Converts between controller data text and plain values. It turns a station bitmask into digit
 * text and back, and a bracketed, comma-separated record into a flat array of unquoted strings.
 * The record constructors call GetSubValues, then TrimArrayQuotes, then RemoveBrackets, and each
 * step works in place on the array the previous step returned.
 */
using System;
using System.Collections.Generic;

namespace DRAVEVIO.Robotics.RSPP.Machining.GenericData
{
    //Helper class
    class RapidDataHelper
    {
        /// <summary>
        /// Bit n-1 maps to digit n, lowest first; for example, 5 (bits 1 and 4) gives "13", and 0
        /// gives an empty string.
        /// </summary>
        public static string ConvertValidStationToText(byte ValidStation)
        {
            string resultString = String.Empty;

            if ((ValidStation & 1) != 0)
                resultString += "1";
            if ((ValidStation & 2) != 0)
                resultString += "2";
            if ((ValidStation & 4) != 0)
                resultString += "3";
            if ((ValidStation & 8) != 0)
                resultString += "4";
            if ((ValidStation & 16) != 0)
                resultString += "5";
            if ((ValidStation & 32) != 0)
                resultString += "6";
            if ((ValidStation & 64) != 0)
                resultString += "7";
            if ((ValidStation & 128) != 0)
                resultString += "8";

            return resultString;
        }

        public static byte ConvertValidStationFromText(string ValidStationAsText)
        {
            // Uses Contains, so order and repeats do not matter: "31" and "113" both give 5, and
            // other characters are ignored.
            byte resultByte = 0;

            if (ValidStationAsText.Contains("1"))
                resultByte += 1;
            if (ValidStationAsText.Contains("2"))
                resultByte += 2;
            if (ValidStationAsText.Contains("3"))
                resultByte += 4;
            if (ValidStationAsText.Contains("4"))
                resultByte += 8;
            if (ValidStationAsText.Contains("5"))
                resultByte += 16;
            if (ValidStationAsText.Contains("6"))
                resultByte += 32;
            if (ValidStationAsText.Contains("7"))
                resultByte += 64;
            if (ValidStationAsText.Contains("8"))
                resultByte += 128;

            return resultByte;

        }

        /// <summary>
        /// Break a single string containing multiple comma separated values 
        /// into a string array.
        /// </summary>
        /// <param name="data">Input string
        /// </param>
        /// <param name="values">Resulting array of strings
        /// </param>
        public static void GetSubValues(string data, out string[] values)
        {
            data = GetInternalData(data);
            // Splits on every comma, so a nested value such as [a,[1,2]] becomes the three entries
            // a, [1 and 2], whose brackets RemoveBrackets later drops.
            values = data.Split(',');
        }

        /// <summary>
        /// Strip the first and last characters ('[' and ']') if they are present in the string
        /// <param name="data">Input string
        /// </param>
        /// <returns></returns>
        public static string GetInternalData(string data)
        {
            data = data.Trim();
            // Surrounding whitespace is trimmed first, so " [x] " gives x; the length check leaves
            // "[]" unchanged.
            if (data.Length >= 3 && data[0] == '[' && data[data.Length - 1] == ']')
            {
                return data.Substring(1, data.Length - 2);
            }
            return data;
        }

        /// <summary>
        /// Trim the first and last characters if they are an oppening and closing quote(")
        /// </summary>
        /// <param name="data">Input string</param>
        /// <returns></returns>
        public static string TrimQuotes(string data)
        {
            // Removes at most one quote at each end, so "abc" in quotes becomes abc and inner
            // quotes stay.
            if (data.Length > 0 && data[0] == '\"')
                data = data.Remove(0, 1);
            if (data.Length > 0 && data[data.Length - 1] == '\"')
                data = data.Remove(data.Length - 1, 1);

            return data;
        }

        public static string[] TrimArrayQuotes(string[] data)
        {
            for (int i = 0; i < data.Length; i++)
            {
                data[i] = TrimQuotes(data[i]);
            }

            return data;
        }

        public static string[] RemoveBrackets(string[] inArr)
        {
            for (int i = 0; i <= inArr.Length - 1; i++)
            {
                string currVar = inArr[i];
                // Removes every bracket anywhere in the element, not just at its ends.
                inArr[i] = currVar.Replace("[", "");
                inArr[i] = inArr[i].Replace("]", "");
            }
            return (inArr);
        }
    }
}
