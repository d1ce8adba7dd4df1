// Stand-in for the DevExpress rich editor's document readers and writers. The text and its
// paragraphs are kept; formatting only as far as RichTextBox keeps it in RTF.
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace DevExpress.XtraRichEdit
{
    internal static class DocumentFiles
    {
        private static readonly XNamespace office = "urn:oasis:names:tc:opendocument:xmlns:office:1.0";
        private static readonly XNamespace text = "urn:oasis:names:tc:opendocument:xmlns:text:1.0";
        private const string odtType = "application/vnd.oasis.opendocument.text";

        // RTF for Rtf and Doc (a Word 97 binary is refused), else the text with \n between
        // paragraphs.
        public static string Read(string fileName, DocumentFormat format)
        {
            if (format == DocumentFormat.PlainText)
                return File.ReadAllText(fileName).Replace("\r\n", "\n");
            if (format == DocumentFormat.OpenXml)
            {
                using (WordprocessingDocument doc = WordprocessingDocument.Open(fileName, false))
                    return string.Join("\n", doc.MainDocumentPart.Document.Body.Descendants<W.Paragraph>().Select(p => p.InnerText));
            }
            if (format == DocumentFormat.OpenDocument)
            {
                using (ZipArchive zip = new ZipArchive(File.OpenRead(fileName)))
                using (Stream content = zip.GetEntry("content.xml").Open())
                    return string.Join("\n", XDocument.Load(content, LoadOptions.PreserveWhitespace).Descendants(text + "p").Select(p => p.Value));
            }
            string rtf = File.ReadAllText(fileName, Encoding.ASCII);
            if (!rtf.StartsWith("{\\rtf"))
                throw new FormatException("Not an RTF document");
            return rtf;
        }

        public static void Write(string fileName, DocumentFormat format, string document)
        {
            string[] paragraphs = document.Split('\n');
            if (format == DocumentFormat.OpenXml)
            {
                using (WordprocessingDocument doc = WordprocessingDocument.Create(fileName, WordprocessingDocumentType.Document))
                    doc.AddMainDocumentPart().Document = new W.Document(new W.Body(paragraphs.Select(p => new W.Paragraph(new W.Run(new W.Text(p) { Space = SpaceProcessingModeValues.Preserve })))));
            }
            else if (format == DocumentFormat.OpenDocument)
            {
                using (ZipArchive zip = new ZipArchive(File.Create(fileName), ZipArchiveMode.Create))
                {
                    // The mimetype entry comes first and unpacked, so the file tells its type at
                    // its start.
                    WriteEntry(zip, "mimetype", odtType, CompressionLevel.NoCompression);
                    XNamespace manifest = "urn:oasis:names:tc:opendocument:xmlns:manifest:1.0";
                    WriteEntry(zip, "META-INF/manifest.xml", new XElement(manifest + "manifest",
                        new XAttribute(XNamespace.Xmlns + "manifest", manifest), new XAttribute(manifest + "version", "1.2"),
                        FileEntry(manifest, "/", odtType), FileEntry(manifest, "content.xml", "text/xml")).ToString(), CompressionLevel.Optimal);
                    WriteEntry(zip, "content.xml", new XElement(office + "document-content",
                        new XAttribute(XNamespace.Xmlns + "office", office), new XAttribute(XNamespace.Xmlns + "text", text), new XAttribute(office + "version", "1.2"),
                        new XElement(office + "body", new XElement(office + "text", paragraphs.Select(p => new XElement(text + "p", p))))).ToString(), CompressionLevel.Optimal);
                }
            }
            else
                File.WriteAllText(fileName, document);
        }

        private static XElement FileEntry(XNamespace manifest, string path, string type)
        {
            return new XElement(manifest + "file-entry", new XAttribute(manifest + "full-path", path), new XAttribute(manifest + "media-type", type));
        }

        private static void WriteEntry(ZipArchive zip, string name, string content, CompressionLevel level)
        {
            using (StreamWriter writer = new StreamWriter(zip.CreateEntry(name, level).Open(), new UTF8Encoding(false)))
                writer.Write(content);
        }

        // Mono's RTF writer puts a character above U+00FF as \' and its hex code, which no reader
        // takes back. The escapes stand in the order of the text's non-ASCII characters, so each
        // such one is rewritten as RTF's \uN? escape. The writer also ends the last paragraph with
        // \par, which would load as one more paragraph; that mark is dropped.
        public static string RepairMonoRtf(string rtf, string plain)
        {
            char[] wide = plain.Where(c => c > 127).ToArray();
            StringBuilder result = new StringBuilder();
            int k = 0;
            for (int i = 0; i < rtf.Length; i++)
            {
                if (rtf[i] == '\\' && i + 1 < rtf.Length)
                {
                    if (rtf[i + 1] == '\'' && k < wide.Length && wide[k++] > 0xFF)
                    {
                        char c = wide[k - 1];
                        result.Append("\\u").Append((short)c).Append('?');
                        i += 1 + ((int)c).ToString("X2").Length;
                        continue;
                    }
                    // A backslash goes with the character after it, so \\' is no escape.
                    result.Append(rtf[i++]);
                }
                result.Append(rtf[i]);
            }
            return Regex.Replace(result.ToString(), @"\\par\s*}\s*$", "}");
        }
    }
}
