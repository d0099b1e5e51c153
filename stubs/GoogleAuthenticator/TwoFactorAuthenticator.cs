// Stand-in for the GoogleAuthenticator package, which no registry here serves.
// Only the members the site calls: an RFC 6238 time-based one-time PIN (HMAC-SHA1, 30 s, 6 digits).
using System;
using System.Security.Cryptography;
using System.Text;

namespace Google.Authenticator
{
    public class TwoFactorAuthenticator
    {
        // tolerance: how many 30-second steps before and after now are accepted
        public bool ValidateTwoFactorPIN(string accountSecretKey, string twoFactorCodeFromClient, int tolerance, bool secretIsBase32)
        {
            if (string.IsNullOrEmpty(accountSecretKey) || string.IsNullOrEmpty(twoFactorCodeFromClient))
                return false;
            byte[] key = secretIsBase32 ? Base32Encoding.ToBytes(accountSecretKey) : Encoding.UTF8.GetBytes(accountSecretKey);
            long step = DateTimeOffset.UtcNow.ToUnixTimeSeconds() / 30;
            for (long i = step - tolerance; i <= step + tolerance; i++)
            {
                if (GeneratePIN(key, i) == twoFactorCodeFromClient.Trim())
                    return true;
            }
            return false;
        }

        public static string GeneratePIN(byte[] key, long counter)
        {
            byte[] data = BitConverter.GetBytes(counter);
            if (BitConverter.IsLittleEndian)
                Array.Reverse(data);
            using (var hmac = new HMACSHA1(key))
            {
                byte[] hash = hmac.ComputeHash(data);
                int offset = hash[hash.Length - 1] & 0x0F;
                int code = ((hash[offset] & 0x7F) << 24) | (hash[offset + 1] << 16) | (hash[offset + 2] << 8) | hash[offset + 3];
                return (code % 1000000).ToString("D6");
            }
        }
    }

    public static class Base32Encoding
    {
        private const string Alphabet = "ABCDEFGHIJKLMNOPQRSTUVWXYZ234567";

        public static byte[] ToBytes(string input)
        {
            string s = input.TrimEnd('=').ToUpperInvariant();
            byte[] result = new byte[s.Length * 5 / 8];
            int buffer = 0, bits = 0, index = 0;
            foreach (char c in s)
            {
                int value = Alphabet.IndexOf(c);
                if (value < 0)
                    throw new ArgumentException("Not a Base32 string", nameof(input));
                buffer = (buffer << 5) | value;
                bits += 5;
                if (bits >= 8)
                {
                    result[index++] = (byte)(buffer >> (bits - 8));
                    bits -= 8;
                }
            }
            return result;
        }
    }
}
