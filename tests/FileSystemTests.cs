/*
 * Tests FileSystem.CheckPathValid against real folders under the temp directory. A bad path is
 * reported through a UserMessageException whose message is a formatted Resource string. A valid
 * path passes without an exception.
 */
using System.IO;
using Xunit;

namespace FineReader.Setup.UI.Tests
{
    public class FileSystemTests
    {
        private static string NewTempFolder()
        {
            // A random name keeps each test's folder separate from other runs.
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(path);
            return path;
        }

        [Fact]
        public void RefusesRelativeNetworkAndNonEmptyFolders()
        {
            string full = NewTempFolder();
            File.WriteAllText(Path.Combine(full, "file.txt"), "");

            Assert.Equal(Resource.InvalidLocation_Page_Text, Assert.Throws<UserMessageException>(() => FileSystem.CheckPathValid("relative/folder")).Message);
            // A path starting with two slashes is treated as remote, and the message includes the
            // path as given.
            Assert.Equal(string.Format(Resource.Error_Path_Is_Remote, "//server/share"), Assert.Throws<UserMessageException>(() => FileSystem.CheckPathValid("//server/share")).Message);
            Assert.Equal(string.Format(Resource.Error_Directory_Not_Empty, full), Assert.Throws<UserMessageException>(() => FileSystem.CheckPathValid(full)).Message);
            Directory.Delete(full, true);
        }

        [Fact]
        public void AcceptsNewOrEmptyFolderLeavingNothingBehind()
        {
            string root = NewTempFolder();

            // A path whose folders do not exist yet is accepted.
            FileSystem.CheckPathValid(Path.Combine(root, "a", "b"));
            FileSystem.CheckPathValid(root);

            // Any folders the check creates are removed again, so the root is still empty
            // afterwards.
            Assert.Empty(Directory.GetFileSystemEntries(root));
            Directory.Delete(root);
        }
    }
}
