using System;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;

namespace Zensator
{
    /// <summary>
    /// File access for assets and saved data. A relative path is taken from the Unity project
    /// folder (the parent of Application.dataPath, the editor's working folder), so
    /// "Assets/Data/x.bin" and "Data/Test/x.txt" mean the same files wherever the process runs.
    /// An instance is an open binary file (see OpenBinary).
    /// </summary>
    public class JFile : IDisposable
    {
        private readonly Stream _stream;

        public BinaryReader BinaryReader { get; }

        private JFile(Stream stream)
        {
            _stream = stream;
            BinaryReader = new BinaryReader(stream);
        }

        public void Dispose()
        {
            BinaryReader.Dispose();
            _stream.Dispose();
        }

        /// <summary>
        /// Full path of a path given relative to the project folder.
        /// </summary>
        public static string GetFullPath(string path)
        {
            if (Path.IsPathRooted(path))
            {
                return path;
            }
            var dataPath = Application.dataPath;
            var projectPath = string.IsNullOrEmpty(dataPath) ? null : Path.GetDirectoryName(dataPath);
            return string.IsNullOrEmpty(projectPath) ? Path.GetFullPath(path) : Path.Combine(projectPath, path);
        }

        public static bool Exists(string path)
        {
            return !string.IsNullOrEmpty(path) && File.Exists(GetFullPath(path));
        }

        /// <summary>
        /// Opens the file for reading through BinaryReader; dispose the result to close it.
        /// useAsync opens the stream for asynchronous I/O.
        /// </summary>
        public static JFile OpenBinary(string path, bool useAsync = false)
        {
            var stream = new FileStream(GetFullPath(path), FileMode.Open, FileAccess.Read, FileShare.Read, 4096,
                useAsync ? FileOptions.Asynchronous : FileOptions.None);
            return new JFile(stream);
        }

        public static byte[] ReadAllBytes(string path)
        {
            return File.ReadAllBytes(GetFullPath(path));
        }

        /// <summary>
        /// Reads the text as UTF-8 (or the encoding its byte order mark names).
        /// </summary>
        public static string ReadAllText(string path)
        {
            return File.ReadAllText(GetFullPath(path), Encoding.UTF8);
        }

        /// <summary>
        /// With useAsync false the file is read at once and the returned task is already done.
        /// </summary>
        public static Task<byte[]> ReadAllBytesAsync(string path, bool useAsync = true)
        {
            return useAsync ? File.ReadAllBytesAsync(GetFullPath(path)) : Task.FromResult(ReadAllBytes(path));
        }

        public static Task<string> ReadAllTextAsync(string path, bool useAsync = true)
        {
            return useAsync ? File.ReadAllTextAsync(GetFullPath(path), Encoding.UTF8) : Task.FromResult(ReadAllText(path));
        }

        /// <summary>
        /// Writes (or overwrites) the file, creating its folder first when it does not exist.
        /// </summary>
        public static async Task WriteAllBytesAsync(string path, byte[] bytes, bool useAsync = true)
        {
            var fullPath = GetFullPath(path);
            var directory = Path.GetDirectoryName(fullPath);
            if (!string.IsNullOrEmpty(directory))
            {
                Directory.CreateDirectory(directory);
            }
            if (useAsync)
            {
                await File.WriteAllBytesAsync(fullPath, bytes);
            }
            else
            {
                File.WriteAllBytes(fullPath, bytes);
            }
        }
    }
}
