using System;
using System.IO;

namespace Tests
{
    static class SaveLoad
    {
        /// <summary>
        /// Saves data to a temporary file through the type's own Save, reads it back through its
        /// Load, and deletes the file.
        /// </summary>
        public static T RoundTrip<T>(T data, Action<T, string> save, Func<string, T> load)
        {
            string file = Path.GetTempFileName();
            try
            {
                save(data, file);
                return load(file);
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
