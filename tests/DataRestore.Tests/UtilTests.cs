/*
 * Unit tests for the static Util helpers: URL-safe encryption, DES with a key and IV, session
 * signing, conversion with defaults, folder creation, permission lines and the token-to-key table.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

namespace PriviZo.Plugin.Tests
{
    public class UtilTests
    {
        [Fact]
        public void UrlEncryptionRoundTripsAndRefusesGarbage()
        {
            // The text holds characters such as ?, & and ~, and the asserts require the encrypted
            // form to avoid +, / and =, which have their own meanings in a URL query.
            string text = "imei=35?>&name=user~~";
            string encrypted = Util.UrlIncrypt(text);
            Assert.DoesNotContain("+", encrypted);
            Assert.DoesNotContain("/", encrypted);
            Assert.DoesNotContain("=", encrypted);
            Assert.Equal(text, Util.UrlDecrypt(encrypted));
            // Input that cannot be decoded yields the string "error" instead of an exception.
            Assert.Equal("error", Util.UrlDecrypt("not base64!"));
        }

        [Fact]
        public void DesRoundTripsOnlyWithTheSameKey()
        {
            string encrypted = Util.EncryptDES("pass word", "abc", "12345678");
            Assert.NotEqual("pass word", encrypted);
            Assert.Equal("pass word", Util.DecryptDES(encrypted, "abc", "12345678"));
            // Changing one character of the key must not give back the plain text.
            Assert.NotEqual("pass word", Util.DecryptDES(encrypted, "abd", "12345678"));
            // With an IV shorter than eight characters, EncryptDES returns its input unchanged, as
            // asserted here.
            Assert.Equal("pass word", Util.EncryptDES("pass word", "abc", "short iv".Substring(0, 5)));
        }

        [Fact]
        public void SessionGivesItsUserOnlyWhenItsSignIsRight()
        {
            // The sign is the MD5 of the session's own imei, time and name joined by the separator
            // shown, so the session can be checked against itself.
            string signed = "imei=35&time=1&name=ann&sign=" + Util.MD5Encrypt("35@!#1@!#ann");
            Assert.Equal("ann", Util.GetUserNameFromSessionID(Util.UrlIncrypt(signed)));
            // Changing the name after signing breaks the sign, which gives an empty user name, as
            // does an empty session.
            Assert.Equal("", Util.GetUserNameFromSessionID(Util.UrlIncrypt(signed.Replace("name=ann", "name=bob"))));
            Assert.Equal("", Util.GetUserNameFromSessionID(""));
            Assert.Equal("900150983cd24fb0d6963f7d28e17f72", Util.MD5Encrypt("abc"));
            // GetSign is the MD5 of the name followed by the second argument.
            Assert.Equal(Util.MD5Encrypt("ann35"), Util.GetSign("ann", "35"));
        }

        [Fact]
        public void GetValueFallsBackToTheDefault()
        {
            Assert.Equal(12, Util.GetValue<int>("12", 0));
            Assert.Equal(7, Util.GetValue<int>(null, 7));
            Assert.Equal(7, Util.GetValue<int>(DBNull.Value, 7));
            // "x" cannot be converted to long, so the default 7 is returned.
            Assert.Equal(7L, Util.GetValue<long>("x", 7));
            Assert.Equal("", Util.GetValue<string>(null, string.Empty));
        }

        [Fact]
        public void CheckFolderCreatesEveryLevel()
        {
            string root = Path.Combine(Path.GetTempPath(), "check-" + Guid.NewGuid().ToString("N"));
            // Both separator kinds are accepted and every missing level is created.
            Assert.True(Util.CheckFolder(root + "\\a/b\\c"));
            Assert.True(Directory.Exists(Path.Combine(root, "a", "b", "c")));
            File.WriteAllText(Path.Combine(root, "file"), "");
            // A path through an existing file cannot become a folder, so CheckFolder returns false
            // instead of throwing.
            Assert.False(Util.CheckFolder(root + "/file/d"));
            Directory.Delete(root, true);
        }

        [Fact]
        public void SetAttributesWritesOneLinePerFileForTheVersionsOwner()
        {
            // With 0x71 the line starts with 501, with 0x70 with 0; the list overload with true
            // adds a fourth column "1", and a null list gives an empty string.
            Assert.Equal("501\t/a\t755\n", Util.SetAttributes(0x71, "/a", "755"));
            Assert.Equal("0\t/a\t755\t1\n0\t/b\t755\t1\n", Util.SetAttributes(0x70, new List<string> { "/a", "/b" }, "755", true));
            Assert.Equal("", Util.SetAttributes(0x71, (List<string>)null, "755"));
        }

        [Fact]
        public void KeyIsEmptyOutsideItsTokens()
        {
            int token = Util.Token();
            // Tokens lie in 0 to 9 and only those have a key; 10 and -1 give an empty string.
            Assert.InRange(token, 0, 9);
            Assert.NotEqual("", Util.Key(token));
            Assert.Equal("", Util.Key(10));
            Assert.Equal("", Util.Key(-1));
        }
    }
}
