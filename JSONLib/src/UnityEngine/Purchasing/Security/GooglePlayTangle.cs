/*
 * Works the same way as AppleTangle: a static Data method passes this class's own byte table,
 * integer sequence and key to the same helper and returns the bytes it produces.
 */
using System;

namespace UnityEngine.Purchasing.Security
{
    public class GooglePlayTangle
    {
        public GooglePlayTangle() {
        }

        public static byte[] Data() {
            return Obfuscator.DeObfuscate(data, order, key);
        }
        private static byte[] data = System.Convert.FromBase64String("wIInGgfiwj+De0oCdMDrtgIBKDyH+PBtl/YMimd6yXM8q9k5Kqi0T4laKWOI+qGNfSNNwET36NBKtHgDOekPYxLrHLQRDnY89DwKgLpcNm8i/QeYNoCpl5DlE4QRpeD5epkEazXNDjfuVTNDKDFY0xTA+PMNq/ahAQhOf0SClAUX7TvEEgYLKI2eCh8iA4TXFMyRIFXL7eEDUwere3zJvTe5g/3ubNiz2b7IU63tXnm7y9GiLpwfPC4TGBc0mFaY6RMfHx8bHh1izcIUb7X8tCIT70SwYd63o8uInExAPsOY+mR2pwCEiCZ9FZrNcua+/ojHvENixUhpTGPZyvMxRQjuRPmcHxEeLpwfFBycHx8emxx8r7+tQmVBNuiz0Y42BRwdHx4f");
        /// <summary>
        /// Used only with this class's data and key.
        /// </summary>
        private static int[] order = new int[] { 13,7,3,12,8,5,10,8,10,13,12,13,13,13,14 };
        private static int key = 30;
    }
}
