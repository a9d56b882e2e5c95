/*
 * Reads and writes .pmtx packages, which are zip files holding a document.pmt XML description plus
 * the files it references. LoadPmtX unpacks a package into a GUID-named temp folder and rewrites
 * the references in the XML to absolute paths inside that folder, so the returned XML can be used
 * directly. SavePmtX goes the other way: it expands %NAME% variables, gives each referenced file a
 * name inside the zip, rewrites the XML to those names and writes the package. The unpacked folder
 * stays on disk until Dispose or the next LoadPmtX removes it. Description is read on load and
 * written back on save, and cnt numbers the zip entries of one save.
 */
using System;
using System.IO;
using System.Xml;
using System.Collections.Generic;
using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.Zip;
using System.Security.Cryptography;

namespace PDFMerge
{
	class PmtX : IDisposable
	{
		/// <summary>
		/// Next number for renamed zip entries; SavePmtX resets it to 1, so each save numbers from
		/// 1.
		/// </summary>
		private int cnt = 1;
		/// <summary>
		/// Parent of the unpack folders; an empty value falls back to the system temp path at load
		/// time.
		/// </summary>
		private string tempFolder = Path.GetTempPath();

		public string TempFolder
		{
			get
			{
				return tempFolder;
			}
			set
			{
				tempFolder = value;
			}
		}

		/// <summary>
		/// Last path given to LoadPmtX or SavePmtX, set even when the load then fails.
		/// </summary>
		private string crtPath = "";
		public string GetPath()
		{
			return crtPath;
		}

		private string description = "";
		public string Description
		{
			get
			{
				return description;
			}
			set
			{
				description = value;
			}
		}
		/// <summary>
		/// Folder holding the currently unpacked package; empty until the first LoadPmtX, and the
		/// folder Dispose deletes.
		/// </summary>
		private string expandFolder = "";

