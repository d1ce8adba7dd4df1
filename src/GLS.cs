using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Collections.Generic;

namespace Judoom
{
    /// <summary>
    /// Stateless helpers for files, folders, text and counting. Nothing is kept between calls.
    /// </summary>
    public static class GLS
    {
        // The colours we support
        public const string SKIN_CLASSIC_SEVEN = "Classic Seven";
        public const string SKIN_DEVEXPRESS_STYLE = "DevExpress Style";
        public const string SKIN_DEVEXPRESS_DARK_STYLE = "DevExpress Dark Style";
        public const string SKIN_DEVEXPRESS_DESIGN = "DevExpress Design";
        public const string SKIN_OFFICE_2010_BLUE = "Office 2010 Blue";
        public const string SKIN_OFFICE_2010_BLACK = "Office 2010 Black";
        public const string SKIN_OFFICE_2010_SILVER = "Office 2010 Silver";
        public const string SKIN_OFFICE_2013 = "Office 2013";

        // Default config files
        public const string m_sSettingsFile = "settings.dat";
        public const string m_sRibbonXML = "rb.xml";
        public const string m_sTree1 = "tree1.txt";
        public const string m_sTree2 = "tree2.txt";
        public const string m_sTree3 = "tree3.txt";
        public const string m_sTree4 = "tree4.txt";
        public const string m_sDefaultFont = "Calibri";
        public const int m_nDefaultWordsPerPage = 280;

        // Website URLs
        public const string m_sJudoomWebsite = "http://www.product.example/";
        public const string m_sJudoomHelp = "http://www.product.example/help.html";
        public const string m_sPageFour = "http://www.writing-tools.example/";
        public const string m_sSmartEdit = "http://www.editor-tools.example/";
        public const string m_sElvaTra = "http://www.vendor.example/";

        // Versioning
        public const double m_VersionNumber = 1.101; // does not include build num
        public const string m_sCopyright = "2013";

        // Open url
        public static void OpenURL(string sURL)
        {
            // The tag is added as a query string to every URL opened here.
            sURL += "?jdm"; // for usage statistics
            // Process.Start hands the URL or document path to the shell, which opens it in the
            // registered default program.
            System.Diagnostics.Process.Start(sURL);
        }

        // Open file in main app
        public static void OpenFileInApp(string sFile)
        {
            System.Diagnostics.Process.Start(sFile);
        }

        // Get an OS folder name 
        public static string GetOsFolder(OS_FOLDERS folderType)
        {
            string sFolder;

            // The MY_DOCUMENTS path has no trailing separator, while the other two end in one. Any
            // other enum value falls through to the application-data branch. None of these folders
            // is created here.
            if (folderType == OS_FOLDERS.MY_DOCUMENTS)
            {
                sFolder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            }
            else if (folderType == OS_FOLDERS.MY_DOCS_JUDOOM)
            {
                sFolder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
                sFolder += "\\Judoom" + "\\";
            }
            else
            {
                sFolder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
                sFolder += "\\Sample Vendor" + "\\Judoom" + "\\";
            }

            return sFolder;
        }

