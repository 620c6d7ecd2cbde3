using System.IO;
using UnityEngine;

namespace Resource.Data
{
    /// <summary>
    /// Saves, loads and deletes data files. A path is taken under Application.persistentDataPath
    /// (e.g. "/UserData.gls") unless aAbsolutePath.
    /// </summary>
    public static class FileManager
    {
        /// <summary>
        /// Writes aData as JSON (indented when aFormatAsJson); false when the file can't be
        /// written.
        /// </summary>
        public static bool Save<T>(string aFilePath, T aData, bool aFormatAsJson, bool aAbsolutePath)
        {
            string path = GetPath(aFilePath, aAbsolutePath);
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.WriteAllText(path, JsonUtility.ToJson(aData, aFormatAsJson));
                return true;
            }
            catch (IOException)
            {
                return false;
            }
        }

        /// <summary>
        /// The file's text when T is string, otherwise the object read from its JSON; default when
        /// the file is missing or empty.
        /// </summary>
        public static T Load<T>(string aFilePath, bool aAbsolutePath)
        {
            string path = GetPath(aFilePath, aAbsolutePath);
            if (!File.Exists(path))
            {
                return default(T);
            }

            string text = File.ReadAllText(path);
            if (typeof(T) == typeof(string))
            {
                return (T)(object)text;
            }
            return string.IsNullOrEmpty(text) ? default(T) : JsonUtility.FromJson<T>(text);
        }

        public static void Delete(string aFilePath, bool aAbsolutePath)
        {
            string path = GetPath(aFilePath, aAbsolutePath);
            if (File.Exists(path))
            {
                File.Delete(path);
            }
        }

        private static string GetPath(string aFilePath, bool aAbsolutePath)
        {
            return aAbsolutePath ? aFilePath : Application.persistentDataPath + aFilePath;
        }
    }
}
