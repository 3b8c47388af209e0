/*
 * Validates and works on folders for setup. CheckPathValid accepts an install path only if it is
 * rooted, resolvable and not a UNC-style path, and is either an empty writable folder or one that
 * can be created. Every rejection is a UserMessageException that carries a localized message. The
 * other helpers delete, compare and copy folders, and build a package cache path from bootstrapper
 * data.
 */
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using System;
using System.IO;

namespace FineReader.Setup.UI
{
    static class FileSystem
    {
        // Проверяем путь для установки фичи ect.
        internal static void CheckPathValid(string dir)
        {
            // Path must be rooted
            if (!Path.IsPathRooted(dir))
                throw new UserMessageException(Resource.InvalidLocation_Page_Text);

            // FullyQualifiedName
            string dirFull;
            // Any exception from GetFullPath, such as one caused by invalid characters, is
            // reported with the same invalid-location message as an unrooted path.
            try
            {
                dirFull = Path.GetFullPath(dir);
            }
            catch (Exception)
            {
                throw new UserMessageException(Resource.InvalidLocation_Page_Text);
            }

            // Check if directory is a network folder
            if (IsRemotePath(dir))
            {
                // Checked on the text as typed, so "\\server\share" and "//server/share" are
                // rejected while a drive letter mapped to a share passes.
                throw new UserMessageException(string.Format(Resource.Error_Path_Is_Remote, dir));
            }

            // If folder is already existed
            if (System.IO.Directory.Exists(dirFull))
            {
                // Под установку можно указать только пустую существующую папку.
                if (!IsEmptyDirectory(new DirectoryInfo(dirFull)))
                    throw new UserMessageException(string.Format(Resource.Error_Directory_Not_Empty, dir));

                // An existing folder must be empty and also writable; writability is tested by
                // creating and deleting a throwaway file.
                string tempFile = Path.Combine(dirFull, "AccessTest.tmp");

                // Try to create dummy file for checking filesystem access right
                try
                {
                    // The using block disposes the stream at once, so the file is closed before
                    // Delete runs.
                    using (File.Create(tempFile)) { }
                    File.Delete(tempFile);
                }
                catch (Exception e)
                {
                    // Throw new user message message or exception on error
                    throw new UserMessageException(string.Format(Resource.Error_Path_Is_Not_Accessed, dir), e);
                }
            }
            else
            {
                try
                {
                    // A missing folder is accepted only if it can be created; TryCreateDirectory
                    // removes what it made, so validation leaves no new folders behind.
                    TryCreateDirectory(dirFull);
                }
                catch (Exception e)
                {
                    // Throw new user message message or exception on error
                    throw new UserMessageException(string.Format(Resource.Error_Path_Is_Not_Accessed, dir), e);
                }
            }
        }

        internal static bool IsRemotePath(string dir)
        {
            // The check is on the text only: paths starting with two backslashes or two forward
            // slashes count as remote.
            return dir.StartsWith("\\\\") || dir.StartsWith("//");
        }

        /// <summary>
        /// Creates the whole path, then deletes it back up to the nearest folder that already
        /// existed. For example, if C:\A exists and the path is C:\A\B\C, it creates B and C,
        /// deletes C, then deletes B, and stops at A.
        /// </summary>
        static void TryCreateDirectory(string path)
        {
            DirectoryInfo dirFull = new DirectoryInfo(path);
            DirectoryInfo dirParent = dirFull;

            // Полный путь папки недоступен.
            // Будем последовательно "подниматься" вверх по дереву, пока не найдем существующую папку.
            while (!dirParent.Exists)
                dirParent = dirParent.Parent;

            // DirectoryInfo.Create builds all missing intermediate levels in one call and throws
            // if any of them cannot be made.
            dirFull.Create();

            // Брошенный при полном пути exception гарантировать, что мы cможем спокойно удалить
            // промежуточные, созданные автоматически, папки
            while ((IsEmptyDirectory(dirFull)) && (dirFull.FullName != dirParent.FullName))
            {
                // The loop also stops at any folder that is not empty, so existing content is
                // never removed.
                dirFull.Delete();
                dirFull = dirFull.Parent;
            }
        }

