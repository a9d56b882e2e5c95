using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Microsoft.Win32;

namespace FCproExplorerExtension
{
    /// <summary>
    /// Keeps a form's bounds as one "x;y;width;height" value under a per-user registry key.
    /// </summary>
    public static class WindowsPosition
    {
        /// <summary>
        /// Applies the stored bounds to the form.
        /// </summary>
        /// <param name="registryKey">Key under HKEY_CURRENT_USER.</param>
        /// <param name="valueName">Value that holds the bounds.</param>
        /// <param name="form">Form to place.</param>
        /// <param name="normal">If TRUE the stored size is applied too, if FALSE only the location.</param>
        /// <returns>TRUE if a stored position was applied.</returns>
        public static bool LoadPosition(string registryKey, string valueName, Form form, bool normal)
        {
            try
            {
                using (RegistryKey rk = Registry.CurrentUser.OpenSubKey(registryKey))
                {
                    if (rk == null) return false;

                    string[] values = rk.GetValue(valueName, "").ToString().Split(';');
                    if (values.Length != 4) return false;

                    Rectangle bounds = new Rectangle(Int32.Parse(values[0], CultureInfo.InvariantCulture), Int32.Parse(values[1], CultureInfo.InvariantCulture),
                        Int32.Parse(values[2], CultureInfo.InvariantCulture), Int32.Parse(values[3], CultureInfo.InvariantCulture));

                    // A position left on a screen that is gone is not used.
                    if (!Screen.FromRectangle(bounds).WorkingArea.IntersectsWith(bounds)) return false;

                    form.StartPosition = FormStartPosition.Manual;
                    form.Location = bounds.Location;
                    if (normal) form.Size = bounds.Size;
                    return true;
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Stores the form's normal bounds.
        /// </summary>
        /// <param name="registryKey">Key under HKEY_CURRENT_USER.</param>
        /// <param name="valueName">Value that holds the bounds.</param>
        /// <param name="form">Form whose bounds are stored.</param>
        public static void SavePosition(string registryKey, string valueName, Form form)
        {
            try
            {
                Rectangle bounds = (form.WindowState == FormWindowState.Normal ? form.Bounds : form.RestoreBounds);
                using (RegistryKey rk = Registry.CurrentUser.CreateSubKey(registryKey))
                {
                    if (rk != null)
                    {
                        rk.SetValue(valueName, String.Format(CultureInfo.InvariantCulture, "{0};{1};{2};{3}", bounds.X, bounds.Y, bounds.Width, bounds.Height));
                        rk.Close();
                    }
                }
            }
            catch { }
        }
    }
}