		/// <summary>
		/// Any failure, such as a corrupt zip or a missing document.pmt, is swallowed. The method
		/// then returns whatever XML was loaded, which is empty when document.pmt never loaded.
		/// </summary>
		public string LoadPmtX(string path)
		{
			XmlDocument xd = new XmlDocument();

			try
			{
				crtPath = path;

				if (tempFolder.Length == 0)
				{
					tempFolder = System.IO.Path.GetTempPath();
				}
				// Trailing backslashes are trimmed so exactly one separator precedes the GUID. The
				// GUID keeps separate loads from sharing a folder; the folder of an earlier load is
				// removed first.
				Dispose();
				expandFolder = tempFolder.TrimEnd("\\".ToCharArray()) + "\\" + Guid.NewGuid().ToString();
				if (expandFolder != null && expandFolder.Length > 0)
				{
					if (!Directory.Exists(expandFolder))
					{
						try
						{
							Directory.CreateDirectory(expandFolder);
						}
						catch { }
					}
				}
				FastZip fz = new FastZip();
				// The ".*" filter extracts every entry into the new folder.
				fz.ExtractZip(path, expandFolder, @".*");

				string fn = expandFolder + "\\document.pmt";
				xd.Load(fn);

				if (xd.DocumentElement.HasAttribute("description"))
				{
					description = xd.DocumentElement.Attributes["description"].Value;
				}

				// Underlay and overlay references are joined as relative paths and blanked when
				// the file is missing or outside the folder.
				if (xd.DocumentElement["underlay"] != null)
				{
					ChangeSta(xd.DocumentElement["underlay"], expandFolder + "\\");
				}
				if (xd.DocumentElement["overlay"] != null)
				{
					ChangeSta(xd.DocumentElement["overlay"], expandFolder + "\\");
				}

				XmlElement xcp = xd.DocumentElement["CoverPage"];
				// Cover page and TOC files are resolved only when their feature is switched on
				// with the exact value "yes"; any other value leaves the attributes as stored.
				if (xcp != null && xcp.HasAttribute("UseCoverPage") && xcp.Attributes["UseCoverPage"].Value == "yes")
				{
					if (xcp.HasAttribute("CoverPageFile"))
					{
						ChangeFile(xcp.Attributes["CoverPageFile"], expandFolder + "\\", false);
					}
					if (xcp.HasAttribute("UseCoverPageUnderlay") && xcp.Attributes["UseCoverPageUnderlay"].Value == "yes"
						&& xcp.HasAttribute("CoverPageUnderlayFile"))
					{
						ChangeFile(xcp.Attributes["CoverPageUnderlayFile"], expandFolder + "\\", false);
					}
					if (xcp.HasAttribute("UseCoverPageOverlay") && xcp.Attributes["UseCoverPageOverlay"].Value == "yes"
						&& xcp.HasAttribute("CoverPageOverlayFile"))
					{
						ChangeFile(xcp.Attributes["CoverPageOverlayFile"], expandFolder + "\\", false);
					}
				}

				XmlElement xToc = xd.DocumentElement["TOC"];
				if (xToc != null && xToc.HasAttribute("EnableToc") && xToc.Attributes["EnableToc"].Value == "yes")
				{
					if (xToc.HasAttribute("TocTemplate"))
					{
						// The TOC template gets .toc appended when missing, matching how SavePmtX
						// stores named templates.
						ChangeFile(xToc.Attributes["TocTemplate"], expandFolder + "\\", true);
					}
					if (xToc.HasAttribute("UseTocUnderlay") && xToc.Attributes["UseTocUnderlay"].Value == "yes"
						&& xToc.HasAttribute("TocUnderlayFile"))
					{
						ChangeFile(xToc.Attributes["TocUnderlayFile"], expandFolder + "\\", false);
					}
					if (xToc.HasAttribute("UseTocOverlay") && xToc.Attributes["UseTocOverlay"].Value == "yes"
						&& xToc.HasAttribute("TocOverlayFile"))
					{
						ChangeFile(xToc.Attributes["TocOverlayFile"], expandFolder + "\\", false);
					}
				}

				// Last, every FileName attribute below the root is resolved.
				ChangeDir(xd.DocumentElement, expandFolder + "\\");

			}
			catch { }

			return xd.OuterXml;
		}
		/// <summary>
		/// Keeps only the file name part, so a stored "dir\cover.pdf" resolves to
		/// "&lt;folder&gt;\cover.pdf". When that file was not in the package the attribute is left
		/// unchanged, not blanked. Example with toc: "Standard" becomes
		/// "&lt;folder&gt;\Standard.toc" if that file exists.
		/// </summary>
		private void ChangeFile(XmlAttribute xattr, string baseFolder, bool toc)
		{
			string fileName = xattr.Value;
			if (fileName.Length > 0)
			{
				if (toc && !fileName.ToLower().EndsWith(".toc"))
				{
					fileName = fileName + ".toc";
				}
				fileName = baseFolder + Path.GetFileName(fileName);
				if (File.Exists(fileName))
				{
					xattr.Value = fileName;
				}
			}
		}
		/// <summary>
		/// Unlike ChangeFile, the whole stored value is appended to the folder, so subfolders are
		/// kept. A result that is missing, or that leaves the folder through "..", clears the
		/// attribute.
		/// </summary>
		private void ChangeSta(XmlElement xe, string baseFolder)
		{
			if (xe.HasAttribute("file"))
			{
				string fileName = xe.Attributes["file"].Value;
				if (fileName.Length > 0)
				{
					fileName = baseFolder + fileName;
					if (IsInFolder(fileName, baseFolder) && File.Exists(fileName))
					{
						xe.Attributes["file"].Value = fileName;
						return;
					}
					else
					{
						xe.Attributes["file"].Value = "";
					}
				}
			}
		}

