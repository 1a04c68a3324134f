// Stand-in for the host's API: the controller SDK, RAPID values (robtarget, tooldata, wobjdata, bool,
// string and the records they are made of), each read from and written as RAPID literal text.

using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace DRAVEVIO.Robotics.Controllers.RapidDomain
{
    /// <summary>A RAPID value that can be filled from its literal text; ToString gives that text back.</summary>
    public partial interface IRapidData
    {
        void FillFromString(string value);
    }

    /// <summary>Reading and writing RAPID literals: records and arrays in brackets, numbers, strings.</summary>
    internal static class RapidText
    {
        /// <summary>The top-level items of a bracketed literal: "[1,[2,3],"a,b"]" gives 1, [2,3] and "a,b".</summary>
        internal static string[] Items(string literal, int count)
        {
            string s = (literal ?? string.Empty).Trim();
            if (s.Length < 2 || s[0] != '[' || s[s.Length - 1] != ']')
                throw new GenericControllerException("Not a RAPID aggregate: " + literal);
            List<string> items = new List<string>();
            int depth = 0, start = 1;
            bool inString = false;
            for (int i = 1; i < s.Length - 1; i++)
            {
                char c = s[i];
                if (c == '"') inString = !inString;
                else if (inString) continue;
                else if (c == '[') depth++;
                else if (c == ']') depth--;
                else if (c == ',' && depth == 0)
                {
                    items.Add(s.Substring(start, i - start).Trim());
                    start = i + 1;
                }
            }
            string last = s.Substring(start, s.Length - 1 - start).Trim();
            if (last.Length > 0 || items.Count > 0) items.Add(last);
            if (count >= 0 && items.Count != count)
                throw new GenericControllerException("Expected " + count + " components in " + literal);
            return items.ToArray();
        }

        internal static string Join(params string[] items)
        {
            return "[" + string.Join(",", items) + "]";
        }

        internal static double Number(string text)
        {
            double d;
            if (!double.TryParse(text.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out d))
                throw new GenericControllerException("Not a RAPID number: " + text);
            return d;
        }

        internal static string Text(double value)
        {
            return value.ToString("G9", CultureInfo.InvariantCulture);
        }

        internal static bool Boolean(string text)
        {
            string t = text.Trim().ToUpperInvariant();
            if (t == "TRUE") return true;
            if (t == "FALSE") return false;
            throw new GenericControllerException("Not a RAPID bool: " + text);
        }

        internal static string Text(bool value)
        {
            return value ? "TRUE" : "FALSE";
        }

        /// <summary>RAPID string literal: quotes doubled, backslashes doubled.</summary>
        internal static string Quote(string value)
        {
            return "\"" + (value ?? string.Empty).Replace("\\", "\\\\").Replace("\"", "\"\"") + "\"";
        }

        internal static string Unquote(string literal)
        {
            string s = literal.Trim();
            if (s.Length < 2 || s[0] != '"' || s[s.Length - 1] != '"')
                return s;
            StringBuilder sb = new StringBuilder();
            for (int i = 1; i < s.Length - 1; i++)
            {
                if ((s[i] == '"' || s[i] == '\\') && i + 1 < s.Length - 1 && s[i + 1] == s[i]) i++;
                sb.Append(s[i]);
            }
            return sb.ToString();
        }
    }

    /// <summary>RAPID pos: x, y, z in mm.</summary>
    public partial struct Pos : IRapidData
    {
        public double X;
        public double Y;
        public double Z;

        public void FillFromString(string value)
        {
            string[] i = RapidText.Items(value, 3);
            X = RapidText.Number(i[0]); Y = RapidText.Number(i[1]); Z = RapidText.Number(i[2]);
        }

        public override string ToString() { return RapidText.Join(RapidText.Text(X), RapidText.Text(Y), RapidText.Text(Z)); }
    }

    /// <summary>RAPID orient: a quaternion q1..q4 (q1 the scalar part).</summary>
    public partial struct Orient : IRapidData
    {
        public double Q1;
        public double Q2;
        public double Q3;
        public double Q4;

        public void FillFromString(string value)
        {
            string[] i = RapidText.Items(value, 4);
            Q1 = RapidText.Number(i[0]); Q2 = RapidText.Number(i[1]); Q3 = RapidText.Number(i[2]); Q4 = RapidText.Number(i[3]);
        }

        public override string ToString() { return RapidText.Join(RapidText.Text(Q1), RapidText.Text(Q2), RapidText.Text(Q3), RapidText.Text(Q4)); }
    }

    /// <summary>RAPID confdata: the quadrants of axes 1, 4, 6 and the configuration number.</summary>
    public partial struct ConfData : IRapidData
    {
        public int Cf1;
        public int Cf4;
        public int Cf6;
        public int Cfx;

        public void FillFromString(string value)
        {
            string[] i = RapidText.Items(value, 4);
            Cf1 = (int)RapidText.Number(i[0]); Cf4 = (int)RapidText.Number(i[1]); Cf6 = (int)RapidText.Number(i[2]); Cfx = (int)RapidText.Number(i[3]);
        }

        public override string ToString() { return "[" + Cf1 + "," + Cf4 + "," + Cf6 + "," + Cfx + "]"; }
    }

    /// <summary>RAPID extjoint: the six external axis values (9E9 for an unused axis).</summary>
    public partial struct ExtJoint : IRapidData
    {
        public double Eax_a;
        public double Eax_b;
        public double Eax_c;
        public double Eax_d;
        public double Eax_e;
        public double Eax_f;

        public void FillFromString(string value)
        {
            string[] i = RapidText.Items(value, 6);
            Eax_a = RapidText.Number(i[0]); Eax_b = RapidText.Number(i[1]); Eax_c = RapidText.Number(i[2]);
            Eax_d = RapidText.Number(i[3]); Eax_e = RapidText.Number(i[4]); Eax_f = RapidText.Number(i[5]);
        }

        public override string ToString()
        {
            return RapidText.Join(RapidText.Text(Eax_a), RapidText.Text(Eax_b), RapidText.Text(Eax_c),
                RapidText.Text(Eax_d), RapidText.Text(Eax_e), RapidText.Text(Eax_f));
        }
    }

    /// <summary>RAPID pose: a frame given by translation and orientation.</summary>
    public partial struct Pose : IRapidData
    {
        public Pos Trans;
        public Orient Rot;

        public void FillFromString(string value)
        {
            string[] i = RapidText.Items(value, 2);
            Trans.FillFromString(i[0]); Rot.FillFromString(i[1]);
        }

        public override string ToString() { return RapidText.Join(Trans.ToString(), Rot.ToString()); }
    }

    /// <summary>RAPID loaddata: mass (kg), centre of gravity, axes of moment and the three moments of inertia.</summary>
    public partial struct LoadData : IRapidData
    {
        public double Mass;
        public Pos Cog;
        public Orient Aom;
        public double Ix;
        public double Iy;
        public double Iz;

        public void FillFromString(string value)
        {
            string[] i = RapidText.Items(value, 6);
            Mass = RapidText.Number(i[0]); Cog.FillFromString(i[1]); Aom.FillFromString(i[2]);
            Ix = RapidText.Number(i[3]); Iy = RapidText.Number(i[4]); Iz = RapidText.Number(i[5]);
        }

        public override string ToString()
        {
            return RapidText.Join(RapidText.Text(Mass), Cog.ToString(), Aom.ToString(), RapidText.Text(Ix), RapidText.Text(Iy), RapidText.Text(Iz));
        }
    }

    /// <summary>RAPID robtarget: position, orientation, robot configuration and external axes.</summary>
    public partial struct RobTarget : IRapidData
    {
        public Pos Trans;
        public Orient Rot;
        public ConfData Robconf;
        public ExtJoint Extax;

        public void FillFromString(string value)
        {
            string[] i = RapidText.Items(value, 4);
            Trans.FillFromString(i[0]); Rot.FillFromString(i[1]); Robconf.FillFromString(i[2]); Extax.FillFromString(i[3]);
        }

        public override string ToString() { return RapidText.Join(Trans.ToString(), Rot.ToString(), Robconf.ToString(), Extax.ToString()); }
    }

    /// <summary>RAPID tooldata: held by the robot or not, the tool frame and the tool's load.</summary>
    public partial struct ToolData : IRapidData
    {
        public bool Robhold;
        public Pose Tframe;
        public LoadData Tload;

        public void FillFromString(string value)
        {
            string[] i = RapidText.Items(value, 3);
            Robhold = RapidText.Boolean(i[0]); Tframe.FillFromString(i[1]); Tload.FillFromString(i[2]);
        }

        public override string ToString() { return RapidText.Join(RapidText.Text(Robhold), Tframe.ToString(), Tload.ToString()); }
    }

    /// <summary>RAPID wobjdata: held by the robot, fixed user frame, moving unit, user frame and object frame.</summary>
    public partial struct WobjData : IRapidData
    {
        public bool Robhold;
        public bool Ufprog;
        public string Ufmec;
        public Pose Uframe;
        public Pose Oframe;

        public void FillFromString(string value)
        {
            string[] i = RapidText.Items(value, 5);
            Robhold = RapidText.Boolean(i[0]); Ufprog = RapidText.Boolean(i[1]); Ufmec = RapidText.Unquote(i[2]);
            Uframe.FillFromString(i[3]); Oframe.FillFromString(i[4]);
        }

        public override string ToString()
        {
            return RapidText.Join(RapidText.Text(Robhold), RapidText.Text(Ufprog), RapidText.Quote(Ufmec), Uframe.ToString(), Oframe.ToString());
        }
    }

    /// <summary>RAPID bool.</summary>
    public partial struct Bool : IRapidData
    {
        private bool value;

        public void FillFromString(string value) { this.value = RapidText.Boolean(value); }

        public bool ToBoolean() { return value; }

        public override string ToString() { return RapidText.Text(value); }
    }

    /// <summary>
    /// RAPID string. FillFromString takes a quoted RAPID literal (and unquotes it) or plain text;
    /// ToString and the cast to string give the plain text.
    /// </summary>
    public partial struct String : IRapidData
    {
        private string value;

        public void FillFromString(string value) { this.value = RapidText.Unquote(value ?? string.Empty); }

        public override string ToString() { return value ?? string.Empty; }

        public static explicit operator string(String s) { return s.ToString(); }
    }
}
