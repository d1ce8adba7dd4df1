/*
 * Holds the editor's window layout, panel, project and file preferences in public fields, which
 * the constructor fills with defaults. SaveSettings writes every field as a key=value line to a
 * settings file in the working folder. ReadSettings parses that file back, overwriting only the
 * fields whose keys it finds. Both methods build the file path from m_sWorkingFolder, which the
 * constructor fills and creates on disk, so an instance must be constructed before either is
 * called. The two derived properties turn the stored default file type number into an extension
 * and a file dialog filter index.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Judoom
{
  // ------------------------------------------------------------------------
  public class AppSettings
  {
    /// <summary>
    /// Window geometry is stored as plain integers, and ReadSettings applies no range check to it,
    /// so callers get back whatever number was saved.
    /// </summary>
    public int     m_nTop;
    public int     m_nLeft;
    public int     m_nWidth;
    public int     m_nHeight;
    public int     m_nPanelWidth;
    /// <summary>
    /// This folder is saved and read under the key lastfilefolder rather than a key that follows
    /// its field name.
    /// </summary>
    public string  m_sRtfFilesFolder;
    public string  m_sSaveToFolder;
    public string  m_sCurrentProjectFolder;
    public string  m_sWorkingFolder;
    public string  m_sExeFolder;
    public string  m_sLastDoc;
    public string  m_sDefaultFont;
    public int     m_nDefaultFontSize;
    public bool    m_bShowFilePanel;
    public bool    m_bMaximised;
    public bool    m_bPrintLayout;
    public int     m_nSelectedFileTab;
    public string  m_sProject1Name;
    public string  m_sProject1Folder;
    public string  m_sProject2Name;
    public string  m_sProject2Folder;
    public bool    m_bOpenLastDocument;
    public bool    m_bSmartQuotes;
    public bool    m_bEmDashHandler;
    public bool    m_bLargeIcons;
    public bool    m_bFileTree;
    public bool    m_bDocsTree;
    public bool    m_bProject1Tree;
    public bool    m_bProject2Tree;
    public bool    m_bFileExtensions;
    public int     m_nDefaultFileType;   // rtf by default
    /// <summary>
    /// Only ReadSettings changes this flag, setting it to false when no settings file exists, so it
    /// stays true otherwise.
    /// </summary>
    public bool    m_bSettings = true;

    public string DefaultFileExtension
    {
      get
      {
        // Any type number outside 2 to 4 falls through to .rtf; for example, type 2 gives .docx
        // and type 3 gives .odt.
        if (m_nDefaultFileType == 4)
          return ".txt";
        else if (m_nDefaultFileType == 3)
          return ".odt";
        else if (m_nDefaultFileType == 2)
          return ".docx";
        else
          return ".rtf";
      }
    }

    public int DefaultFileFilter
    {
      get
      {
        // Uses the same type numbers as DefaultFileExtension, so type 4 pairs .txt with filter 5,
        // type 3 pairs .odt with filter 4, type 2 pairs .docx with filter 2, and anything else
        // gives 1.
        if (m_nDefaultFileType == 4)
          return 5;
        else if (m_nDefaultFileType == 3)
          return 4;    // file filter ODT (Open document file format)
        else if (m_nDefaultFileType == 2)
          return 2;   // file filter docx (Microsoft Word document)
        else
          return 1;   // file filter RTF (Rich text format)
      }
    }

    // ----------------------------------------------------------------------
    public AppSettings()
    {
      m_nTop       = 10;
      m_nLeft      = 10;
      m_nWidth     = 800;
      m_nHeight    = 600;
      m_nPanelWidth = 260;
      m_bSmartQuotes = true;
      m_bEmDashHandler = true;
      m_bShowFilePanel = true;
      m_bMaximised = false;
      m_nSelectedFileTab = 0;
      m_sProject1Name    = "";
      m_sProject2Name    = "";
      m_sProject1Folder  = "";
      m_sProject2Folder  = "";
      m_sLastDoc         = "";
      m_sDefaultFont     = GLS.m_sDefaultFont;
      m_nDefaultFontSize = 11;
      m_bPrintLayout     = true;
      m_bFileExtensions = false;
      m_bOpenLastDocument = true;
      m_bLargeIcons = false;
      m_bFileTree   = true;
      m_bDocsTree   = true;
      m_bProject1Tree = true;
      m_bProject2Tree = true;
      m_nDefaultFileType = 1;  // rtf
      // The save and current project folders copy this value on the next two lines, so it must be
      // assigned first; all three start at the same documents folder.
      m_sRtfFilesFolder      = GLS.GetOsFolder(OS_FOLDERS.MY_DOCUMENTS);
      m_sSaveToFolder        = m_sRtfFilesFolder;
      m_sCurrentProjectFolder = m_sRtfFilesFolder;
      m_sWorkingFolder       = GLS.GetOsFolder(OS_FOLDERS.APP_DATA);
      m_sExeFolder = GLS.GetExeFolder();
      // CreateDirectory does nothing when the folder already exists, and it ensures SaveSettings
      // can later write its file there without a missing-directory error.
      Directory.CreateDirectory(m_sWorkingFolder);
    }

    // ----------------------------------------------------------------------
    public void SaveSettings()
    {
      // Each setting becomes one key=value line. ReadSettings splits on the equals sign and
      // compares keys case-sensitively, so a key renamed here must be renamed there too;
      // defaultFont, for example, keeps its capital F in both.
      List<string>  sList = new List<string>();

      sList.Add(String.Format("top={0}", m_nTop));
      sList.Add(String.Format("left={0}", m_nLeft));
      sList.Add(String.Format("width={0}", m_nWidth));
      sList.Add(String.Format("height={0}", m_nHeight));
      sList.Add(String.Format("panelwidth={0}", m_nPanelWidth));
      sList.Add(String.Format("defaultfiletype={0}", m_nDefaultFileType));
      // Booleans are written as the literal words true and false, because ReadSettings treats any
      // value other than exactly true as false.
      if (m_bMaximised == true)
        sList.Add("max=true");
      else
        sList.Add("max=false");
      if (m_bShowFilePanel == true)
        sList.Add("showfiles=true");
      else
        sList.Add("showfiles=false");
      if (m_bEmDashHandler == true)
        sList.Add("autoemdashes=true");
      else
        sList.Add("autoemdashes=false");
      if (m_bSmartQuotes == true)
        sList.Add("smartquotes=true");
      else
        sList.Add("smartquotes=false");
      if (m_bOpenLastDocument == true)
        sList.Add("openlastdocument=true");
      else
        sList.Add("openlastdocument=false");
      if (m_bLargeIcons == true)
        sList.Add("largeicons=true");
      else
        sList.Add("largeicons=false");
      if (m_bFileTree == true)
        sList.Add("filetree=true");
      else
        sList.Add("filetree=false");
      if (m_bDocsTree == true)
        sList.Add("docstree=true");
      else
        sList.Add("docstree=false");
      if (m_bProject1Tree == true)
        sList.Add("project1tree=true");
      else
        sList.Add("project1tree=false");
      if (m_bProject2Tree == true)
        sList.Add("project2tree=true");
      else
        sList.Add("project2tree=false");
      if (m_bPrintLayout == true)
        sList.Add("printlayout=true");
      else
        sList.Add("printlayout=false");
      if (m_bFileExtensions == true)
        sList.Add("fileextensions=true");
      else
        sList.Add("fileextensions=false");
      // String values are written as they stand, so an empty project name produces a line such as
      // project1name= with nothing after the sign.
      sList.Add("defaultFont=" + m_sDefaultFont);
      sList.Add(String.Format("defaultFontSize={0}", m_nDefaultFontSize));
      sList.Add(String.Format("selectedfiletab={0}", m_nSelectedFileTab));
      sList.Add("project1name=" + m_sProject1Name);
      sList.Add("project2name=" + m_sProject2Name);
      sList.Add("project1folder=" + m_sProject1Folder);
      sList.Add("project2folder=" + m_sProject2Folder);
      sList.Add("lastdoc=" + m_sLastDoc);
      sList.Add("lastfilefolder=" + m_sRtfFilesFolder);
      sList.Add("savetofolder=" + m_sSaveToFolder);
      sList.Add("currentprojectfolder=" + m_sCurrentProjectFolder);

      // The path is a plain concatenation, so any separator between the folder and the file name
      // must already be part of one of the two strings.
      string  s = m_sWorkingFolder + GLS.m_sSettingsFile;
      GLS.WriteFile(sList, s);
    }

    // ----------------------------------------------------------------------
    public void ReadSettings()
    {
      string  s = m_sWorkingFolder + GLS.m_sSettingsFile;
      // When the file is missing, every field keeps its constructor default and only m_bSettings
      // changes.
      if (File.Exists(s) == true)
      {
        List<string>  sList = new List<string>();
        GLS.LoadFile(sList, s);
        // Lines are handled one at a time in file order. A key that appears twice therefore takes
        // its last value, and a line whose key matches no branch is ignored.
        for (int j = 0; j < sList.Count; j++)
        {
          string  line = sList[j];
          string  key   = GLS.GetBefore(line, "=");
          string  value = GLS.GetAfter(line, "=");
          if (key == "top")
            m_nTop = GLS.StrToIntDef(value, -1);
          else if (key == "left")
            m_nLeft = GLS.StrToIntDef(value, -1);
          else if (key == "width")
            m_nWidth = GLS.StrToIntDef(value, -1);
          else if (key == "height")
            m_nHeight = GLS.StrToIntDef(value, -1);
          else if (key == "panelwidth")
            m_nPanelWidth = GLS.StrToIntDef(value, -1);
          else if (key == "defaultfiletype")
          {
            // Clamped to the range 1 to 4 so the derived properties only see types they map; a
            // stored 7 or 0, for example, becomes 1, which is rtf.
            m_nDefaultFileType = GLS.StrToIntDef(value, 1);
            if (m_nDefaultFileType > 4 || m_nDefaultFileType < 1)
              m_nDefaultFileType = 1;    // rtf
          }
          else if (key == "max")
            m_bMaximised = value == "true";
          else if (key == "showfiles")
            m_bShowFilePanel = value == "true";
          else if (key == "autoemdashes")
            m_bEmDashHandler = value == "true";
          else if (key == "smartquotes")
            m_bSmartQuotes = value == "true";
          else if (key == "openlastdocument")
            m_bOpenLastDocument = value == "true";
          else if (key == "largeicons")
            m_bLargeIcons = value == "true";
          else if (key == "filetree")
            m_bFileTree = value == "true";
          else if (key == "docstree")
            m_bDocsTree = value == "true";
          else if (key == "project1tree")
            m_bProject1Tree = value == "true";
          else if (key == "project2tree")
            m_bProject2Tree = value == "true";
          else if (key == "printlayout")
            m_bPrintLayout = value == "true";
          else if (key == "fileextensions")
            m_bFileExtensions = value == "true";
          else if (key == "defaultFont")
            m_sDefaultFont = value;
          else if (key == "defaultFontSize")
            m_nDefaultFontSize = GLS.StrToIntDef(value, 11);
          else if (key == "lastfilefolder")
            m_sRtfFilesFolder = value;
          else if (key == "savetofolder")
            m_sSaveToFolder = value;
          else if (key == "currentprojectfolder")
            m_sCurrentProjectFolder = value;
          else if (key == "selectedfiletab")
            m_nSelectedFileTab = GLS.StrToIntDef(value, -1);
          else if (key == "project1name")
            m_sProject1Name = value;
          else if (key == "project2name")
            m_sProject2Name = value;
          else if (key == "project1folder")
            m_sProject1Folder = value;
          else if (key == "project2folder")
            m_sProject2Folder = value;
          else if (key == "lastdoc")
            m_sLastDoc = value;
        }
      }
      else
        m_bSettings = false;
    }
  }
} // end of namespace