		/// <summary>
		/// Both paths are normalised with GetFullPath before a case-insensitive prefix test. The
		/// added trailing separator keeps "&lt;temp&gt;\abcX\f.pdf" from passing for base
		/// "&lt;temp&gt;\abc". Paths that GetFullPath rejects give false.
		/// </summary>
		private static bool IsInFolder(string fileName, string baseFolder)
		{
			try
			{
				string root = Path.GetFullPath(baseFolder);
				if (!root.EndsWith("\\"))
				{
					root += "\\";
				}
				return Path.GetFullPath(fileName).StartsWith(root, StringComparison.OrdinalIgnoreCase);
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Walks the whole tree. The parent-of-parent test skips the root element, whose parent is
		/// the XmlDocument itself; every deeper element's FileName is resolved the way ChangeSta
		/// does it.
		/// </summary>
		private void ChangeDir(XmlElement xe, string baseFolder)
		{
			// Comments and text between the elements come in as null.
			if (xe == null) return;
			if (xe.ParentNode != null
				&& xe.ParentNode.ParentNode != null
				&& xe.HasAttribute("FileName"))
			{
				string fileName = xe.Attributes["FileName"].Value;
				if (fileName.Length > 0)
				{
					fileName = baseFolder + fileName;
					if (IsInFolder(fileName, baseFolder) && File.Exists(fileName))
					{
						xe.Attributes["FileName"].Value = fileName;
					}
					else
					{
						xe.Attributes["FileName"].Value = "";
					}
				}
			}

			foreach (XmlNode xn in xe.ChildNodes)
			{
				ChangeDir(xn as XmlElement, baseFolder);
			}
		}

		/// <summary>
		/// Gives an existing file an entry name made of the next counter value plus its extension,
		/// and rewrites the attribute to that name so the saved XML refers to the zip entry. A path
		/// seen before reuses its name. Example: the first file C:\a\logo.pdf becomes "1.pdf", the
		/// next, C:\b\bg.png, becomes "2.png".
		/// </summary>
		private void AddFileEx(XmlElement xe, Dictionary<string, string> files, string attr)
		{
			if (xe.HasAttribute(attr))
			{
				string fileName = xe.Attributes[attr].Value;
				if (fileName.Length > 0 && File.Exists(fileName))
				{
					string newFile = "";
					if (files.ContainsKey(fileName))
					{
						newFile = files[fileName];
					}
					else
					{
						newFile = (cnt++).ToString() + Path.GetExtension(fileName);
					}
					files[fileName] = newFile;
					xe.Attributes[attr].Value = newFile;
				}
			}
		}
		/// <summary>
		/// Registers a file under its own file name and leaves the XML untouched. This suits the
		/// cover page and TOC template, which LoadPmtX finds again by file name. Missing files are
		/// skipped.
		/// </summary>
		private void AddFile(string path, Dictionary<string, string> files)
		{
			if (path.Length > 0 && File.Exists(path))
			{
				string newFile = "";
				if (files.ContainsKey(path))
				{
					newFile = files[path];
				}
				else
				{
					newFile = Path.GetFileName(path);
				}
				files[path] = newFile;
			}
		}
		/// <summary>
		/// Applies the same numbering as AddFileEx to every FileName attribute in the subtree,
		/// including that of the element passed in.
		/// </summary>
		private void AddFiles(XmlElement xe, Dictionary<string, string> files)
		{
			// Comments and text between the elements come in as null.
			if (xe == null) return;
			if (xe.HasAttribute("FileName"))
			{
				string fileName = xe.Attributes["FileName"].Value;
				if (fileName.Length > 0 && File.Exists(fileName))
				{
					string newFile = "";
					if (files.ContainsKey(fileName))
					{
						newFile = files[fileName];
					}
					else
					{
						newFile = (cnt++).ToString() + Path.GetExtension(fileName);
					}
					files[fileName] = newFile;
					xe.Attributes["FileName"].Value = newFile;
				}
			}

			foreach (XmlNode xn in xe.ChildNodes)
			{
				AddFiles(xn as XmlElement, files);
			}
		}

		/// <summary>
		/// Children are handled before this element's attributes. Each key is searched in an
		/// upper-cased copy of the value, so "%date%" matches "%DATE%", and it is replaced
		/// repeatedly until none is left; keys are expected in upper case. Example: "Report
		/// %FILENAME%" saved as out.pmtx becomes "Report out".
		/// </summary>
		public static void ReplaceVars(XmlElement e, Dictionary<string, string> vars)
		{
			// Comments and text between the elements have no attributes to fill.
			foreach (var ce in e.ChildNodes)
			{
				if (ce is XmlElement)
					ReplaceVars((XmlElement)ce, vars);
			}

			foreach (XmlAttribute attr in e.Attributes)
			{
				string val = attr.Value;
				foreach (string key in vars.Keys)
				{
					while (true)
					{
						int ind = val.ToUpper().IndexOf(key);
						if (ind < 0) break;
						val = val.Substring(0, ind) + vars[key] + val.Substring(ind + key.Length);
					}
				}
				attr.Value = val;
			}
		}

		/// <summary>
		/// Modifies xd in place: variables are expanded and file attributes end up holding zip
		/// entry names. Referenced files that are not found are left out of the package.
		/// </summary>
		public void SavePmtX(string path, XmlDocument xd, bool replaceVars)
		{
			crtPath = path;
			Dictionary<string, string> vars = new Dictionary<string, string>();
			vars["%FILENAME%"] = Path.GetFileNameWithoutExtension(path);
			vars["%NTUSER%"] = Environment.UserName;
			vars["%WSNAME%"] = Environment.MachineName;

			// %DATE%
			string dateFormat = "<System short date>";
			if (xd.DocumentElement.HasAttribute("description"))
			{
				// Set before ReplaceVars runs, so variables in the description are expanded too.
				xd.DocumentElement.Attributes["description"].Value = description;
			}
			else
			{
				XmlAttribute xa = xd.CreateAttribute("description");
				xa.Value = description;
				xd.DocumentElement.Attributes.Append(xa);
			}

			if (xd.DocumentElement.HasAttribute("DateFormat"))
			{
				dateFormat = xd.DocumentElement.Attributes["DateFormat"].Value;
			}
			// Placeholder names become the current culture's pattern and, when the attribute
			// exists, are written back, so the saved package carries a concrete pattern. Without a
			// DateFormat attribute the short date pattern is used and no attribute is added.
			if (dateFormat == "<System short date>")
			{
				dateFormat = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
			}
			else if (dateFormat == "<System long date>")
			{
				dateFormat = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.LongDatePattern;
			}
			if (xd.DocumentElement.HasAttribute("DateFormat"))
			{
				xd.DocumentElement.Attributes["DateFormat"].Value = dateFormat;
			}
			vars["%DATE%"] = DateTime.Now.ToString(dateFormat);

			// %TIME%
			string timeFormat = "<System time>";
			if (xd.DocumentElement.HasAttribute("TimeFormat"))
			{
				timeFormat = xd.DocumentElement.Attributes["TimeFormat"].Value;
			}
			if (timeFormat == "<System time>")
			{
				timeFormat = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern;
			}
			if (xd.DocumentElement.HasAttribute("TimeFormat"))
			{
				xd.DocumentElement.Attributes["TimeFormat"].Value = timeFormat;
			}
			vars["%TIME%"] = DateTime.Now.ToString(timeFormat);

			// Variables are expanded before files are collected, so file paths containing
			// variables are looked up after expansion.
			ReplaceVars(xd.DocumentElement, vars);

			using (FileStream fs = File.Create(path))
			using (ZipOutputStream zipStream = new ZipOutputStream(fs))
			{
				// No Zip64 headers are written, and level 9 below requests maximum compression.
				zipStream.UseZip64 = UseZip64.Off;
				byte[] buffer = new byte[4096];
				cnt = 1;
				zipStream.SetLevel(9);
				// Keys ignore case, so one file referenced with different casing is stored once.
				Dictionary<string, string> files = new Dictionary<string, string>(StringComparer.Create(System.Globalization.CultureInfo.InvariantCulture, true));
				if (xd.DocumentElement["underlay"] != null)
				{
					AddFileEx(xd.DocumentElement["underlay"], files, "file");
				}
				if (xd.DocumentElement["overlay"] != null)
				{
					AddFileEx(xd.DocumentElement["overlay"], files, "file");
				}
				foreach (XmlNode xn in xd.DocumentElement.ChildNodes)
				{
					AddFiles(xn as XmlElement, files);
				}

				XmlElement xcp = xd.DocumentElement["CoverPage"];
				if (xcp != null && xcp.HasAttribute("UseCoverPage") && xcp.Attributes["UseCoverPage"].Value == "yes")
				{
					if (xcp.HasAttribute("CoverPageFile"))
					{
						AddFile(xcp.Attributes["CoverPageFile"].Value, files);
					}
					if (xcp.HasAttribute("UseCoverPageUnderlay") && xcp.Attributes["UseCoverPageUnderlay"].Value == "yes"
						&& xcp.HasAttribute("CoverPageUnderlayFile"))
					{
						AddFileEx(xcp, files, "CoverPageUnderlayFile");
					}
					if (xcp.HasAttribute("UseCoverPageOverlay") && xcp.Attributes["UseCoverPageOverlay"].Value == "yes"
						&& xcp.HasAttribute("CoverPageOverlayFile"))
					{
						AddFileEx(xcp, files, "CoverPageOverlayFile");
					}
				}

				XmlElement xToc = xd.DocumentElement["TOC"];
				if (xToc != null && xToc.HasAttribute("EnableToc") && xToc.Attributes["EnableToc"].Value == "yes")
				{
					if (xToc.HasAttribute("TocTemplate"))
					{
						// A value ending in ".toc" is taken as a file path. Any other value is a
						// template name looked up in the local application data PDFMerge\Toc
						// folder, and ".toc" is appended to the attribute so LoadPmtX's name
						// lookup finds the stored file. This suffix test is case-sensitive.
						if (xToc.Attributes["TocTemplate"].Value.EndsWith(".toc"))
						{
							AddFile(xToc.Attributes["TocTemplate"].Value, files);
						}
						else
						{
							string filePath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData)
								+ "\\PDFMerge\\Toc\\" + xToc.Attributes["TocTemplate"].Value + ".toc";
							AddFile(filePath, files);
							xToc.Attributes["TocTemplate"].Value += ".toc";
						}
					}
					if (xToc.HasAttribute("UseTocUnderlay") && xToc.Attributes["UseTocUnderlay"].Value == "yes"
						&& xToc.HasAttribute("TocUnderlayFile"))
					{
						AddFileEx(xToc, files, "TocUnderlayFile");
					}
					if (xToc.HasAttribute("UseTocOverlay") && xToc.Attributes["UseTocOverlay"].Value == "yes"
						&& xToc.HasAttribute("TocOverlayFile"))
					{
						AddFileEx(xToc, files, "TocOverlayFile");
					}
				}

				// document.pmt is written first, from an in-memory copy of the modified XML, so
				// its size is known for the entry header.
				ZipEntry entry = new ZipEntry("document.pmt");
				using (MemoryStream ms = new MemoryStream())
				{
					xd.Save(ms);
					entry.DateTime = DateTime.Now;
					entry.Size = ms.Length;
					zipStream.PutNextEntry(entry);
					ms.Position = 0;
					StreamUtils.Copy(ms, zipStream, buffer);
					ms.Close();
				}

				// Each referenced file follows under its entry name and keeps its last-write time.
				foreach (string fn in files.Keys)
				{
					entry = new ZipEntry(files[fn]);
					FileInfo fi = new FileInfo(fn);
					entry.DateTime = fi.LastWriteTime;
					entry.Size = fi.Length;
					zipStream.PutNextEntry(entry);
					using (FileStream fss = File.OpenRead(fn))
					{
						StreamUtils.Copy(fss, zipStream, buffer);
						fss.Close();
					}
					zipStream.CloseEntry();
				}
				zipStream.Finish();
				zipStream.Close();
			}
		}

		#region IDisposable Members

		/// <summary>
		/// Deletes only top-level files, then the now-empty folder, and ignores failures. It does
		/// nothing unless LoadPmtX created the folder and it is still there.
		/// </summary>
		public void Dispose()
		{
			if (expandFolder.Length > 0 && Directory.Exists(expandFolder))
			{
				foreach (string fn in Directory.GetFiles(expandFolder))
				{
					try
					{
						File.Delete(fn);
					}
					catch { }
				}
				try
				{
					Directory.Delete(expandFolder);
				}
				catch { }
			}
		}

		#endregion
	}
}
