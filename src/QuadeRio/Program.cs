using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;

namespace QuadeRio
{
    static class Program
    {
        /// <summary>
        /// Starts the wizard on the source folder given as the first argument. The form builds and
        /// splits paths on '\', so the paths are handed over in that form.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            frmMainControl form = new frmMainControl();

            // This build has no licence: it runs as the demo of the standard edition.
            form.blDemo = true;

            if (args.Length > 0)
            {
                string source = Path.GetFullPath(args[0]).TrimEnd(Path.DirectorySeparatorChar);
                form.strSourceDirectory = ToFormPath(source);
                AddFolderFiles(source, form.srcMboxFiles);
            }

            Application.Run(form);

            // Ends a run that the closed window left going: Mono aborts background threads when
            // Main returns, and the worker's catch would then show that abort in a box.
            Environment.Exit(0);
        }

        /// <summary>
        /// Adds a folder's own files, sorted, then those of its subfolders, sorted, so that each
        /// folder's files stand together.
        /// </summary>
        static void AddFolderFiles(string folder, ArrayList files)
        {
            string[] names = Directory.GetFiles(folder);
            Array.Sort(names, StringComparer.Ordinal);
            foreach (string name in names)
                files.Add(ToFormPath(name));

            string[] subFolders = Directory.GetDirectories(folder);
            Array.Sort(subFolders, StringComparer.Ordinal);
            foreach (string subFolder in subFolders)
                AddFolderFiles(subFolder, files);
        }

        static string ToFormPath(string path)
        {
            return path.Replace(Path.DirectorySeparatorChar, '\\');
        }
    }
}
