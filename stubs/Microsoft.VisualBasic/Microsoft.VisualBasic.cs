// Stand-in for the VB runtime (Microsoft.VisualBasic.dll): Debian's Mono ships it only as a reference
// assembly, so a program built against it cannot start. Holds only the members that Xam13H_S calls.
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Microsoft.VisualBasic.CompilerServices;

namespace Microsoft.VisualBasic.CompilerServices
{
    public static class Conversions
    {
        public static string ToString(object Value)
        {
            return Value == null ? null : Convert.ToString(Value, CultureInfo.CurrentCulture);
        }

        public static bool ToBoolean(object Value)
        {
            return Value != null && Convert.ToBoolean(Value, CultureInfo.CurrentCulture);
        }

        // Convert rounds a double to even, as VB does.
        public static int ToInteger(object Value)
        {
            return Value == null ? 0 : Convert.ToInt32(Value, CultureInfo.CurrentCulture);
        }

        public static DateTime ToDate(string Value)
        {
            DateTime result;
            if (!DateTime.TryParse(Value, CultureInfo.CurrentCulture, DateTimeStyles.AllowWhiteSpaces, out result))
            {
                throw new InvalidCastException("文字列 \"" + Value + "\" から型 'Date' への変換は無効です。");
            }
            return result;
        }
    }

    public static class Operators
    {
        public static int CompareString(string Left, string Right, bool TextCompare)
        {
            int result = TextCompare
                ? string.Compare(Left ?? "", Right ?? "", StringComparison.CurrentCultureIgnoreCase)
                : string.CompareOrdinal(Left ?? "", Right ?? "");
            return Math.Sign(result);
        }

        public static object ConcatenateObject(object Left, object Right)
        {
            return Conversions.ToString(Left) + Conversions.ToString(Right);
        }
    }

    public static class ProjectData
    {
        [ThreadStatic] internal static Exception LastError;

        public static void SetProjectError(Exception ex)
        {
            LastError = ex;
        }

        public static void ClearProjectError()
        {
            LastError = null;
        }
    }
}

namespace Microsoft.VisualBasic
{
    public enum MsgBoxStyle
    {
        OkOnly = 0,
        Exclamation = 48
    }

    public enum MsgBoxResult
    {
        Ok = 1
    }

    public static class Interaction
    {
        public static object IIf(bool Expression, object TruePart, object FalsePart)
        {
            return Expression ? TruePart : FalsePart;
        }

        // MsgBoxStyle's button and icon bits have the same values as MessageBoxButtons and MessageBoxIcon.
        public static MsgBoxResult MsgBox(object Prompt, MsgBoxStyle Buttons = MsgBoxStyle.OkOnly, object Title = null)
        {
            string title = Conversions.ToString(Title) ?? Assembly.GetEntryAssembly().GetName().Name;
            return (MsgBoxResult)MessageBox.Show(Conversions.ToString(Prompt), title,
                (MessageBoxButtons)((int)Buttons & 0x7), (MessageBoxIcon)((int)Buttons & 0x70));
        }
    }

    public static class Strings
    {
        public static string Left(string str, int Length)
        {
            if (str == null)
            {
                return "";
            }
            return Length >= str.Length ? str : str.Substring(0, Length);
        }

        public static string Format(object Expression, string Style = "")
        {
            IFormattable formattable = Expression as IFormattable;
            return formattable != null ? formattable.ToString(Style, CultureInfo.CurrentCulture) : Conversions.ToString(Expression);
        }
    }

    public static class Conversion
    {
        /// <summary>
        /// Blanks inside the number end it here, and &amp;H or &amp;O prefixes give 0, whereas the
        /// VB runtime's Val skips blanks between digits, so "1 2" gives 12, and reads hexadecimal
        /// and octal prefixes.
        /// </summary>
        public static double Val(string InputStr)
        {
            Match number = Regex.Match(InputStr ?? "", @"^\s*[+-]?(\d+\.?\d*|\.\d+)([eE][+-]?\d+)?");
            return number.Success ? double.Parse(number.Value, CultureInfo.InvariantCulture) : 0;
        }
    }

    public static class DateAndTime
    {
        public static DateTime Now
        {
            get { return DateTime.Now; }
        }
    }

    public sealed class ErrObject
    {
        private readonly Exception m_Exception;

        internal ErrObject(Exception ex)
        {
            m_Exception = ex;
        }

        /// <summary>
        /// Exceptions not listed here give 5, and so does having no stored error, whereas the VB
        /// runtime maps more types, such as OverflowException to 6, and gives 0 when no error is
        /// set.
        /// </summary>
        public int Number
        {
            get
            {
                if (m_Exception is NullReferenceException) return 91;
                if (m_Exception is InvalidCastException) return 13;
                if (m_Exception is FileNotFoundException) return 53;
                if (m_Exception is DirectoryNotFoundException) return 76;
                return 5;
            }
        }

        /// <summary>
        /// With no stored error this throws NullReferenceException, whereas the VB runtime gives an
        /// empty description.
        /// </summary>
        public string Description
        {
            get { return m_Exception.Message; }
        }
    }

    public static class Information
    {
        public static ErrObject Err()
        {
            return new ErrObject(ProjectData.LastError);
        }
    }
}

namespace Microsoft.VisualBasic.MyServices
{
    public class RegistryProxy
    {
        public object GetValue(string keyName, string valueName, object defaultValue)
        {
            return Microsoft.Win32.Registry.GetValue(keyName, valueName, defaultValue);
        }

        public void SetValue(string keyName, string valueName, object value)
        {
            Microsoft.Win32.Registry.SetValue(keyName, valueName, value);
        }
    }
}

namespace Microsoft.VisualBasic.Devices
{
    public class Computer
    {
        private readonly MyServices.RegistryProxy m_Registry = new MyServices.RegistryProxy();

        public MyServices.RegistryProxy Registry
        {
            get { return m_Registry; }
        }
    }
}
