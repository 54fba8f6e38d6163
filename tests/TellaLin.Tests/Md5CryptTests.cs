/*
 * Checks that hashing gives uppercase hex, and that an empty password gives an empty string
 * instead.
 */
using IxriTra;
using Xunit;

namespace TellaLin.Tests
{
    public class Md5CryptTests
    {
        [Fact]
        public void PasswordHashIsUppercaseHexOfMd5()
        {
            Assert.Equal("5F9706BFAF87B74CDA08AE7B830DC6D0", Md5Crypt.ComputeHash("password"));
            Assert.Equal(string.Empty, Md5Crypt.ComputeHash(""));
        }
    }
}
