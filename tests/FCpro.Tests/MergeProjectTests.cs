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

            var files = new Dictionary<string, string>
            {
                { first, "First" },
                { Path.Combine(folder, "missing.pdf"), "Missing" },
                { second, "Second" },
            };
            string pmtx = new PrepareZipForMerge(files).CreatePmtxFromFiles(merged);

            using (ZipFile zip = new ZipFile(pmtx))
            {
                Assert.Equal(new[] { "document.pmt", "1.pdf", "2.pdf" }, zip.Cast<ZipEntry>().Select(e => e.Name).ToArray());
                Assert.Equal("%PDF-1.4 second", new StreamReader(zip.GetInputStream(zip.GetEntry("2.pdf"))).ReadToEnd());

                XmlDocument xd = new XmlDocument();
                xd.Load(zip.GetInputStream(zip.GetEntry("document.pmt")));
                XmlElement root = xd.DocumentElement;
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
            Assert.Null(new PrepareZipForMerge(new Dictionary<string, string>()).CreatePmtxFromFiles("Merged.pdf"));
        }
    }
}
