/*
 * Loads the program's settings from the registry into static fields before the main form opens,
 * and offers the registry write and file copy that the form relies on. Main stores the subject
 * name first, because every per-subject key path that ReadRegistry builds ends with it. It then
 * calls ReadRegistry and runs frmMain only after that, so all fields are filled before any form
 * code reads them. ReadRegistry takes machine-wide values from HKEY_LOCAL_MACHINE and per-user
 * choices from HKEY_CURRENT_USER, and fills gaps with fixed defaults. When the stored install date
 * cannot be read, it substitutes the current time and saves it through SetRegValueUAC's clear,
 * gather, write, clear sequence, which shares the static m_RegValues list.
 */
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;

namespace Xam13H_S
{
    internal sealed partial class mdlCommon
    {
        /// <summary>
        /// Holds every setting that ReadRegistry loads; because it is a struct kept in the static
        /// strctMySubject, its fields are assigned in place there, while a copy taken into a local
        /// would not carry later changes back.
        /// </summary>
        internal struct SubjectInfo
        {
            public string sSubjectNameEN, sInitInstallDir, sDatabaseDir, sInitTempDir, sInitTempDrive, sSourceDir, sDefTemplate, sZenbunKensakuPreView;
            public string sInstallFlag, sTestMakeOption, sTestMakeHistory, sTestOutPutInfo, sInitWpApp, sUpdateFile, sUpdateYear;
            public string sCompanyName, sProductName, sProductVersion, sUserName, sRegKey, sSerialKey, sUserLevel;
            /// <summary>
            /// ReadRegistry creates this with 14 slots, and index n holds value DataDirNN
            /// (DataDir00 to DataDir13); it stays null if reading fails before that point.
            /// </summary>
            public string[] sDataDir;
            /// <summary>
            /// b2000 to b2013 pair in order with the per-user values Select00 to Select13.
            /// </summary>
            public bool b2000, b2001, b2002, b2003, b2004, b2005, b2006, b2007, b2008, b2009, b2010, b2011, b2012, b2013;
            public bool bEnableRegDialog, bEnableNendoDialog;
            /// <summary>
            /// Both come from Conversion.Val, so leading digits count and trailing text is ignored;
            /// the defaults are 0 and 1 when the value is empty or missing.
            /// </summary>
            public int iTestMakeOrder, iUpdateMode;
            /// <summary>
            /// Parsed from INSTDATE under the INFO subkey; if that fails, ReadRegistry sets the
            /// current time and writes it back.
            /// </summary>
            public DateTime dtInstallDate;
        }

        /// <summary>
        /// Custom format for the saved install date; in .NET custom formats the / and : are
        /// replaced by the current culture's date and time separators, and HH gives a 24-hour
        /// clock.
        /// </summary>
        internal const string FORMAT_DATETIME = "yyyy/MM/dd HH:mm:ss";
        internal const string MSGTTL_ERR = "エラー";
        /// <summary>
        /// ReadRegistry fills this once at startup and the rest of the program reads it; it also
        /// supplies sSubjectNameEN to SetRegValueUAC's key paths.
        /// </summary>
        internal static SubjectInfo strctMySubject;
        /// <summary>
        /// True only when UseProxy reads "true" in any letter case; an empty or missing value gives
        /// false.
        /// </summary>
        internal static bool pb_bUseProxy;
        /// <summary>
        /// These are read with no null guard, so both are null when the product key itself is
        /// missing, since Registry.GetValue then returns null rather than the default; otherwise
        /// the port defaults to "80".
        /// </summary>
        internal static string pb_sProxyURL, pb_sProxyPort;
        /// <summary>
        /// ReadRegistry sets pb_bRefNoneNN to true when DataDirNN names a folder that does not
        /// exist; an empty or missing DataDirNN leaves it false, and nothing here clears a flag
        /// once it is set.
        /// </summary>
        internal static bool pb_bRefNone2000, pb_bRefNone2001, pb_bRefNone2002, pb_bRefNone2003, pb_bRefNone2004, pb_bRefNone2005, pb_bRefNone2006;
        internal static bool pb_bRefNone2007, pb_bRefNone2008, pb_bRefNone2009, pb_bRefNone2010, pb_bRefNone2011, pb_bRefNone2012, pb_bRefNone2013;
        // Values gathered by SetRegValueUAC: { key, name, value }.
        private static System.Collections.Generic.List<string[]> m_RegValues = new System.Collections.Generic.List<string[]>();

