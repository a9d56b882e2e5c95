/*
 * Tests how files to merge are turned into a .pmtx zip. PrepareZipForMerge.CreatePmtxFromFiles
 * packs an XML tree named document.pmt together with the existing PDFs, renamed by their position.
 * PmtXml.SaveXml builds that tree. The PmtX type, reached by reflection, takes a project tree
 * loaded from XML, fills in placeholder bookmarks, packs the listed files and points the tree at
 * their zip entry names. Empty input gives null, or a tree without a FileName.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using ConvertToPDF;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;

namespace FCpro.Tests
{
    public class MergeProjectTests
    {
        [Fact]
        public void CreatePmtxFromFiles_PacksTreeAndExistingFiles()
        {
            string folder = TestFolder.Create();
            string first = Path.Combine(folder, "first.pdf");
            string second = Path.Combine(folder, "second.pdf");
            File.WriteAllText(first, "%PDF-1.4 first");
            File.WriteAllText(second, "%PDF-1.4 second");
            string merged = Path.Combine(folder, "Merged.pdf");

            // Each PDF path maps to its bookmark title. The middle entry is never written to disk,
            // to show that a missing file is skipped without leaving a gap in the numbering.
            var files = new Dictionary<string, string>
            {
                { first, "First" },
                { Path.Combine(folder, "missing.pdf"), "Missing" },
                { second, "Second" },
            };
            string pmtx = new PrepareZipForMerge(files).CreatePmtxFromFiles(merged);

            using (ZipFile zip = new ZipFile(pmtx))
            {
                // The tree comes first, then the PDFs numbered from 1 in dictionary order among
                // the files that exist. So second.pdf becomes 2.pdf, not 3.pdf.
                Assert.Equal(new[] { "document.pmt", "1.pdf", "2.pdf" }, zip.Cast<ZipEntry>().Select(e => e.Name).ToArray());
                Assert.Equal("%PDF-1.4 second", new StreamReader(zip.GetInputStream(zip.GetEntry("2.pdf"))).ReadToEnd());

                XmlDocument xd = new XmlDocument();
                xd.Load(zip.GetInputStream(zip.GetEntry("document.pmt")));
                XmlElement root = xd.DocumentElement;
                // The root is bookmarked ROOT and carries the result path. Under it sits one
                // section node bookmarked with the result's name without extension ("Merged" for
                // Merged.pdf). Under that comes one node per packed file, whose FileName is its
                // entry name inside the zip.
                Assert.Equal("ROOT", root.GetAttribute("Bookmark"));
                Assert.Equal(merged, root.GetAttribute("FileName"));
                XmlElement mergedNode = (XmlElement)root.SelectSingleNode("PDF_File");
                Assert.Equal("Merged", mergedNode.GetAttribute("Bookmark"));
                Assert.Equal("yes", mergedNode.GetAttribute("Section"));
                var nodes = mergedNode.SelectNodes("PDF_File").Cast<XmlElement>().Select(e => e.GetAttribute("Bookmark") + "=" + e.GetAttribute("FileName")).ToArray();
                Assert.Equal(new[] { "First=1.pdf", "Second=2.pdf" }, nodes);
            }
        }

        [Fact]
        public void CreatePmtxFromFiles_NothingToMerge_ReturnsNull()
        {
            // An empty dictionary gives null instead of a zip holding only a tree, so callers must
            // check the result before opening it.
            Assert.Null(new PrepareZipForMerge(new Dictionary<string, string>()).CreatePmtxFromFiles("Merged.pdf"));
        }

        [Fact]
        public void SaveXml_EmptyPath_ReturnsDocumentWithoutFileName()
        {
            // With an empty first argument, the root takes the last argument as its bookmark and
            // has no FileName attribute at all, not even an empty one.
            XmlDocument xd = PDFMerge.PmtXml.SaveXml("", new PDFMerge.Bookmark("ROOT", "", new List<PDFMerge.Bookmark>()), "Merged.pdf", "Result");

            Assert.Equal("Result", xd.DocumentElement.GetAttribute("Bookmark"));
            Assert.False(xd.DocumentElement.HasAttribute("FileName"));
        }

        [Fact]
        public void SavePmtX_ProjectWithComments_FillsNamesAndPacksFiles()
        {
            string folder = TestFolder.Create();
            string pdf = Path.Combine(folder, "first.pdf");
            File.WriteAllText(pdf, "%PDF-1.4 first");
            XmlDocument xd = new XmlDocument();
            // The project mixes comment nodes with elements and uses the %FILENAME% placeholder.
            // So SavePmtX must pass over comments when walking children and replace the
            // placeholder.
            xd.LoadXml("<PDF_File Bookmark=\"ROOT\"><!-- merged files --><PDF_File FileName=\"" + pdf + "\" Section=\"no\" Bookmark=\"%FILENAME%\"><!-- first --></PDF_File></PDF_File>");
            Type pmtXType = typeof(PrepareZipForMerge).Assembly.GetType("PDFMerge.PmtX");
            string pmtx = Path.Combine(folder, "Project.pmtx");

            // Passing true to CreateInstance also accepts a non-public parameterless constructor.
            // The instance is disposed when the using block ends.
            using (IDisposable px = (IDisposable)Activator.CreateInstance(pmtXType, true))
                pmtXType.GetMethod("SavePmtX").Invoke(px, new object[] { pmtx, xd, false });

            using (ZipFile zip = new ZipFile(pmtx))
            {
                Assert.Equal("%PDF-1.4 first", new StreamReader(zip.GetInputStream(zip.GetEntry("1.pdf"))).ReadToEnd());
                XmlDocument saved = new XmlDocument();
                saved.Load(zip.GetInputStream(zip.GetEntry("document.pmt")));
                XmlElement file = (XmlElement)saved.DocumentElement.SelectSingleNode("PDF_File");
                // %FILENAME% becomes "Project", the .pmtx name without extension, and the file's
                // full path is replaced by its entry name 1.pdf.
                Assert.Equal("Project=1.pdf", file.GetAttribute("Bookmark") + "=" + file.GetAttribute("FileName"));
            }
        }
    }
}
