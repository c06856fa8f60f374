/*
 * Tests the Xam13H_S program through its registry settings, startup and result export. Most tests
 * call UseNewSubject to give the shared static mdlCommon.strctMySubject a unique subject name, so
 * the registry keys they write belong to that test alone. They then run the non-public
 * ReadRegistry through reflection, check the static fields it fills, and delete both subject keys
 * in a finally block. One test starts the built program under mono instead and checks the registry
 * file and window it produces.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using Microsoft.Win32;
using Xunit;

namespace Xam13H_S.Tests
{
    // ReadRegistry works on mdlCommon's static fields: the tests of one class run one after another.
    public class JobTests
    {
        private const string Root = @"SOFTWARE\LANRILOR\XAM2013\";

        /// <summary>
        /// Replaces the whole SubjectInfo, so no value loaded by an earlier test carries over; the
        /// returned name is later passed to RemoveKeys.
        /// </summary>
        private static string UseNewSubject()
        {
            mdlCommon.strctMySubject = new mdlCommon.SubjectInfo { sSubjectNameEN = "Test" + Guid.NewGuid().ToString("N") };
            return mdlCommon.strctMySubject.sSubjectNameEN;
        }

        private static void ReadRegistry()
        {
            // GetMethod returns null if the method is renamed or made public, and the test then
            // fails with a NullReferenceException.
            typeof(mdlCommon).GetMethod("ReadRegistry", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
        }

        private static void RemoveKeys(string subject)
        {
            // Passing false means a missing key is not an error, so cleanup still works when a
            // test fails before writing anything.
            Registry.LocalMachine.DeleteSubKeyTree(Root + subject, false);
            Registry.CurrentUser.DeleteSubKeyTree(Root + subject, false);
        }

        [Fact]
        public void StartWritesInstallDateAndOpensMainWindow()
        {
            // MONO_REGISTRY_PATH sends the program's registry writes into this new temp folder as
            // files, away from the real registry.
            string registry = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            string values = Path.Combine(registry, "LocalMachine", "software", "lanrilor", "xam2013", "xam13h", "info", "values.xml");
            ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Xam13H_S.exe") + "\"") { UseShellExecute = false };
            start.EnvironmentVariables["MONO_REGISTRY_PATH"] = registry;
            using (Process program = Process.Start(start))
            {
                try
                {
                    // Mono writes its registry files a few seconds after a change.
                    for (int i = 0; i < 60 && !File.Exists(values); i++) Thread.Sleep(500);
                    // If polling ran out after 60 × 500 ms = 30 s without the file, ReadAllText
                    // throws and the test fails.
                    Assert.Contains("name=\"INSTDATE\"", File.ReadAllText(values));
                    Assert.False(program.HasExited);
                    // xwininfo lists the windows on the X display, so this check needs a running
                    // display server.
                    ProcessStartInfo list = new ProcessStartInfo("xwininfo", "-root -tree") { UseShellExecute = false, RedirectStandardOutput = true };
                    using (Process windows = Process.Start(list))
                    {
                        Assert.Contains("\"Xam13H_S\"", windows.StandardOutput.ReadToEnd());
                    }
                }
                finally
                {
                    // Killing the program first keeps it from writing into the folder while the
                    // folder is deleted.
                    if (!program.HasExited) program.Kill();
                    if (Directory.Exists(registry)) Directory.Delete(registry, true);
                }
            }
        }

        [Fact]
        public void ReadRegistryLoadsSettingsAndDefaults()
        {
            string subject = UseNewSubject();
            // This path is never created, which shows that DataDir entries are returned as stored
            // even when the folder is missing.
            string missing = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            string hklm = @"HKEY_LOCAL_MACHINE\" + Root + subject, hkcu = @"HKEY_CURRENT_USER\" + Root + subject;
            try
            {
                Registry.SetValue(hklm, "DatabaseDir", @"D:\XAM\DB");
                Registry.SetValue(hklm, "TempDir", @"C:\Temp");
                Registry.SetValue(hklm, "DataDir00", Path.GetTempPath());
                Registry.SetValue(hklm, "DataDir05", missing);
                Registry.SetValue(hklm + @"\INFO", "ProductName", "XAM2013");
                Registry.SetValue(hkcu, "Select03", "True");
                // "3x" still produces iTestMakeOrder 3, as asserted below.
                Registry.SetValue(hkcu, "TestMondaiOrder", "3x");
                Registry.SetValue(hkcu, "EnableRegDialog", "false");
                // Both flags are reset so that the asserts show ReadRegistry setting
                // pb_bRefNone2005 to true while leaving pb_bRefNone2000 false.
                mdlCommon.pb_bRefNone2000 = mdlCommon.pb_bRefNone2005 = false;
                ReadRegistry();
                mdlCommon.SubjectInfo s = mdlCommon.strctMySubject;
                // sInitTempDrive comes out as "C" from TempDir "C:\Temp", and sDataDir[13], which
                // was never written, reads as "".
                Assert.Equal(new object[] { @"D:\XAM\DB", @"C:\Temp", "C", "XAM2013", Path.GetTempPath(), missing, "" },
                    new object[] { s.sDatabaseDir, s.sInitTempDir, s.sInitTempDrive, s.sProductName, s.sDataDir[0], s.sDataDir[5], s.sDataDir[13] });
                Assert.Equal(new[] { false, true }, new[] { mdlCommon.pb_bRefNone2000, mdlCommon.pb_bRefNone2005 });
                // Values not written to the registry must come back as these defaults, such as
                // bEnableNendoDialog true and b2002 false.
                Assert.Equal(new[] { false, true, false, false, true }, new[] { s.b2002, s.b2003, s.bEnableRegDialog, mdlCommon.pb_bRefNone2013, s.bEnableNendoDialog });
                Assert.Equal(new[] { 3, 1 }, new[] { s.iTestMakeOrder, s.iUpdateMode });
                Assert.Equal(new[] { "Normal", "Auto", "yes", "11100000", "10011111", "000000000", "normal" },
                    new[] { s.sZenbunKensakuPreView, s.sTestMakeOption, s.sTestMakeHistory, s.sTestOutPutInfo, s.sUpdateFile, s.sUpdateYear, s.sUserLevel });
            }
            finally
            {
                RemoveKeys(subject);
            }
        }

        [Fact]
        public void ReadRegistryRecordsInstallDateOnce()
        {
            string subject = UseNewSubject();
            string info = @"HKEY_LOCAL_MACHINE\" + Root + subject + @"\INFO";
            try
            {
                // A null entry means no INSTDATE value exists; the second entry cannot be parsed
                // as a date. In both cases the install date must become the current time and be
                // written back.
                foreach (string absent in new[] { null, "not a date" })
                {
                    if (absent != null) Registry.SetValue(info, "INSTDATE", absent);
                    ReadRegistry();
                    Assert.InRange(mdlCommon.strctMySubject.dtInstallDate, DateTime.Now.AddMinutes(-1), DateTime.Now);
                    Assert.Equal(mdlCommon.strctMySubject.dtInstallDate.ToString(mdlCommon.FORMAT_DATETIME), Registry.GetValue(info, "INSTDATE", null));
                }
                // A valid stored date is parsed as it is, and the registry value stays unchanged.
                Registry.SetValue(info, "INSTDATE", "2013/04/01 09:30:00");
                ReadRegistry();
                Assert.Equal(new DateTime(2013, 4, 1, 9, 30, 0), mdlCommon.strctMySubject.dtInstallDate);
                Assert.Equal("2013/04/01 09:30:00", Registry.GetValue(info, "INSTDATE", null));
            }
            finally
            {
                RemoveKeys(subject);
            }
        }

        [Fact]
        public void ExportTestResultCopiesTheRecordedResults()
        {
            string subject = UseNewSubject();
            string database = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), subject)).FullName;
            string target = Path.Combine(database, "export.csv");
            try
            {
                Registry.SetValue(@"HKEY_LOCAL_MACHINE\" + Root + subject, "DatabaseDir", database);
                ReadRegistry();
                // With no TestResult.csv in DatabaseDir, the export throws and does not create the
                // target.
                Assert.Throws<FileNotFoundException>(() => mdlCommon.ExportTestResult(target));
                Assert.False(File.Exists(target));
                // The export is compared byte for byte, so the UTF-8 Japanese header must be
                // copied without any change to its encoding.
                byte[] results = System.Text.Encoding.UTF8.GetBytes("日付,点数\r\n2013/04/01,80\r\n");
                File.WriteAllBytes(Path.Combine(database, "TestResult.csv"), results);
                // The existing target must be fully replaced, not appended to.
                File.WriteAllText(target, "older export");
                mdlCommon.ExportTestResult(target);
                Assert.Equal(results, File.ReadAllBytes(target));
            }
            finally
            {
                RemoveKeys(subject);
                Directory.Delete(database, true);
            }
        }
    }
}