        /// <summary>
        /// Order matters: the subject name must be set before ReadRegistry builds its key paths,
        /// and ReadRegistry catches its own errors, so the form opens even when settings could not
        /// be read.
        /// </summary>
        [STAThread]
        public static void Main()
        {
            strctMySubject.sSubjectNameEN = "Xam13H";
            ReadRegistry();
            System.Windows.Forms.Application.Run(new frmMain());
        }

        /// <summary>
        /// Each read follows one pattern: Registry.GetValue returns null for a missing key and the
        /// default for a missing value, and wrapping it in ConcatenateObject with "" turns both
        /// into text. Any exception outside the install-date block stops the remaining reads,
        /// leaves later fields at false, 0 or null, and shows one message box.
        /// </summary>
        private static void ReadRegistry()
        {
            try
            {
                string Str = Conversions.ToString(Operators.ConcatenateObject("", My.MyProject.Computer.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\LANRILOR\XAM2013", "UseProxy", "")));
                // IIf evaluates both arms, so Str.ToLower() runs even when Str is empty; that
                // works only because the concatenation above never yields null. For example,
                // "True" lowers to "true" and gives true, while "yes" gives false.
                pb_bUseProxy = Conversions.ToBoolean(Interaction.IIf(Operators.CompareString(Str, "", false) != 0, Operators.CompareString("true", Str.ToLower(), false) == 0, false));
                pb_sProxyURL = Conversions.ToString(My.MyProject.Computer.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\LANRILOR\XAM2013", "ProxyURL", ""));
                pb_sProxyPort = Conversions.ToString(My.MyProject.Computer.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\LANRILOR\XAM2013", "ProxyPort", "80"));
                strctMySubject.sInitInstallDir = Conversions.ToString(My.MyProject.Computer.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\LANRILOR\XAM2013\" + strctMySubject.sSubjectNameEN, "InstallDir", ""));
                strctMySubject.sDatabaseDir = Conversions.ToString(My.MyProject.Computer.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\LANRILOR\XAM2013\" + strctMySubject.sSubjectNameEN, "DatabaseDir", ""));
                strctMySubject.sInitTempDir = Conversions.ToString(My.MyProject.Computer.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\LANRILOR\XAM2013\" + strctMySubject.sSubjectNameEN, "TempDir", ""));
                // Takes the first character of the temp folder, so "D:\Temp" gives "D"; an empty
                // or missing TempDir gives "".
                strctMySubject.sInitTempDrive = Strings.Left(strctMySubject.sInitTempDir, 1);
                strctMySubject.sDataDir = new string[14];
                Str = Conversions.ToString(My.MyProject.Computer.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\LANRILOR\XAM2013\" + strctMySubject.sSubjectNameEN, "DataDir00", ""));
                strctMySubject.sDataDir[0] = Str;
                // An ordinal compare with "" is nonzero only for a non-empty path, and
                // CompareString treats null as "", so a missing value sets no flag, while a
                // configured folder that does not exist sets pb_bRefNone2000. The same check
                // repeats below for each index through 13.
                if ((Operators.CompareString("", Str, false) != 0) && !System.IO.Directory.Exists(Str))
                {
                    pb_bRefNone2000 = true;
                };

                Str = Conversions.ToString(My.MyProject.Computer.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\LANRILOR\XAM2013\" + strctMySubject.sSubjectNameEN, "DataDir01", ""));
                strctMySubject.sDataDir[1] = Str;
                if ((Operators.CompareString("", Str, false) != 0) && !System.IO.Directory.Exists(Str))
                {
                    pb_bRefNone2001 = true;
                };

                Str = Conversions.ToString(My.MyProject.Computer.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\LANRILOR\XAM2013\" + strctMySubject.sSubjectNameEN, "DataDir02", ""));
                strctMySubject.sDataDir[2] = Str;
                if ((Operators.CompareString("", Str, false) != 0) && !System.IO.Directory.Exists(Str))
                {
                    pb_bRefNone2002 = true;
                };

                Str = Conversions.ToString(My.MyProject.Computer.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\LANRILOR\XAM2013\" + strctMySubject.sSubjectNameEN, "DataDir03", ""));
                strctMySubject.sDataDir[3] = Str;
                if ((Operators.CompareString("", Str, false) != 0) && !System.IO.Directory.Exists(Str))
                {
                    pb_bRefNone2003 = true;
                };

                Str = Conversions.ToString(My.MyProject.Computer.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\LANRILOR\XAM2013\" + strctMySubject.sSubjectNameEN, "DataDir04", ""));
                strctMySubject.sDataDir[4] = Str;
                if ((Operators.CompareString("", Str, false) != 0) && !System.IO.Directory.Exists(Str))
                {
                    pb_bRefNone2004 = true;
                };

                Str = Conversions.ToString(My.MyProject.Computer.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\LANRILOR\XAM2013\" + strctMySubject.sSubjectNameEN, "DataDir05", ""));
                strctMySubject.sDataDir[5] = Str;
                if ((Operators.CompareString("", Str, false) != 0) && !System.IO.Directory.Exists(Str))
                {
                    pb_bRefNone2005 = true;
                };

                Str = Conversions.ToString(My.MyProject.Computer.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\LANRILOR\XAM2013\" + strctMySubject.sSubjectNameEN, "DataDir06", ""));
                strctMySubject.sDataDir[6] = Str;
                if ((Operators.CompareString("", Str, false) != 0) && !System.IO.Directory.Exists(Str))
                {
                    pb_bRefNone2006 = true;
                };

                Str = Conversions.ToString(My.MyProject.Computer.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\LANRILOR\XAM2013\" + strctMySubject.sSubjectNameEN, "DataDir07", ""));
                strctMySubject.sDataDir[7] = Str;
                if ((Operators.CompareString("", Str, false) != 0) && !System.IO.Directory.Exists(Str))
                {
                    pb_bRefNone2007 = true;
                };

                Str = Conversions.ToString(My.MyProject.Computer.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\LANRILOR\XAM2013\" + strctMySubject.sSubjectNameEN, "DataDir08", ""));
                strctMySubject.sDataDir[8] = Str;
                if ((Operators.CompareString("", Str, false) != 0) && !System.IO.Directory.Exists(Str))
                {
                    pb_bRefNone2008 = true;
                };

                Str = Conversions.ToString(My.MyProject.Computer.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\LANRILOR\XAM2013\" + strctMySubject.sSubjectNameEN, "DataDir09", ""));
                strctMySubject.sDataDir[9] = Str;
                if ((Operators.CompareString("", Str, false) != 0) && !System.IO.Directory.Exists(Str))
                {
                    pb_bRefNone2009 = true;
                };

                Str = Conversions.ToString(My.MyProject.Computer.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\LANRILOR\XAM2013\" + strctMySubject.sSubjectNameEN, "DataDir10", ""));
                strctMySubject.sDataDir[10] = Str;
                if ((Operators.CompareString("", Str, false) != 0) && !System.IO.Directory.Exists(Str))
                {
                    pb_bRefNone2010 = true;
                };

                Str = Conversions.ToString(My.MyProject.Computer.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\LANRILOR\XAM2013\" + strctMySubject.sSubjectNameEN, "DataDir11", ""));
                strctMySubject.sDataDir[11] = Str;
                if ((Operators.CompareString("", Str, false) != 0) && !System.IO.Directory.Exists(Str))
                {
                    pb_bRefNone2011 = true;
                };

                Str = Conversions.ToString(My.MyProject.Computer.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\LANRILOR\XAM2013\" + strctMySubject.sSubjectNameEN, "DataDir12", ""));
                strctMySubject.sDataDir[12] = Str;
                if ((Operators.CompareString("", Str, false) != 0) && !System.IO.Directory.Exists(Str))
                {
                    pb_bRefNone2012 = true;
                };

                Str = Conversions.ToString(My.MyProject.Computer.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\LANRILOR\XAM2013\" + strctMySubject.sSubjectNameEN, "DataDir13", ""));
                strctMySubject.sDataDir[13] = Str;
                if ((Operators.CompareString("", Str, false) != 0) && !System.IO.Directory.Exists(Str))
                {
                    pb_bRefNone2013 = true;
                }
                strctMySubject.sSourceDir = Conversions.ToString(My.MyProject.Computer.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\LANRILOR\XAM2013\" + strctMySubject.sSubjectNameEN, "SourceDir", ""));
                // From here most values are per-user, read from HKEY_CURRENT_USER under the same
                // subject path, while product facts and data folders above come from
                // HKEY_LOCAL_MACHINE.
                strctMySubject.sDefTemplate = Conversions.ToString(Operators.ConcatenateObject("", My.MyProject.Computer.Registry.GetValue(@"HKEY_CURRENT_USER\SOFTWARE\LANRILOR\XAM2013\" + strctMySubject.sSubjectNameEN, "DefaultTemplate", "")));
                Str = Conversions.ToString(Operators.ConcatenateObject("", My.MyProject.Computer.Registry.GetValue(@"HKEY_CURRENT_USER\SOFTWARE\LANRILOR\XAM2013\" + strctMySubject.sSubjectNameEN, "IndexSelect", "")));
                // An empty or missing IndexSelect becomes "Normal"; any other text is kept as
                // stored.
                strctMySubject.sZenbunKensakuPreView = Conversions.ToString(Interaction.IIf(Operators.CompareString(Str, "", false) != 0, Str, "Normal"));
                strctMySubject.sInstallFlag = Conversions.ToString(Operators.ConcatenateObject("", My.MyProject.Computer.Registry.GetValue(@"HKEY_CURRENT_USER\SOFTWARE\LANRILOR\XAM2013\" + strctMySubject.sSubjectNameEN, "InstallFlag", "")));
                Str = Conversions.ToString(Operators.ConcatenateObject("", My.MyProject.Computer.Registry.GetValue(@"HKEY_CURRENT_USER\SOFTWARE\LANRILOR\XAM2013\" + strctMySubject.sSubjectNameEN, "Select00", "")));
                // Select00 through Select13 map in order to b2000 through b2013 with the same rule
                // as UseProxy: only "true" in any letter case gives true.
                strctMySubject.b2000 = Conversions.ToBoolean(Interaction.IIf(Operators.CompareString(Str, "", false) != 0, Operators.CompareString("true", Str.ToLower(), false) == 0, false));
                Str = Conversions.ToString(Operators.ConcatenateObject("", My.MyProject.Computer.Registry.GetValue(@"HKEY_CURRENT_USER\SOFTWARE\LANRILOR\XAM2013\" + strctMySubject.sSubjectNameEN, "Select01", "")));
                strctMySubject.b2001 = Conversions.ToBoolean(Interaction.IIf(Operators.CompareString(Str, "", false) != 0, Operators.CompareString("true", Str.ToLower(), false) == 0, false));
                Str = Conversions.ToString(Operators.ConcatenateObject("", My.MyProject.Computer.Registry.GetValue(@"HKEY_CURRENT_USER\SOFTWARE\LANRILOR\XAM2013\" + strctMySubject.sSubjectNameEN, "Select02", "")));
                strctMySubject.b2002 = Conversions.ToBoolean(Interaction.IIf(Operators.CompareString(Str, "", false) != 0, Operators.CompareString("true", Str.ToLower(), false) == 0, false));
                Str = Conversions.ToString(Operators.ConcatenateObject("", My.MyProject.Computer.Registry.GetValue(@"HKEY_CURRENT_USER\SOFTWARE\LANRILOR\XAM2013\" + strctMySubject.sSubjectNameEN, "Select03", "")));
                strctMySubject.b2003 = Conversions.ToBoolean(Interaction.IIf(Operators.CompareString(Str, "", false) != 0, Operators.CompareString("true", Str.ToLower(), false) == 0, false));
                Str = Conversions.ToString(Operators.ConcatenateObject("", My.MyProject.Computer.Registry.GetValue(@"HKEY_CURRENT_USER\SOFTWARE\LANRILOR\XAM2013\" + strctMySubject.sSubjectNameEN, "Select04", "")));
                strctMySubject.b2004 = Conversions.ToBoolean(Interaction.IIf(Operators.CompareString(Str, "", false) != 0, Operators.CompareString("true", Str.ToLower(), false) == 0, false));
                Str = Conversions.ToString(Operators.ConcatenateObject("", My.MyProject.Computer.Registry.GetValue(@"HKEY_CURRENT_USER\SOFTWARE\LANRILOR\XAM2013\" + strctMySubject.sSubjectNameEN, "Select05", "")));
                strctMySubject.b2005 = Conversions.ToBoolean(Interaction.IIf(Operators.CompareString(Str, "", false) != 0, Operators.CompareString("true", Str.ToLower(), false) == 0, false));
                Str = Conversions.ToString(Operators.ConcatenateObject("", My.MyProject.Computer.Registry.GetValue(@"HKEY_CURRENT_USER\SOFTWARE\LANRILOR\XAM2013\" + strctMySubject.sSubjectNameEN, "Select06", "")));
                strctMySubject.b2006 = Conversions.ToBoolean(Interaction.IIf(Operators.CompareString(Str, "", false) != 0, Operators.CompareString("true", Str.ToLower(), false) == 0, false));
                Str = Conversions.ToString(Operators.ConcatenateObject("", My.MyProject.Computer.Registry.GetValue(@"HKEY_CURRENT_USER\SOFTWARE\LANRILOR\XAM2013\" + strctMySubject.sSubjectNameEN, "Select07", "")));
                strctMySubject.b2007 = Conversions.ToBoolean(Interaction.IIf(Operators.CompareString(Str, "", false) != 0, Operators.CompareString("true", Str.ToLower(), false) == 0, false));
                Str = Conversions.ToString(Operators.ConcatenateObject("", My.MyProject.Computer.Registry.GetValue(@"HKEY_CURRENT_USER\SOFTWARE\LANRILOR\XAM2013\" + strctMySubject.sSubjectNameEN, "Select08", "")));
                strctMySubject.b2008 = Conversions.ToBoolean(Interaction.IIf(Operators.CompareString(Str, "", false) != 0, Operators.CompareString("true", Str.ToLower(), false) == 0, false));
                Str = Conversions.ToString(Operators.ConcatenateObject("", My.MyProject.Computer.Registry.GetValue(@"HKEY_CURRENT_USER\SOFTWARE\LANRILOR\XAM2013\" + strctMySubject.sSubjectNameEN, "Select09", "")));
                strctMySubject.b2009 = Conversions.ToBoolean(Interaction.IIf(Operators.CompareString(Str, "", false) != 0, Operators.CompareString("true", Str.ToLower(), false) == 0, false));
                Str = Conversions.ToString(Operators.ConcatenateObject("", My.MyProject.Computer.Registry.GetValue(@"HKEY_CURRENT_USER\SOFTWARE\LANRILOR\XAM2013\" + strctMySubject.sSubjectNameEN, "Select10", "")));
                strctMySubject.b2010 = Conversions.ToBoolean(Interaction.IIf(Operators.CompareString(Str, "", false) != 0, Operators.CompareString("true", Str.ToLower(), false) == 0, false));
                Str = Conversions.ToString(Operators.ConcatenateObject("", My.MyProject.Computer.Registry.GetValue(@"HKEY_CURRENT_USER\SOFTWARE\LANRILOR\XAM2013\" + strctMySubject.sSubjectNameEN, "Select11", "")));
                strctMySubject.b2011 = Conversions.ToBoolean(Interaction.IIf(Operators.CompareString(Str, "", false) != 0, Operators.CompareString("true", Str.ToLower(), false) == 0, false));
                Str = Conversions.ToString(Operators.ConcatenateObject("", My.MyProject.Computer.Registry.GetValue(@"HKEY_CURRENT_USER\SOFTWARE\LANRILOR\XAM2013\" + strctMySubject.sSubjectNameEN, "Select12", "")));
                strctMySubject.b2012 = Conversions.ToBoolean(Interaction.IIf(Operators.CompareString(Str, "", false) != 0, Operators.CompareString("true", Str.ToLower(), false) == 0, false));
                Str = Conversions.ToString(Operators.ConcatenateObject("", My.MyProject.Computer.Registry.GetValue(@"HKEY_CURRENT_USER\SOFTWARE\LANRILOR\XAM2013\" + strctMySubject.sSubjectNameEN, "Select13", "")));
                strctMySubject.b2013 = Conversions.ToBoolean(Interaction.IIf(Operators.CompareString(Str, "", false) != 0, Operators.CompareString("true", Str.ToLower(), false) == 0, false));
                Str = Conversions.ToString(Operators.ConcatenateObject("", My.MyProject.Computer.Registry.GetValue(@"HKEY_CURRENT_USER\SOFTWARE\LANRILOR\XAM2013\" + strctMySubject.sSubjectNameEN, "TestMakeOption", "")));
                // Empty or missing text falls back to the default ("Auto" here, "yes" for
                // TestMakeRecord below); stored text is kept without any check.
                strctMySubject.sTestMakeOption = Conversions.ToString(Interaction.IIf(Operators.CompareString(Str, "", false) != 0, Str, "Auto"));
                Str = Conversions.ToString(Operators.ConcatenateObject("", My.MyProject.Computer.Registry.GetValue(@"HKEY_CURRENT_USER\SOFTWARE\LANRILOR\XAM2013\" + strctMySubject.sSubjectNameEN, "TestMakeRecord", "")));
                strctMySubject.sTestMakeHistory = Conversions.ToString(Interaction.IIf(Operators.CompareString(Str, "", false) != 0, Str, "yes"));
                Str = Conversions.ToString(Operators.ConcatenateObject("", My.MyProject.Computer.Registry.GetValue(@"HKEY_CURRENT_USER\SOFTWARE\LANRILOR\XAM2013\" + strctMySubject.sSubjectNameEN, "TestMondaiOrder", "")));
                // Val reads the leading number and ToInteger rounds to even: "3abc" gives 3, "2.5"
                // gives 2, "3.5" gives 4, and text with no leading digits gives 0.
                strctMySubject.iTestMakeOrder = Conversions.ToInteger(Interaction.IIf(Operators.CompareString(Str, "", false) != 0, Conversion.Val(Str), 0));
                Str = Conversions.ToString(Operators.ConcatenateObject("", My.MyProject.Computer.Registry.GetValue(@"HKEY_CURRENT_USER\SOFTWARE\LANRILOR\XAM2013\" + strctMySubject.sSubjectNameEN, "TestOutputInfo", "")));
                // The default "11100000" is stored and returned as a string; nothing here checks
                // its length or characters.
                strctMySubject.sTestOutPutInfo = Conversions.ToString(Interaction.IIf(Operators.CompareString(Str, "", false) != 0, Str, "11100000"));
                strctMySubject.sInitWpApp = Conversions.ToString(Operators.ConcatenateObject("", My.MyProject.Computer.Registry.GetValue(@"HKEY_CURRENT_USER\SOFTWARE\LANRILOR\XAM2013\" + strctMySubject.sSubjectNameEN, "WpApp", "")));
                Str = Conversions.ToString(Operators.ConcatenateObject("", My.MyProject.Computer.Registry.GetValue(@"HKEY_CURRENT_USER\SOFTWARE\LANRILOR\XAM2013\" + strctMySubject.sSubjectNameEN, "WebUpdateMode", "")));
                // Same Val rule as TestMondaiOrder, but empty or missing text gives 1.
                strctMySubject.iUpdateMode = Conversions.ToInteger(Interaction.IIf(Operators.CompareString(Str, "", false) != 0, Conversion.Val(Str), 1));
                Str = Conversions.ToString(Operators.ConcatenateObject("", My.MyProject.Computer.Registry.GetValue(@"HKEY_CURRENT_USER\SOFTWARE\LANRILOR\XAM2013\" + strctMySubject.sSubjectNameEN, "WebUpdateFile", "")));
                strctMySubject.sUpdateFile = Conversions.ToString(Interaction.IIf(Operators.CompareString(Str, "", false) != 0, Str, "10011111"));
                Str = Conversions.ToString(Operators.ConcatenateObject("", My.MyProject.Computer.Registry.GetValue(@"HKEY_CURRENT_USER\SOFTWARE\LANRILOR\XAM2013\" + strctMySubject.sSubjectNameEN, "WebUpdateYear", "")));
                // A non-empty value of exactly nine characters is kept; anything else is
                // left-padded with '0' to nine characters, so "12345" gives "000012345" and empty
                // gives "000000000", while a longer value passes through PadLeft unchanged. The &
                // evaluates both sides, which works because Str is never null here.
                strctMySubject.sUpdateYear = Conversions.ToString(Interaction.IIf((Operators.CompareString(Str, "", false) != 0) & (Str.Length == 9), Str, Str.PadLeft(9, '0')));
                // Product details come from the INFO subkey of the machine-wide subject key; a
                // missing value is kept as empty text, and a missing subkey gives null.
                strctMySubject.sCompanyName = Conversions.ToString(My.MyProject.Computer.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\LANRILOR\XAM2013\" + strctMySubject.sSubjectNameEN + @"\INFO", "COMPANYNAME", ""));
                strctMySubject.sProductName = Conversions.ToString(My.MyProject.Computer.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\LANRILOR\XAM2013\" + strctMySubject.sSubjectNameEN + @"\INFO", "ProductName", ""));
                strctMySubject.sProductVersion = Conversions.ToString(My.MyProject.Computer.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\LANRILOR\XAM2013\" + strctMySubject.sSubjectNameEN + @"\INFO", "ProductVersion", ""));
                strctMySubject.sUserName = Conversions.ToString(My.MyProject.Computer.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\LANRILOR\XAM2013\" + strctMySubject.sSubjectNameEN + @"\INFO", "USERNAME", ""));
                strctMySubject.sRegKey = Conversions.ToString(My.MyProject.Computer.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\LANRILOR\XAM2013\" + strctMySubject.sSubjectNameEN + @"\INFO", "REGKEY", ""));
                strctMySubject.sSerialKey = Conversions.ToString(My.MyProject.Computer.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\LANRILOR\XAM2013\" + strctMySubject.sSubjectNameEN + @"\INFO", "SerialNum", ""));
                Str = Conversions.ToString(Operators.ConcatenateObject("", My.MyProject.Computer.Registry.GetValue(@"HKEY_CURRENT_USER\SOFTWARE\LANRILOR\XAM2013\" + strctMySubject.sSubjectNameEN, "UserLevel", "")));
                // An empty or missing UserLevel becomes "normal".
                strctMySubject.sUserLevel = Conversions.ToString(Interaction.IIf(Operators.CompareString(Str, "", false) != 0, Str, "normal"));
                // Text that does not parse as a date, empty text included, throws into the inner
                // catch below.
                Str = Conversions.ToString(My.MyProject.Computer.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\LANRILOR\XAM2013\" + strctMySubject.sSubjectNameEN + @"\INFO", "INSTDATE", ""));
                // The inner try confines a bad install date to this block, so the reads after it
                // still run.
                try
                {
                    strctMySubject.dtInstallDate = Conversions.ToDate(Str);
                }
                catch (Exception exception1)
                {
                    ProjectData.SetProjectError(exception1);
                    // The substitute time is kept in memory even if saving it fails, so this run
                    // goes on with it; only a successful save spares the next start from doing the
                    // same.
                    strctMySubject.dtInstallDate = DateAndTime.Now;
                    // Clear, gather, write, clear: the first clear drops anything gathered earlier
                    // so that only INSTDATE is written, and the last one empties the list after
                    // writing, which SetRegValueUAC does not do itself.
                    SetRegValueUAC(true, true, "", "", "");
                    // Gathers name INSTDATE with the formatted time for the INFO subkey of the
                    // machine-wide subject key; nothing is written yet.
                    SetRegValueUAC(false, true, "INFO", "INSTDATE", Strings.Format(strctMySubject.dtInstallDate, FORMAT_DATETIME));
                    // An empty name makes SetRegValueUAC write everything gathered; false means a
                    // write threw, for example when HKEY_LOCAL_MACHINE is not writable for the
                    // current user.
                    if (!SetRegValueUAC(false, true, "", "", ""))
                    {
                        Interaction.MsgBox("設定内容を保存できませんでした", MsgBoxStyle.Exclamation, MSGTTL_ERR);
                    };

                    SetRegValueUAC(true, true, "", "", "");
                    ProjectData.ClearProjectError();
                }
                Str = Conversions.ToString(Operators.ConcatenateObject("", My.MyProject.Computer.Registry.GetValue(@"HKEY_CURRENT_USER\SOFTWARE\LANRILOR\XAM2013\" + strctMySubject.sSubjectNameEN, "EnableRegDialog", "")));
                // Unlike the Select flags, these two default to true when the value is empty or
                // missing; only a stored value other than "true" in any letter case turns them
                // off.
                strctMySubject.bEnableRegDialog = Conversions.ToBoolean(Interaction.IIf(Operators.CompareString(Str, "", false) != 0, Operators.CompareString("true", Str.ToLower(), false) == 0, true));
                Str = Conversions.ToString(Operators.ConcatenateObject("", My.MyProject.Computer.Registry.GetValue(@"HKEY_CURRENT_USER\SOFTWARE\LANRILOR\XAM2013\" + strctMySubject.sSubjectNameEN, "EnableNendoDialog", "")));
                strctMySubject.bEnableNendoDialog = Conversions.ToBoolean(Interaction.IIf(Operators.CompareString(Str, "", false) != 0, Operators.CompareString("true", Str.ToLower(), false) == 0, true));
            }
            catch (Exception exception2)
            {
                // Reports the first failure with its Err number and message; fields not yet read
                // keep their startup defaults.
                ProjectData.SetProjectError(exception2);
                Interaction.MsgBox("(ReadRegistry)エラー：" + Conversions.ToString(Information.Err().Number) + "\r\n" + Information.Err().Description, MsgBoxStyle.OkOnly, null);
                ProjectData.ClearProjectError();
            }
        }

        // Under UAC a write to HKLM needs elevation, so values are gathered and then written at once.
        // bClear empties the gathered values; a name gathers one; an empty name writes them all (Mono has no UAC: directly).
        internal static bool SetRegValueUAC(bool bClear, bool bLocalMachine, string sSubKey, string sName, string sValue)
        {
            // A clear ignores every other argument and always returns true.
            if (bClear)
            {
                m_RegValues.Clear();
                return true;
            }
            // A non-empty name only records the value, under HKEY_LOCAL_MACHINE or
            // HKEY_CURRENT_USER depending on bLocalMachine. The key path ends with sSubjectNameEN,
            // followed by a backslash and sSubKey when sSubKey is not empty, so "INFO" appends
            // \INFO.
            if (Operators.CompareString(sName, "", false) != 0)
            {
                string sKey = Conversions.ToString(Interaction.IIf(bLocalMachine, "HKEY_LOCAL_MACHINE", "HKEY_CURRENT_USER")) + @"\SOFTWARE\LANRILOR\XAM2013\" + strctMySubject.sSubjectNameEN;
                // Duplicates are not merged: each entry is written in gathered order, so a later
                // value for the same key and name wins.
                m_RegValues.Add(new string[] { sKey + Conversions.ToString(Interaction.IIf(Operators.CompareString(sSubKey, "", false) != 0, @"\" + sSubKey, "")), sName, sValue });
                return true;
            }
            try
            {
                // Writes the entries in gathered order; Registry.SetValue creates missing keys and
                // stores each string as a string value. The list is not cleared afterwards, so
                // callers clear it themselves, and an empty list returns true with nothing
                // written.
                foreach (string[] RegValue in m_RegValues)
                {
                    My.MyProject.Computer.Registry.SetValue(RegValue[0], RegValue[1], RegValue[2]);
                }
                return true;
            }
            catch (Exception exception1)
            {
                ProjectData.SetProjectError(exception1);
                // The exception is dropped; entries written before the failing one stay in the
                // registry, and the caller learns only false.
                ProjectData.ClearProjectError();
                return false;
            }
        }

        // Copies the recorded test results (TestResult.csv in the database folder) to sFileName.
        internal static void ExportTestResult(string sFileName)
        {
            // The third argument replaces an existing file at the destination; a missing source or
            // folder throws to the caller, and with an empty sDatabaseDir the source is
            // TestResult.csv relative to the current directory.
            System.IO.File.Copy(System.IO.Path.Combine(strctMySubject.sDatabaseDir, "TestResult.csv"), sFileName, true);
        }
    }
}
