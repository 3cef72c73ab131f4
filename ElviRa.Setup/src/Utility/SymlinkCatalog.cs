/*
 * Keeps a reference-counted store of files in a catalog directory, recorded in index.json as a map
 * from each stored file's relative path to the references using it. Files are stored by content
 * hash, so identical content is copied once and shared. An instance acts for one reference: Open
 * loads the index and keeps the file locked, Install and Uninstall add or drop that reference, and
 * Close writes the index back when asked and something changed; Install and Uninstall need Open
 * first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using Newtonsoft.Json;
using ElviRa.Utility;

namespace ElviRa.Setup.Utility
{
    public class SymlinkCatalog
    {
        private class Index : Dictionary<string, List<string>>
        {
            public Index() : base(StringComparer.OrdinalIgnoreCase) { }
        }
        
        private readonly string _catalogDir;
        private readonly string _reference;

        private FileStream _fileStream;
        private Index _index;
        /// <summary>
        /// Set only when a reference is added or removed, so Close(true) skips rewriting an
        /// unchanged index.
        /// </summary>
        private bool _modified = false;

        public SymlinkCatalog(string catalogDir, string reference)
        {
            _catalogDir = Path.GetFullPath(catalogDir);
            _reference = reference;
        }

        public bool Exists()
        {
            return File.Exists(IndexFilename);
        }

        public void Open()
        {
            FileSys.CreateFolder(_catalogDir);
            // FileShare.None keeps other processes from opening the index until Close;
            // OpenOrCreate gives an empty file on first use.
            _fileStream = File.Open(IndexFilename, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None);
            _index = Deserialize(Read(_fileStream));
        }

        public void Close(bool save)
        {
            try
            {
                // The using disposes the stream even when Save throws, and Reset in finally clears
                // state so the instance can be opened again.
                using (_fileStream)
                    if (save && _modified)
                        Save();
            }
            finally
            {
                Reset();
            }
        }

        private void Save()
        {
            // An empty index removes the index file instead of writing an empty map; the stream is
            // closed first so the file can be deleted.
            if (_index.Count > 0)
            {
                Write(_fileStream, Serialize(_index));
            }
            else
            {
                _fileStream.Close();
                FileSys.DeleteFile(IndexFilename);
                FileSys.DeleteEmptyFolder(IndexFilename);
            }
        }

        private string IndexFilename => Path.Combine(_catalogDir, "index.json");

        private static string Serialize(Index index)
        {
            return JsonConvert.SerializeObject(index);
        }

        private static Index Deserialize(string json)
        {
            // An empty file deserializes to null, which becomes an empty index.
            return JsonConvert.DeserializeObject<Index>(json) ?? new Index();
        }

        private static string Read(FileStream fileStream)
        {
            using (var reader = new StreamReader(fileStream, Encoding.UTF8, false, 4096, true))
                return reader.ReadToEnd();
        }

        private static void Write(FileStream fileStream, string text)
        {
            // Truncating also moves the position, left at the end by Read, back to zero, so the
            // new text replaces the old.
            fileStream.SetLength(0);
            using (var writer = new StreamWriter(fileStream, Encoding.UTF8, 4096, true))
                writer.Write(text);
        }

        private void Reset()
        {
            _index = null;
            _fileStream = null;
            _modified = false;
        }

        private string AbsoluteTargetPath(string relTargetPath)
        {
            return Path.Combine(_catalogDir, relTargetPath);
        }

        /// <summary>
        /// Path.Combine returns an absolute path unchanged, so this strips the catalog directory
        /// and separator: with _catalogDir C:\cat, C:\cat\Foo.dll\ab12.dll becomes
        /// Foo.dll\ab12.dll.
        /// </summary>
        private string RelativeTargetPath(string path)
        {
            return AbsoluteTargetPath(path).Substring(_catalogDir.Length + 1);
        }

        public string Install(string sourceFile)
        {
            var relTargetPath = CalculateTarget(sourceFile);
            var targetPath   = AbsoluteTargetPath(relTargetPath);
            CopyTarget(sourceFile, targetPath);
            Reference(relTargetPath);
            return targetPath;
        }

        /// <summary>
        /// For lib/Foo.dll this gives Foo.dll/&lt;hash&gt;.dll, so each distinct content of a file
        /// sits beside the others in a folder named after the file.
        /// </summary>
        private static string CalculateTarget(string sourceFile)
        {
            var fileName  = Path.GetFileName(sourceFile);
            var extension = Path.GetExtension(sourceFile);
            var hashed    = HashContents(sourceFile);
            return Path.Combine(fileName, hashed + extension);
        }

        private static string HashContents(string fileName)
        {
            using (var filestream = File.OpenRead(fileName))
            using (var sha1       = SHA1.Create())
                return Hex.Encode(sha1.ComputeHash(filestream));
        }

        private static void CopyTarget(string file, string targetPath)
        {
            // A stored file is named by its content hash, so an existing one already holds the
            // same bytes and is not copied again; new copies are made read-only.
            if (!FileSys.FileExists(targetPath))
            {
                FileSys.CopyFile(file, targetPath);
                FileSys.SetReadOnly(targetPath);
            }
        }

        private void Reference(string relTargetPath)
        {
            if (!_index.TryGetValue(relTargetPath, out var refs))
                _index.Add(relTargetPath, refs = new List<string>());
            if (!refs.Contains(_reference))
            {
                refs.Add(_reference);
                _modified = true;
            }
        }

        public void Uninstall(string targetPath)
        {
            var relTargetPath = RelativeTargetPath(targetPath);
            if (_index.TryGetValue(relTargetPath, out var references))
                Uninstall(relTargetPath, references);
        }

        public void UninstallAll(Action<string,Exception> onDeleted)
        {
            foreach (var item in Referenced())
                Uninstall(item.Key, item.Value, onDeleted);
        }

        private IEnumerable<KeyValuePair<string, List<string>>> Referenced()
        {
            // ToList snapshots the matches because Uninstall removes entries from _index while
            // UninstallAll iterates.
            return _index.Where(entry => entry.Value.Contains(_reference)).ToList();
        }

        private void Uninstall(string relTargetPath, List<string> references, Action<string,Exception> onDeleted = null)
        {
            // Only when this reference was listed does anything change; the file is deleted once
            // its last reference is gone.
            if (references.Remove(_reference))
            {
                _modified = true;
                if (references.Count == 0)
                {
                    _index.Remove(relTargetPath);
                    var targetPath = AbsoluteTargetPath(relTargetPath);
                    try
                    {
                        FileSys.DeleteFile(targetPath);
                        FileSys.DeleteEmptyFolder(targetPath);
                        onDeleted?.Invoke(targetPath, null);
                    }
                    catch (Exception e)
                    {
                        // Without a callback a delete failure is rethrown; with one it is reported
                        // and the remaining entries are still processed.
                        if (onDeleted == null)
                            throw;

                        onDeleted.Invoke(targetPath, e);
                    }
                }
            }
        }

        public override string ToString()
        {
            return $"symlink catalog [{_reference}] {_catalogDir}";
        }
    }
}
