namespace com.SollaTo
{
    using System.IO;
    using UnityEngine;

    public static class IOUtil
    {
        /// <summary>
        /// Creates the file, and its folder, when missing.
        /// </summary>
        public static void CreateFileIfNotExists(string path)
        {
            if (File.Exists(path))
                return;
            CreateDirectoryOf(path);
            // File.Create returns an open stream. Disposing it here keeps the file from staying
            // locked.
            File.Create(path).Dispose();
        }

        /// <summary>
        /// A path in directory that no file holds yet: "name.png", else "name (1).png", "name (2).png"...
        /// </summary>
        public static string GenerateUniquePath(string directory, string name, string extension)
        {
            var path = directory.SlashedCombinePath(name + extension);
            // Numbers fill from 1 upward. Example: with name.png and name (2).png present, this
            // returns name (1).png.
            for (var i = 1; File.Exists(path); i++)
                path = directory.SlashedCombinePath(string.Format("{0} ({1}){2}", name, i, extension));
            return path;
        }

        /// <summary>
        /// Joins with a forward slash: "sdcard".SlashedCombinePath("screenshots") is "sdcard/screenshots".
        /// </summary>
        public static string SlashedCombinePath(this string path, string other)
        {
            // No slash is trimmed: "a/" with "b" gives "a//b".
            return path + "/" + other;
        }

        /// <summary>
        /// Writes the texture as a PNG, creating the folder.
        /// </summary>
        public static void SaveToFile(this Texture2D texture, string path)
        {
            CreateDirectoryOf(path);
            // WriteAllBytes replaces any file already at the path.
            File.WriteAllBytes(path, texture.EncodeToPNG());
        }

        private static void CreateDirectoryOf(string path)
        {
            var directory = Path.GetDirectoryName(path);
            // A bare file name has an empty directory, and Directory.CreateDirectory throws on an
            // empty string.
            if (!string.IsNullOrEmpty(directory))
                Directory.CreateDirectory(directory);
        }
    }
}
