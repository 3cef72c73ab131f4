using System.IO;
using ElviRa.Localization;

namespace ElviRa.Web.Util.Localization {
    /// <summary>
    /// Reads template sets from the .txt files in the strings folder: the set "Base" in culture
    /// "fr" is "Base.fr.txt". A file holds one template a line, "tag=value" split at the first '=';
    /// blank lines and lines starting with ';' are skipped.
    /// </summary>
    public class FileTemplateSetLoader {
        private readonly string _path;

        public FileTemplateSetLoader(string path) {
            _path = path;
        }

        /// <summary>
        /// Null when the set has no file for this culture.
        /// </summary>
        public ITemplateSet Load(string fileName) {
            var file = Path.Combine(_path, fileName);
            return File.Exists(file) ? new FileTemplateSet(file) : null;
        }

        private class FileTemplateSet : ITemplateSet {
            private readonly StreamReader _reader;

            public FileTemplateSet(string file) {
                _reader = new StreamReader(file, true);
            }

            public Template GetNextTemplate() {
                string line;
                while ((line = _reader.ReadLine()) != null) {
                    var split = line.IndexOf('=');
                    if (line.Length == 0 || line[0] == ';' || split <= 0) continue;
                    return new Template(line.Substring(0, split), line.Substring(split + 1));
                }
                return null;
            }

            public void Dispose() {
                _reader.Dispose();
            }
        }
    }

    /// <summary>
    /// One named file set. The base culture's templates may also stand in a file without a
    /// culture part ("Base.txt"), as older string folders have them, read when "Base.en.txt" is absent.
    /// </summary>
    public class CompatibilityTemplateProvider : ITemplateProvider {
        private const string BaseCulture = "en";
        private readonly FileTemplateSetLoader _loader;
        private readonly string _name;

        public CompatibilityTemplateProvider(FileTemplateSetLoader loader, string name) {
            _loader = loader;
            _name = name;
        }

        public ITemplateSet Load(string culture) {
            var set = _loader.Load(_name + "." + culture + ".txt");
            if (set == null && culture == BaseCulture) {
                set = _loader.Load(_name + ".txt");
            }
            return set;
        }
    }
}
