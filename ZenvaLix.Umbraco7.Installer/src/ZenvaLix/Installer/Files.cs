using System;
using System.IO;

namespace ZenvaLix.Installer
{
    /// <summary>Deletes a folder with all it holds; a folder that is not there is left so.</summary>
    public class DirectoryDeleter
    {
        private readonly DirectoryInfo _directory;

        public DirectoryDeleter(DirectoryInfo directory)
        {
            _directory = directory;
        }

        public void Delete(Action<Exception> exceptionHandler)
        {
            try
            {
                if (_directory.Exists)
                {
                    _directory.Delete(true);
                }
            }
            catch (Exception exception)
            {
                exceptionHandler(exception);
            }
        }
    }

    /// <summary>Keeps a copy of a file beside it (X.ticks.backup).</summary>
    public class FileBackup
    {
        private readonly FileInfo _file;

        public FileBackup(FileInfo file)
        {
            _file = file;
        }

        /// <summary>True when the copy was made.</summary>
        public bool Backup(Action<Exception> exceptionHandler)
        {
            try
            {
                _file.CopyTo(string.Format("{0}.{1}.backup", _file.FullName, DateTime.Now.Ticks));
                return true;
            }
            catch (Exception exception)
            {
                exceptionHandler(exception);
                return false;
            }
        }
    }

    /// <summary>Moves a file to its target, keeping a backup of a target that is there if asked to.</summary>
    public class FileMover
    {
        private readonly FileInfo _source;
        private readonly FileInfo _target;

        public FileMover(FileInfo source, FileInfo target)
        {
            _source = source;
            _target = target;
        }

        /// <summary>True when the file was moved.</summary>
        public bool Move(bool backupTargetFile, Action<Exception> exceptionHandler)
        {
            try
            {
                if (_target.Exists)
                {
                    if (backupTargetFile && !new FileBackup(_target).Backup(exceptionHandler))
                    {
                        return false;
                    }
                    _target.Delete();
                }
                _source.MoveTo(_target.FullName);
                return true;
            }
            catch (Exception exception)
            {
                exceptionHandler(exception);
                return false;
            }
        }
    }

    /// <summary>Moves a folder to its target; a target that is there is replaced when overwrite is asked for, else kept.</summary>
    public class DirectoryMover
    {
        private readonly DirectoryInfo _source;
        private readonly DirectoryInfo _target;
        private readonly bool _overwrite;

        public DirectoryMover(DirectoryInfo source, DirectoryInfo target, bool overwrite)
        {
            _source = source;
            _target = target;
            _overwrite = overwrite;
        }

        public void Move()
        {
            if (!Directory.Exists(_source.FullName))
            {
                return;
            }
            if (Directory.Exists(_target.FullName))
            {
                if (!_overwrite)
                {
                    return;
                }
                Directory.Delete(_target.FullName, true);
            }
            Directory.Move(_source.FullName, _target.FullName);
        }
    }

    /// <summary>Moves a folder onto its target only when the target is there, replacing it.</summary>
    public class DirectoryMoverIfTargetExist
    {
        private readonly DirectoryInfo _source;
        private readonly DirectoryInfo _target;

        public DirectoryMoverIfTargetExist(DirectoryInfo source, DirectoryInfo target)
        {
            _source = source;
            _target = target;
        }

        public void Move()
        {
            if (Directory.Exists(_target.FullName))
            {
                new DirectoryMover(_source, _target, true).Move();
            }
        }
    }

    /// <summary>Gives the default config files of a folder and its sub-folders (X.config.default) their working names (X.config).</summary>
    public class ConfigFileRenamer
    {
        private const string DefaultExtension = ".default";
        private readonly DirectoryInfo _directory;

        public ConfigFileRenamer(DirectoryInfo directory)
        {
            _directory = directory;
        }

        public void Rename(bool overwriteTargetConfigsIfExist, Action<Exception> exceptionHandler)
        {
            if (!_directory.Exists)
            {
                return;
            }
            foreach (var file in _directory.GetFiles("*.config" + DefaultExtension, SearchOption.AllDirectories))
            {
                try
                {
                    var target = file.FullName.Substring(0, file.FullName.Length - DefaultExtension.Length);
                    if (File.Exists(target))
                    {
                        if (!overwriteTargetConfigsIfExist)
                        {
                            continue;
                        }
                        File.Delete(target);
                    }
                    file.MoveTo(target);
                }
                catch (Exception exception)
                {
                    exceptionHandler(exception);
                }
            }
        }
    }
}
