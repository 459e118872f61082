/*
 * Checks that each store-key class returns exactly the bytes embedded in its own source. The test
 * reads that source file from the repository and decodes the literal passed to FromBase64String.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine.Purchasing.Security;
using Xunit;

namespace Tests
{
    public class TangleTests
    {
        // The store keys stay scrambled: Data() gives back the base64 data of its source file as it is.
        [Theory]
        [InlineData("AppleTangle")]
        [InlineData("GooglePlayTangle")]
        public void DataIsTheScrambledBlobAsItIs(string name)
        {
            string source = File.ReadAllText(Path.Combine(RepoRoot(), "JSONLib", "src", "UnityEngine", "Purchasing", "Security", name + ".cs"));
            // Takes the first quoted argument to FromBase64String. If nothing matches, the capture
            // is an empty string.
            string blob = Regex.Match(source, "FromBase64String\\(\"([^\"]*)\"\\)").Groups[1].Value;
            byte[] data = name == "AppleTangle" ? AppleTangle.Data() : GooglePlayTangle.Data();

            Assert.Equal(Convert.FromBase64String(blob), data);
        }

        private static string RepoRoot()
        {
            // Walks up from the test binaries' directory until it reaches the folder that holds
            // ColorRush.sln.
            string dir = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "ColorRush.sln"))) dir = Path.GetDirectoryName(dir);
            return dir;
        }
    }
}
