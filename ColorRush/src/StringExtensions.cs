/*
 * Hashes a string's UTF-8 bytes with MD5 and returns the digest as 32 lowercase hex characters.
 */
using System;
using System.Security.Cryptography;
using System.Text;

public static class StringExtensions
{
    public static string MD5Sum(this string text)
    {
        return Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(text)));
    }
}