        // See if the folder passed in is a special folder
        public static bool IsSpecialFolder(string sFolder)
        {
            bool bIsSpecial = false;

            // This is an exact, case-sensitive string match, so a trailing backslash or a
            // different letter case does not match.
            if (sFolder == System.Environment.GetFolderPath(System.Environment.SpecialFolder.AdminTools)
                || sFolder == System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData)
                || sFolder == System.Environment.GetFolderPath(System.Environment.SpecialFolder.CDBurning)
                || sFolder == System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonAdminTools)
                || sFolder == System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData)
                || sFolder == System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonDesktopDirectory)
                || sFolder == System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonDocuments)
                || sFolder == System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonMusic)
                || sFolder == System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonOemLinks)
                || sFolder == System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonPictures)
                || sFolder == System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonProgramFiles)
                || sFolder == System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonProgramFilesX86)
                || sFolder == System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonPrograms)
                || sFolder == System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonStartMenu)
                || sFolder == System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonStartup)
                || sFolder == System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonTemplates)
                || sFolder == System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonVideos)
                || sFolder == System.Environment.GetFolderPath(System.Environment.SpecialFolder.Cookies)
                || sFolder == System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop)
                || sFolder == System.Environment.GetFolderPath(System.Environment.SpecialFolder.DesktopDirectory)
                || sFolder == System.Environment.GetFolderPath(System.Environment.SpecialFolder.Favorites)
                || sFolder == System.Environment.GetFolderPath(System.Environment.SpecialFolder.Fonts)
                || sFolder == System.Environment.GetFolderPath(System.Environment.SpecialFolder.History)
                || sFolder == System.Environment.GetFolderPath(System.Environment.SpecialFolder.InternetCache)
                || sFolder == System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData)
                || sFolder == System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalizedResources)
                || sFolder == System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyComputer)
                || sFolder == System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal)
                || sFolder == System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyMusic)
                || sFolder == System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyPictures)
                || sFolder == System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyVideos)
                || sFolder == System.Environment.GetFolderPath(System.Environment.SpecialFolder.NetworkShortcuts)
                || sFolder == System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal)
                || sFolder == System.Environment.GetFolderPath(System.Environment.SpecialFolder.PrinterShortcuts)
                || sFolder == System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFiles)
                || sFolder == System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFilesX86)
                || sFolder == System.Environment.GetFolderPath(System.Environment.SpecialFolder.Programs)
                || sFolder == System.Environment.GetFolderPath(System.Environment.SpecialFolder.Recent)
                || sFolder == System.Environment.GetFolderPath(System.Environment.SpecialFolder.Resources)
                || sFolder == System.Environment.GetFolderPath(System.Environment.SpecialFolder.SendTo)
                || sFolder == System.Environment.GetFolderPath(System.Environment.SpecialFolder.StartMenu)
                || sFolder == System.Environment.GetFolderPath(System.Environment.SpecialFolder.Startup)
                || sFolder == System.Environment.GetFolderPath(System.Environment.SpecialFolder.System)
                || sFolder == System.Environment.GetFolderPath(System.Environment.SpecialFolder.SystemX86)
                || sFolder == System.Environment.GetFolderPath(System.Environment.SpecialFolder.Templates)
                || sFolder == System.Environment.GetFolderPath(System.Environment.SpecialFolder.UserProfile)
                || sFolder == System.Environment.GetFolderPath(System.Environment.SpecialFolder.Windows)
                )
            {
                bIsSpecial = true;
            }

            return bIsSpecial;
        }

        // Get executable folder
        public static string GetExeFolder()
        {
            return Path.GetDirectoryName(Application.ExecutablePath);
        }

        // Copy one file to another
        public static bool CopyFile(string sFrom, string sTo, bool bOverWrite = true)
        {
            bool bResult = false;

            if (File.Exists(sFrom) == true)
            {
                try
                {
                    // With overwriting off, File.Copy throws if sTo already exists, and the catch
                    // turns that into false.
                    if (bOverWrite == true)
                    {
                        File.Copy(sFrom, sTo, bOverWrite);
                    }
                    else
                    {
                        File.Copy(sFrom, sTo);
                    }
                    // Success is checked by the target existing after the copy, not only by the
                    // absence of an exception.
                    bResult = File.Exists(sTo);
                }
                catch 
                {
                    bResult = false;
                }
            }

            return bResult;
        }

        // Copy contents of one folder to another
        public static bool CopyFolderContents(string sFrom, string sTo, bool bOverWrite = true)
        {
            bool bResult = true;

            if (Directory.Exists(sFrom) == true)
            {
                // Only files directly in sFrom are copied; subfolders are not entered. sTo must
                // already exist, or every copy throws and the result is false.
                String[] aryFiles = Directory.GetFiles(sFrom);
                String sOneFile;
                String sTarget;

                foreach (string sLoop in aryFiles)
                {
                    sOneFile = Path.GetFileName(sLoop);
                    sTarget = Path.Combine(sTo, sOneFile);
                    try
                    {
                        // When not overwriting, existing targets are skipped and not counted as
                        // failures. One failing file does not stop the others, but it makes the
                        // result false.
                        if (bOverWrite == true || !File.Exists(sTarget))
                        {
                            File.Copy(sLoop, sTarget, bOverWrite);
                        }
                    }
                    catch
                    {
                        bResult = false;
                    }
                }
            }
            else
            {
                bResult = false;
            }

            return bResult;
        }

        // Get the current year/month/date as an int
        public static long GetCurrentDateAsInt()
        {
            DateTime dt = DateTime.Now;
            // Month and day are zero-padded so later dates always give larger numbers. 5 March
            // 2013 gives "20130305", which parses to 20130305. Without padding, 1 November and 11
            // January of the same year would both give 2013111.
            string sResult = string.Format("{0}{1}{2}", dt.Year, dt.Month.ToString("00"), dt.Day.ToString("00"));
            long lResult = Int64.Parse(sResult);
            return lResult;
        }

        // Load the passed in list with the contents of the passed in filename
        public static void LoadFile(List<string> list, string sFile)
        {
            // The list is cleared even when the file is missing, so a missing file leaves it
            // empty.
            list.Clear();
            if (File.Exists(sFile) == true)
            {
                // Encoding.Default is the system ANSI code page. Files read here must be written
                // with the same encoding, as WriteFile and CreateFileWithContents do.
                using (StreamReader rdr = new StreamReader(sFile, Encoding.Default))
                {
                    while (rdr.Peek() >= 0)
                    {
                        string sLine = rdr.ReadLine();
                        list.Add(sLine);
                    }
                }
            }
        }

        // Get the file type from the file extension
        public static FILE_TYPE GetFileType(string sFile)
        {
            FILE_TYPE iResult = FILE_TYPE.FILE_OTHER;

            // The match ignores case, so ".RTF" is treated as ".rtf". Any other extension, or
            // none, gives FILE_OTHER.
            string sExt = Path.GetExtension(sFile).ToLower();

            if (sExt == ".rtf")
            {
                iResult = FILE_TYPE.FILE_RTF;
            }
            else if (sExt == ".txt")
            {
                iResult = FILE_TYPE.FILE_TEXT;
            }
            else if (sExt == ".docx")
            {
                iResult = FILE_TYPE.FILE_DOCX;
            }
            else if (sExt == ".doc")
            {
                iResult = FILE_TYPE.FILE_DOC;
            }
            else if (sExt == ".odt")
            {
                iResult = FILE_TYPE.FILE_ODT;
            }

            return iResult;
        }

        // See id the file is an image file
        public static bool FileIsImage(string sFile)
        {
            string sExt = Path.GetExtension(sFile).ToLower();
            if (sExt == ".png" || sExt == ".jpg" || sExt == ".gif" 
                || sExt == ".bmp" || sExt == ".jpeg")
            {
                return true;
            }
            return false;
        }

        // Convert string list into a string
        public static string GetStringlistAsString(List<string> list, string sDelim)
        {
            string sResult = "";
            for (int i = 0; i < list.Count; i++)
            {
                // Every item, including the last, is followed by sDelim: ["a","b"] with "," gives
                // "a,b,".
                sResult += list[i] + sDelim;
            }
            return sResult;
        }

        // Save passed in list into a file
        public static void WriteFile(List<string> list, string sFile)
        {
            // The second argument false means an existing file is replaced, not appended to.
            StreamWriter writer = new StreamWriter(sFile, false, Encoding.Default);
            try
            {
                foreach (string sLine in list)
                {
                    writer.WriteLine(sLine);
                }
            }
            finally
            {
                writer.Close();
            }
        }

        // Create a file with passed in exact contents
        public static void CreateFileWithContents(string sFileName, string sContents)
        {
            string sFolder = Path.GetDirectoryName(sFileName);
            // If the folder does not exist, nothing is written and no error is raised. WriteLine
            // adds a line break after sContents.
            if (Directory.Exists(sFolder) == true)
            {
                StreamWriter writer = new StreamWriter(sFileName, false, Encoding.Default); 
                try
                {
                    writer.WriteLine(sContents);
                }
                finally
                {
                    writer.Close();
                }
            }
        }

        // Get the number of chars in the passed in text, not counting line breaks and tabs
        public static int GetCharCount(string sText)
        {
            // Only CR, LF, tab, vertical tab and form feed are dropped; spaces still count.
            // Example: "ab\r\ncd\t" has length 7 and gives 4.
            sText = sText.Replace("\r", "");
            sText = sText.Replace("\n", "");
            sText = sText.Replace("\t", "");
            sText = sText.Replace("\v", ""); // vertical tab
            sText = sText.Replace("\f", ""); // form feed
            return sText.Length;
        }

        // See if this ch is a space-like character
        public static bool IsSpace(char ch)
        {
            // Covers space, tab, line feed, vertical tab, form feed and carriage return. Any other
            // character, including a non-breaking space, counts as part of a word.
            if (ch == ' ' || ch == '\t' || ch == '\n' || ch == '\v' || ch == '\f' || ch == '\r')
            {
                return true;
            }

            return false;
        }

        // Get the number of words in the passed in text
        public static int WordCount(string sText)
        {
            int nCount = 0;

            // Assume a space before the text start, so leading spaces end no word
            // What I want to arrive at is a count of the number of 
            // transition from space char to non-space char.
            char chLast = ' ';
            int i;

            // A word is counted when a space-like character follows a non-space one, so each word
            // is counted where it ends. Example: "ab  cd" counts once at index 2, not at index 3
            // because that follows a space, and once more for the trailing "cd" below, giving 2.
            for (i = 0; i < sText.Length; i++)
            {
                char ch = sText[i];

                // Is this a space char?
                if (IsSpace(ch))
                {
                    // Yes, did we arrive here from a non space char?
                    if (!IsSpace(chLast))
                    {
                        // Yes, means we found a newly ending word
                        nCount++;
                    }
                }

                // Remember the char we just read in
                chLast = ch;
            }

            if (i > 0 && !IsSpace(chLast))
            {
                // Be sure to count the last word even if no 
                // space follows it at the end of the text.
                nCount++;
            }

            return nCount;
        }

        // Compare the two strings, both upper and lower cases
        public static bool StringsEqual(string s1, String s2)
        {
            // ToUpper uses the current culture. A null on either side throws.
            return s1.ToUpper() == s2.ToUpper();
        }

        // Compare the two strings, with the first being Starts with the second
        public static bool StartsWith(string sLine, string sStart)
        {
            // The match is ordinal and only at index 0. An empty sStart always matches.
            if (sLine.IndexOf(sStart, StringComparison.Ordinal) == 0)
            {
                return true;
            }
            return false;
        }

        // See if s2 in within s1
        public static bool StringContains(string sText, string sFind, bool bCaseSensitive = false)
        {
            if (bCaseSensitive == true)
            {
                return (sText.IndexOf(sFind, StringComparison.Ordinal) != -1);
            }
            else
            {
                return (sText.ToUpper().IndexOf(sFind.ToUpper(), StringComparison.Ordinal) != -1);
            }
        }

        // Get that part of a string that exists before the passed in string
        public static string GetBefore(string s, string sDelim)
        {
            // GetBefore returns "" both when sDelim is missing and when it is found at the very
            // start.
            int n = s.IndexOf(sDelim);
            if (n != -1)
            {
                return s.Substring(0, n);
            }
            return "";
        }

        // Get that part of a string that exists after the passed in string
        public static string GetAfter(string s, string sDelim)
        {
            int n = s.IndexOf(sDelim);
            if (n != -1)
            {
                // Example: GetAfter("key=value", "=") gives "value". If sDelim is missing, the
                // result is "".
                return s.Substring(n + sDelim.Length);
            }
            return "";
        }

        // Convert string to an int (or return the passed in default on failure)
        public static int StrToIntDef(string s, int nDefault = -1)
        {
            try
            {
                // int.Parse throws on null, empty, non-numeric or out-of-range text, and every
                // such case returns nDefault. With the default of -1, a parsed "-1" cannot be told
                // apart from a failure.
                int nResult = int.Parse(s);
                return nResult;
            }
            catch
            {
                return nDefault;
            }
        }

        // Get a folder name that is unique for the passed-in folder name
        public static string GetNextFolderName(string sFileName)
        {
            // For each number
            for (int i = 1; i < 10000; i++)
            {
                // Try this one on for size
                string sResult = sFileName + i.ToString();

                // If file doesn't exist, then we found one
                if (Directory.Exists(sResult) == false)
                {
                    // The number is appended with no separator: a name ending in "New" tries
                    // "New1", then "New2", up to 9999. Only folders are checked, not files of the
                    // same name.
                    return sResult;
                }
            }

            // This is here only to avoid empty string return
            return sFileName;
        }

    }
}
