/*
 * Keeps the A/B toggle on disk as two folders named after the sides, plus an empty "<side>.active"
 * marker file in the base folder. The constructor infers the current side from the marker files,
 * then from the side folders, and finally falls back to B. WriteToInactiveAndToggle deletes the
 * inactive folder, lets the caller rebuild it and then moves the marker, all inside the base class
 * lock that flips the side. An IOException while deleting the folder or moving the marker is
 * rethrown as ToggleError.
 */
using System;
using System.IO;
using System.Linq;

namespace ZenvaLix.Search.Lucene.Toggle
{
    public class FileBackedToggle : SimpleToggle
    {
        private readonly string _path;

        public FileBackedToggle(string path)
        {
            _path = path ?? throw new ArgumentNullException(nameof(path));
            
            lock (Door)
            {
                Side = InferCurrentValueFromMarkerFiles();
            }
        }

        public void WriteToInactiveAndToggle(Action<Uri> action)
        {
            // This lambda is the Action<Side> given to the base overload. It runs under Door with
            // the side that becomes active once it returns.
            WriteToInactiveAndToggle(side =>
            {
                try
                {
                    // Deleting the whole folder first means the caller writes a fresh index
                    // instead of adding to old files.
                    DeleteIndexDirectory(side);
                }
                catch (IOException e)
                {
                    throw new ToggleError(
                        $"Some process is holding on to the index at the inactive '{side}' side. " +
                        $"I was trying to delete the inactive index but was not allowed to. It might be you have the index folder open in Windows Explorer or Luke? "+
                        $"Or it could be because one or more ASP.NET worker threads are still reading from the '{side}' index. " +
                        $"Try to give the ASP.NET worker pool a few seconds to let go of the file locks before trying again.",
                        e);
                }

                var uri = new Uri(Path.Combine(_path, side.ToString()), UriKind.RelativeOrAbsolute);

                // If the action throws, neither the marker nor the side changes, and the partly
                // written folder stays inactive.
                action.Invoke(uri);

                try
                {
                    // The old marker is deleted before the new one is created. If creating it then
                    // fails, no marker is left, and the next start falls back to the folders; the
                    // in-memory side does not flip.
                    DeleteCurrentMarkerFile(side.Other());
                    CreateOtherMarkerFile(side);
                }
                catch (IOException e)
                {
                    throw new ToggleError(
                        $"Some process is holding on to the one of the marker files 'A.Active' or 'B.active'. " +
                        $"I was trying to delete a file named '{side.Other()}.active' and create '{side}.active' but was not allowed to. " +
                        $"Please check that the files are not open in any program. It could also be Windows Defender or Windows Search Indexer?",
                        e);
                }
            });
        }

        public void WriteToActive(Action<Uri> action)
        {
            WriteToActive((Side side) =>
            {
                var uri = new Uri(Path.Combine(_path, side.ToString()), UriKind.RelativeOrAbsolute);

                action.Invoke(uri);
            });
        }

        private void DeleteIndexDirectory(Side side)
        {
            var indexDirectory = Path.Combine(_path, $"{side}");

            if (Directory.Exists(indexDirectory))
            {
                Directory.Delete(indexDirectory, recursive: true);
            }
        }

        private void CreateOtherMarkerFile(Side side)
        {
            // Marker files are empty; only the name, such as "A.active", carries meaning. The base folder is
            // missing when the side was written with nothing (an empty database).
            Directory.CreateDirectory(_path);
            File.Create(Path.Combine(_path, $"{side}.active")).Close();
        }

        private void DeleteCurrentMarkerFile(Side side)
        {
            // File.Delete does nothing when the file is absent, so a first toggle with no marker
            // still goes ahead.
            File.Delete(Path.Combine(_path, $"{side}.active"));
        }

        /// <summary>
        /// With no base folder the result is B, so the first rebuild writes A. Two or more markers
        /// go by the newest write time, one marker by its name, and no markers by the folders.
        /// </summary>
        Side InferCurrentValueFromMarkerFiles()
        {
            if (!Directory.Exists(_path))
            {
                return Side.B;
            }

            var filesNamesOfActiveSearchIndexes = Directory.EnumerateFiles(_path, "*.active")
                .ToList();

            if (filesNamesOfActiveSearchIndexes?.Count >= 2)
                return InferFromLatestWriteTime(filesNamesOfActiveSearchIndexes);
            if (filesNamesOfActiveSearchIndexes?.Count == 1)
                return InferFromFilename(filesNamesOfActiveSearchIndexes.Single());

            return InferFromDirectoryStructure();
        }

        Side InferFromDirectoryStructure()
        {
            // Find Actual Side A|B based on lastwrite timestamp
            var searchIndexes = Directory.EnumerateDirectories(_path, "?").ToList();
            // The "?" pattern matches folder names one character long, such as A or B.
            if (searchIndexes?.Count() >= 2)
                return InferFromLatestWriteTime(searchIndexes);
            if (searchIndexes?.Count() == 1)
                return InferFromFilename(searchIndexes.Single());

            return Side.B;
        }

        Side InferFromLatestWriteTime(System.Collections.Generic.IEnumerable<string> paths)
        {
            // Paths without a matching side folder are dropped; if none remain, First throws. If
            // A.active was written at 10:00 and B.active at 11:00 and both folders exist, the
            // result is B.
            var pathWithLatestWriteTime = paths
                .Where(CorrespondingDirectoryExists)
                .OrderBy(File.GetLastWriteTime)
                .Reverse()
                .First();

            return InferFromFilename(pathWithLatestWriteTime);
        }

        static bool CorrespondingDirectoryExists(string path)
        {
            var directoryName = Path.GetFileNameWithoutExtension(path);
            return Directory.Exists(Path.Combine(Path.GetDirectoryName(path), directoryName));
        }

        /// <summary>
        /// A name that is not a Side, or a marker whose folder is gone, gives A.
        /// </summary>
        Side InferFromFilename(string path)
        {
            return Enum.TryParse<Side>(Path.GetFileNameWithoutExtension(path), out var side)
                   && CorrespondingDirectoryExists(path)
                ? side
                : Side.A;
        }
    }

    /// <summary>
    /// The IOException is kept as the InnerException.
    /// </summary>
    public class ToggleError : Exception
    {
        public ToggleError(string message, IOException ioException) 
            : base(message, ioException)
        {
        }
    }
}
