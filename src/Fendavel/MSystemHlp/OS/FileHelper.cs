using System;
using System.IO;
using System.IO.Compression;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;

namespace Fendavel.MSystemHlp.OS
{
    /// <summary>File and folder operations that report a SystemErrorCodes instead of throwing.</summary>
    public static class FileHelper
    {
        public static SystemErrorCodes CreateDirectory(string path)
        {
            return Run(path, () => Directory.CreateDirectory(path));
        }

        /// <summary>Deletes the folder with all its content; a missing folder is no error.</summary>
        public static SystemErrorCodes DeleteDirectory(string path)
        {
            return Run(path, () =>
            {
                if (Directory.Exists(path))
                    Directory.Delete(path, true);
            });
        }

        /// <summary>A missing file is no error.</summary>
        public static SystemErrorCodes DeleteFile(string path)
        {
            return Run(path, () =>
            {
                if (File.Exists(path))
                    File.Delete(path);
            });
        }

        /// <summary>
        /// Moves the content of source (files and subfolders) into target, creating target when
        /// missing; with overwrite, files already in target are replaced. The emptied source is removed.
        /// </summary>
        public static SystemErrorCodes MoveDirectory(string source, string target, bool overwrite)
        {
            if (string.IsNullOrEmpty(target))
                return SystemErrorCodes.ERROR_INVALID_PARAMETER;
            return Run(source, () =>
            {
                if (!Directory.Exists(source))
                    throw new DirectoryNotFoundException(source);
                MoveContent(source, target, overwrite);
                Directory.Delete(source, true);
            });
        }

        private static void MoveContent(string source, string target, bool overwrite)
        {
            Directory.CreateDirectory(target);
            foreach (string file in Directory.GetFiles(source))
            {
                string dest = Path.Combine(target, Path.GetFileName(file));
                if (File.Exists(dest))
                {
                    if (!overwrite)
                        throw new IOException("File exists: " + dest);
                    File.Delete(dest);
                }
                File.Move(file, dest);
            }
            foreach (string dir in Directory.GetDirectories(source))
                MoveContent(dir, Path.Combine(target, Path.GetFileName(dir)), overwrite);
        }

        /// <summary>Extracts the ZIP file into folder; with overwrite, existing files are replaced.</summary>
        public static SystemErrorCodes UnzipFile(string zipFile, string folder, bool overwrite)
        {
            if (string.IsNullOrEmpty(folder))
                return SystemErrorCodes.ERROR_INVALID_PARAMETER;
            return Run(zipFile, () =>
            {
                string root = Path.GetFullPath(folder);
                using (ZipArchive archive = new ZipArchive(File.OpenRead(zipFile), ZipArchiveMode.Read))
                {
                    foreach (ZipArchiveEntry entry in archive.Entries)
                    {
                        string dest = Path.GetFullPath(Path.Combine(root, entry.FullName));
                        if (!dest.StartsWith(root, StringComparison.OrdinalIgnoreCase))
                            throw new InvalidDataException("Entry outside the target folder: " + entry.FullName);
                        if (entry.FullName.EndsWith("/", StringComparison.Ordinal) || entry.FullName.EndsWith("\\", StringComparison.Ordinal))
                        {
                            Directory.CreateDirectory(dest);
                            continue;
                        }
                        Directory.CreateDirectory(Path.GetDirectoryName(dest));
                        if (File.Exists(dest) && !overwrite)
                            continue;
                        using (Stream input = entry.Open())
                        using (FileStream output = File.Create(dest))
                        {
                            input.CopyTo(output);
                        }
                    }
                }
            });
        }

        /// <summary>Writes text (UTF-8) to the file, appended with append.</summary>
        public static SystemErrorCodes StringToFile(string path, string text, bool append)
        {
            return Run(path, () =>
            {
                if (append)
                    File.AppendAllText(path, text ?? string.Empty, Encoding.UTF8);
                else
                    File.WriteAllText(path, text ?? string.Empty, Encoding.UTF8);
            });
        }

        /// <summary>
        /// Writes the serializable object in binary form to the file; an existing file is kept
        /// (ERROR_ALREADY_EXISTS) unless overwrite, or extended with append.
        /// </summary>
        public static SystemErrorCodes ObjectToFile(string path, object value, bool append, bool overwrite)
        {
            return Run(path, () =>
            {
                if (File.Exists(path) && !append && !overwrite)
                    throw new FileExistsException();
                string dir = Path.GetDirectoryName(Path.GetFullPath(path));
                Directory.CreateDirectory(dir);
                using (FileStream stream = new FileStream(path, append ? FileMode.Append : FileMode.Create))
                {
                    new BinaryFormatter().Serialize(stream, value);
                }
            });
        }

        /// <summary>Reads an object written by ObjectToFile.</summary>
        public static SystemErrorCodes FileToObject(string path, out object value)
        {
            object result = null;
            SystemErrorCodes rc = Run(path, () =>
            {
                using (FileStream stream = File.OpenRead(path))
                {
                    result = new BinaryFormatter().Deserialize(stream);
                }
            });
            value = result;
            return rc;
        }

        private sealed class FileExistsException : Exception
        {
        }

        private static SystemErrorCodes Run(string path, Action action)
        {
            if (string.IsNullOrEmpty(path))
                return SystemErrorCodes.ERROR_INVALID_PARAMETER;
            try
            {
                action();
                return SystemErrorCodes.ERROR_SUCCESS;
            }
            catch (FileExistsException)
            {
                return SystemErrorCodes.ERROR_ALREADY_EXISTS;
            }
            catch (FileNotFoundException)
            {
                return SystemErrorCodes.ERROR_FILE_NOT_FOUND;
            }
            catch (DirectoryNotFoundException)
            {
                return SystemErrorCodes.ERROR_FILE_NOT_FOUND;
            }
            catch (UnauthorizedAccessException)
            {
                return SystemErrorCodes.ERROR_ACCESS_DENIED;
            }
            catch (InvalidDataException)
            {
                return SystemErrorCodes.ERROR_INVALID_DATA;
            }
            catch (SerializationException)
            {
                return SystemErrorCodes.ERROR_INVALID_DATA;
            }
            catch (ArgumentException)
            {
                return SystemErrorCodes.ERROR_INVALID_NAME;
            }
            catch (NotSupportedException)
            {
                return SystemErrorCodes.ERROR_INVALID_NAME;
            }
            catch (IOException)
            {
                return SystemErrorCodes.ERROR_CAN_NOT_COMPLETE;
            }
        }
    }
}
