/*
 * Turns a Bookmark tree into an XML document of nested PDF_File elements, one per bookmark, with
 * the root element carrying the result's bookmark name, and saves it when a path is given.
 * Bookmark is a plain node holding a name, a source path and its child bookmarks.
 */
using System.IO;
using System.Xml;
using System.Security.Cryptography;
using System.Collections.Generic;

namespace PDFMerge
{
    public class PmtXml
    {
        /// <summary>
        /// The root carries the result bookmark name. It gets a FileName, and the document is saved
        /// to xmlPath, only when xmlPath is non-empty.
        /// </summary>
        public static XmlDocument SaveXml(string xmlPath, Bookmark rootBookmark, string resultPdfPath, string resultRootBookmarkName)
        {
            XmlDocument xD = new XmlDocument();
            XmlElement e = xD.CreateElement("PDF_File");
            XmlAttribute eAtt = null;
            if (e.HasAttribute("Bookmark"))
            {
                eAtt = e.Attributes["Bookmark"];
            }
            else
            {
                eAtt = xD.CreateAttribute("Bookmark");
                e.Attributes.Append(eAtt);
            }
            eAtt.Value = resultRootBookmarkName;
            if (xmlPath.Length > 0)
            {
                XmlAttribute eAtt1 = null;
                if (e.HasAttribute("FileName"))
                {
                    eAtt1 = e.Attributes["FileName"];
                }
                else
                {
                    eAtt1 = xD.CreateAttribute("FileName");
                    e.Attributes.Append(eAtt1);
                }
                eAtt1.Value = resultPdfPath;
            }
            xD.AppendChild(e);

            // Children are appended after the root is attached, depth first and in list order.
            FillElement(rootBookmark, e);
            if (xmlPath.Length > 0)
                xD.Save(xmlPath);
            return xD;
        }

        /// <summary>
        /// Each child becomes a PDF_File element with FileName set to its path, Bookmark set to its
        /// name, and Section "yes" exactly when the path is empty. The bookmark passed in gets no
        /// element here. Example: a child "Part 1" with an empty path gives Section="yes", and its
        /// own child with path a.pdf is nested inside it with Section="no".
        /// </summary>
        private static void FillElement(Bookmark b, XmlElement e)
        {
            foreach (var b1 in b.Children)
            {
                XmlElement xBookmark = e.OwnerDocument.CreateElement("PDF_File");
                string path = b1.Path;

                XmlAttribute xa1 = e.OwnerDocument.CreateAttribute("FileName");
                xa1.Value = path;
                xBookmark.Attributes.Append(xa1);

                XmlAttribute xa2 = e.OwnerDocument.CreateAttribute("Section");
                xa2.Value = (path.Length == 0) ? "yes" : "no";
                xBookmark.Attributes.Append(xa2);

                XmlAttribute xa3 = e.OwnerDocument.CreateAttribute("Bookmark");
                xa3.Value = b1.Name;
                xBookmark.Attributes.Append(xa3);

                e.AppendChild(xBookmark);

                // The recursion follows Children, so every node needs a non-null list.
                FillElement(b1, xBookmark);
            }
        }
    }

    public class Bookmark
    {
        private string name = "";
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        private string path = "";
        public string Path
        {
            get { return path; }
            set { path = value; }
        }

        private List<Bookmark> children = new List<Bookmark>();
        public List<Bookmark> Children
        {
            get { return children; }
            set { children = value; }
        }

        public Bookmark()
        {
            name = "";
            path = "";
            children = new List<Bookmark>();
        }

        public Bookmark(string bookmarkName, string bookmarkPath, List<Bookmark> bookmarkChildren)
        {
            name = bookmarkName;
            path = bookmarkPath;
            // The list is stored as given, not copied, so later changes to it show in the
            // bookmark.
            children = bookmarkChildren;
        }
    }
}