        #region checkEmptyDir
        /// <summary>
        /// Counts files plus subfolders; GetFiles throws DirectoryNotFoundException when the folder
        /// does not exist.
        /// </summary>
        static bool IsEmptyDirectory(DirectoryInfo dirInfo)
        {
            return (dirInfo.GetFiles().Length + dirInfo.GetDirectories().Length) == 0;
        }

        /// <summary>
        /// Unlike IsEmptyDirectory, a missing folder gives false here instead of an exception.
        /// </summary>
        internal static bool IsDirectoryNotEmpty(string dir)
        {
            DirectoryInfo dirFull = new DirectoryInfo(dir);
            if (!Directory.Exists(dir))
                return false;

            return (dirFull.GetFiles().Length + dirFull.GetDirectories().Length) > 0;
        }
        #endregion

        /// <summary>
        /// Builds &lt;CommonApplicationData&gt;\Package Cache\&lt;productCode&gt;v&lt;version&gt;.
        /// For example, product code "{X}" with version "1.0" yields ...\Package Cache\{X}v1.0.
        /// </summary>
        internal static string GetPackageCacheFolder(string packageId)
        {
            string commonAppData = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            string cacheDir = Path.Combine(commonAppData, @"Package Cache");

            string productCode = App.Current.BootstrapperApplicationData.GetPackageProductCode(packageId);
            string version = App.Current.BootstrapperApplicationData.GetPackageVersion(packageId);

            return Path.Combine(cacheDir, productCode + 'v' + version);
        }

        /// <summary>
        /// Returns true both when the folder is deleted recursively and when it was already absent;
        /// returns false only if Delete throws, after logging the message.
        /// </summary>
        internal static bool DeleteFolder(string dir)
        {
            try
            {
                if (Directory.Exists(dir))
                {
                    Directory.Delete(dir, true);
                    Log.Write(LogLevel.Verbose, "Directory '" + dir + "' is deleted.");
                }
                return true;
            }
            catch (Exception e)
            {
                Log.Write(LogLevel.Standard, "Unable to delete directory '" + dir + "': " + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Both paths are resolved to full form and lose their trailing backslashes before a
        /// case-insensitive compare, so "C:\App\" equals "c:\app".
        /// </summary>
        internal static bool PathsEqual(string path1, string path2)
        {
            path1 = Path.GetFullPath(path1).TrimEnd('\\');
            path2 = Path.GetFullPath(path2).TrimEnd('\\');

            return String.Compare(path1, path2, StringComparison.InvariantCultureIgnoreCase) == 0;
        }
        /// <summary>
        /// Copies files and subfolders recursively without overwriting files that already exist at
        /// the destination; throws if the source folder is missing.
        /// </summary>
        internal static void CopyFolderContent(string srcDir, string destDir)
        {
            if (!System.IO.Directory.Exists(srcDir))
            {
                throw new Exception("Directory doesn't exist: " + srcDir);
            }

            // A trailing separator on both paths makes the later Replace swap the whole prefix,
            // for example "C:\src\" for "D:\dst\".
            srcDir = NormalizePath(srcDir);
            destDir = NormalizePath(destDir);

            CopyFolder(srcDir, destDir);
        }
        static string NormalizePath(string dir)
        {
            if (!dir.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
            {
                return dir + System.IO.Path.DirectorySeparatorChar.ToString();
            }
            return dir;
        }
        static void CopyFolder(string srcDir, string destDir)
        {
            if (!System.IO.Directory.Exists(destDir))
            {
                System.IO.Directory.CreateDirectory(destDir);
            }

            foreach (string file in System.IO.Directory.GetFiles(srcDir))
            {
                // Maps a source file to its destination by replacing the source prefix text, so
                // C:\src\a.txt becomes D:\dst\a.txt.
                string destFile = file.Replace(srcDir, destDir);
                // Files already present at the destination are skipped, not overwritten.
                if (!System.IO.File.Exists(destFile))
                {
                    System.IO.File.Copy(file, destFile);
                }
            }
            foreach (string directory in System.IO.Directory.GetDirectories(srcDir))
            {
                string srcDirectory = System.IO.Path.Combine(srcDir, directory);
                string destDirectory = directory.Replace(srcDir, destDir);
                // Recursion goes back through CopyFolderContent, so each subfolder path is
                // normalized again before its own copy.
                CopyFolderContent(srcDirectory, destDirectory);
            }
        }
    }
}
