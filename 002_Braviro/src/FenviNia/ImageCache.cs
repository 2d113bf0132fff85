using System;
using System.Collections.Generic;
using System.IO;

namespace FenviNia
{
    /// <summary>
    /// Clase Estatica. Imagenes en Memoria.
    /// </summary>
    internal static class ImageCache
    {
        /// <summary>
        /// Carga en memoria imagenes basandose en nombre de archivos PNG en una carpeta al nivel del ejecutable
        /// </summary>
        /// <returns>Las imagenes se guardan en un diccionario accesible en toda la apliacion</returns>
        internal static void LoadImages()
        {
            // A non-empty dictionary means the images are already loaded. If the folder holds no
            // PNG files, the count stays zero and every later call scans again.
            if (Images.Count != 0) return;

            string imagesFolder = Path.Combine(Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath), "Images");

            string resourcesZip = AppHelpers.GetExecutableDirectory() + "\\Resources.zip";
            if (File.Exists(resourcesZip))
            {
                AppHelpers.CopyShellFolder(resourcesZip, imagesFolder);
                // File.Move throws if the target already exists, so any earlier ".extracted" copy
                // is removed first.
                AppHelpers.DeleteFileIfExists(resourcesZip + ".extracted");
                File.Move(resourcesZip, resourcesZip + ".extracted");
            }

            String[] files = Directory.GetFiles(imagesFolder, "*.PNG");

            foreach (String file in files)
            {
                // The key is the bare file name, e.g. "Images\Logo.PNG" becomes "Logo".
                Images.Add(Path.GetFileNameWithoutExtension(file), System.Drawing.Image.FromFile(file));
            }
        }
        internal static Dictionary<string, System.Drawing.Image> Images = new Dictionary<string, System.Drawing.Image>();
    }
}
