/*
 * Checks that AppSettings writes its public fields to the settings file and reads them back
 * unchanged, that a missing file leaves the defaults and clears m_bSettings, and that an
 * out-of-range default file type is replaced by 1. Every test here reads and writes the one
 * settings file in the working folder, so each deletes it once it has read. The Settings
 * collection runs these tests one at a time with MainFormTests, which deletes the same file in its
 * Reset.
 */
using System.Collections.Generic;
using System.IO;
using Xunit;

namespace Judoom.Tests
{
    // HOME and XDG_CONFIG_HOME point at a throwaway folder (tests/run), so settings.dat is the
    // tests' own.
    [Collection("Settings")]
    public class AppSettingsTests
    {
        /// <summary>
        /// The path is built from a fresh instance's working folder plus GLS.m_sSettingsFile. The
        /// tests treat it as the file SaveSettings writes and ReadSettings reads.
        /// </summary>
        private static string SettingsFile()
        {
            return new AppSettings().m_sWorkingFolder + GLS.m_sSettingsFile;
        }

        [Fact]
        public void SavedSettingsReadBackInAFreshInstance()
        {
            AppSettings saved = new AppSettings
            {
                m_nTop = 11, m_nLeft = 12, m_nWidth = 913, m_nHeight = 714, m_nPanelWidth = 215,
                m_nDefaultFileType = 3, m_bMaximised = true, m_bShowFilePanel = false,
                m_bEmDashHandler = false, m_bSmartQuotes = false, m_bOpenLastDocument = false,
                m_bLargeIcons = true, m_bFileTree = false, m_bDocsTree = false,
                m_bProject1Tree = false, m_bProject2Tree = false, m_bPrintLayout = false,
                m_bFileExtensions = true, m_sDefaultFont = "Serif", m_nDefaultFontSize = 14,
                m_nSelectedFileTab = 2, m_sProject1Name = "P1", m_sProject2Name = "P2",
                m_sProject1Folder = "/f1", m_sProject2Folder = "/f2", m_sLastDoc = "/d/last.rtf",
                m_sRtfFilesFolder = "/d/open", m_sSaveToFolder = "/d/save",
                m_sCurrentProjectFolder = "/d/project"
            };
            saved.SaveSettings();

            AppSettings read = new AppSettings();
            read.ReadSettings();
            File.Delete(SettingsFile());

            Assert.True(read.m_bSettings);
            // Every public field is compared, including those the initializer leaves at their
            // defaults, so reading back must not change any field at all. A field that is not
            // saved passes only while this test leaves it at its default.
            foreach (var field in typeof(AppSettings).GetFields())
                Assert.Equal(field.GetValue(saved), field.GetValue(read));
        }

        [Fact]
        public void WithoutSettingsFileTheDefaultsStay()
        {
            // The file is deleted first so that nothing written by an earlier test or run is read.
            File.Delete(SettingsFile());
            AppSettings read = new AppSettings();
            read.ReadSettings();

            Assert.False(read.m_bSettings);
            Assert.Equal(800, read.m_nWidth);
            Assert.Equal(1, read.m_nDefaultFileType);
            // When there are no settings, the save-to folder starts out as the folder that files
            // are opened from.
            Assert.Equal(read.m_sRtfFilesFolder, read.m_sSaveToFolder);
        }

        [Theory]
        [InlineData("5")]
        [InlineData("0")]
        [InlineData("odt")]
        public void DefaultFileTypeOutsideOneToFourFallsBackToRtf(string value)
        {
            // The file also holds a Top line, yet the assertions below expect m_nTop to keep 10
            // rather than take 99.
            GLS.WriteFile(new List<string> { "defaultfiletype=" + value, "Top=99" }, SettingsFile());
            AppSettings read = new AppSettings();
            read.ReadSettings();
            File.Delete(SettingsFile());

            Assert.Equal(1, read.m_nDefaultFileType);
            Assert.Equal(10, read.m_nTop);
        }

        [Theory]
        [InlineData(1, ".rtf", 1)]
        [InlineData(2, ".docx", 2)]
        [InlineData(3, ".odt", 4)]
        [InlineData(4, ".txt", 5)]
        public void DefaultExtensionAndFilterFollowTheType(int type, string extension, int filter)
        {
            AppSettings settings = new AppSettings { m_nDefaultFileType = type };
            Assert.Equal(extension, settings.DefaultFileExtension);
            Assert.Equal(filter, settings.DefaultFileFilter);
        }
    }
}
