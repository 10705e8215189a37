/*
 * Lets the user pick a folder and loads its JPG files, sorted, into static fields shared with the
 * engine and the controls form. BrowseForImages returns true only when a folder was chosen and
 * held at least one match. On cancel, no match or an exception it returns false, and files keeps
 * its previous value.
 */
using System;
using System.Windows.Forms;
using System.IO;

namespace TimeLapseHDX_Player
{
    static class clsFileKeeper
    {
        /// <summary>
        /// Last folder picked; it is updated even when the folder turns out to hold no images.
        /// </summary>
        public static string pathtofiles = "";
        /// <summary>
        /// Null until a successful browse; frmControls treats null as nothing loaded.
        /// </summary>
        public static string[] files = null;

        public static bool BrowseForImages()
        {
            try
            {
                FolderBrowserDialog dlg = new FolderBrowserDialog();
                dlg.ShowNewFolderButton = false;
                dlg.SelectedPath = "D:\\Other_data\\_Photos";
                DialogResult res = dlg.ShowDialog();
                if (res == DialogResult.OK)
                {
                    pathtofiles = dlg.SelectedPath;
                }
                else
                {
                    dlg.Dispose();
                    return false;
                }

                dlg.Dispose();
                dlg = null;

                // Guards against a dialog that returns OK with an empty selection.
                if (pathtofiles == "")
                {
                    return false;
                }

                // Searches only the top folder, not subfolders. GetFiles promises no order, so the
                // array is sorted: frames play in name order.
                string[] found = Directory.GetFiles(pathtofiles, "*.JPG");
                Array.Sort(found);
                if (found.Length == 0)
                {
                    MessageBox.Show(null, "Couldn't locate any image files in selected directory.", "Warning",
                                     MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }

                // Assigned only after the empty check, so a failed browse leaves the previous list
                // playable.
                files = found;
                return true;
            }
            catch (Exception e)
            {
                // Errors such as an unreadable folder go only to the console, and the user sees no
                // message.
                Console.WriteLine(e.Message);
                return false;
            }
        }
    }
}
