/*
 * Holds a fixed byte table, an integer sequence and a key, and exposes them only through a static
 * Data method that passes all three to a helper and returns the bytes it produces. The static
 * fields are set when the type is first used, before Data can run, so callers need no setup step
 * and the empty public constructor is not needed.
 */
using System;

namespace UnityEngine.Purchasing.Security
{
    public class AppleTangle
    {
        public AppleTangle() {
        }

        /// <summary>
        /// Each call passes the same three static fields, so the result depends only on them, and
        /// editing any one of data, order or key changes what is returned.
        /// </summary>
        public static byte[] Data() {
            return Obfuscator.DeObfuscate(data, order, key);
        }
        /// <summary>
        /// Converted from Base64 once, when the type is initialized, so the string is not parsed
        /// again on each Data call.
        /// </summary>
        private static byte[] data = System.Convert.FromBase64String("qDqq/dpoT9YkiAETIcs7HdtzKvBaA0JQUFZORlADQkBARlNXQk1ARiy+HtAIags5693tlpot+n0/9egeHgVEA6kQSdQuoez9yIAM2nBJeEcrfROhIjIlIHY+AyehIisToSInEyUTLCUgdj4wIiLcJyYTICIi3BM+CaVrpdQuIiImJiMTQRIoEyolIHYQFXkTQRIoEyolIHYnJTAhdnASMFNPRgNxTExXA2BiEz00LhMVExcRBRMHJSB2JygwPmJTU09GA2BGUVf6FVzipHb6hLqaEWHY+/ZSvV2CcSsIJSImJiQhIjU9S1dXU1AZDAxUrFCiQ+U4eCoMsZHbZ2vTQxu9NtZKRUpAQldKTE0DYlZXS0xRSldaEgwTouAlKwglIiYmJCEhE6KVOaKQQU9GA1BXQk1HQlFHA1dGUU5QA0INY4XUZG5cK30TPCUgdj4AJzsTNRW6bw5blM6vuP/QVLjRVfFUE2ziJM9eGqCocAPwG+eSnLlsKUjcCN/qOlHWfi32XHy40QYgmXasbn4u0nqEJipfNGN1Mj1X8JSoABhkgPZMNRM3JSB2JyAwLmJTU09GA3FMTFclIHY+LSc1JzcI80pkt1Uq3ddIrov/XQEW6Qb2+iz1SPeBBwAy1IKPPLL4PWRzyCbOfVqnDsgVgXRvds8ToSeYE6EggIMgISIhISIhEy4lKi4lKgmla6XULiIiJiYjIKEiIiN/EzIlIHYnKTApYlNTT0YDak1ADRLjQBBU1BkkD3XI+SwCLfmZUDpslgNgYhOhIgETLiUqCaVrpdQuIiIiJiMgoSIsIxOhIikhoSIiI8eyiio8pqCmOLoeZBTRirhjrQ/3krMx+4iAUrFkcHbijAxikNvYwFPuxYBvTUcDQExNR0pXSkxNUANMRQNWUEZmXTxvSHO1YqrnV0EoM6BipBCpogfByPKUU/wsZsIE6dJOW87EljQ0U09GA2BGUVdKRUpAQldKTE0DYlad11C4zfFHLOhabBf7gR3aW9xI66EiIyUqCaVrpdRARyYiE6LREwklV0pFSkBCV0YDQVoDQk1aA1NCUVejNwjzSmS3VSrd10iuDWOF1GRuXESsK5cD1OiPDwNMU5UcIhOvlGDsFhESFxMQFXk0LhAWExETGhESFxMDQk1HA0BGUVdKRUpAQldKTE0DU1FCQFdKQEYDUFdCV0ZORk1XUA0TlhmO1ywtI7EokgI1DVf2Hy74QTVcYou72vLpRb8HSDLzgJjHOAngPCclMCF2cBIwEzIlIHYnKTApYlNTT0YDak1ADRIFEwclIHYnKDA+YlNHFgA2aDZ6PpC31NW/vexzmeJ7cwNMRQNXS0YDV0tGTQNCU1NPSkBCavtVvBA3RoJUt+oOISAiIyKAoSJZE6EiVRMtJSB2PiwiItwnJyAhIra9WS+HZKh49zUUEOjnLG7tN0rylDiesGEHMQnkLD6Vbr99QOtoozRXS0xRSldaEjUTNyUgdicgMC5iU3FGT0pCTUBGA0xNA1dLSlADQEZRVFQNQlNTT0YNQExODEJTU09GQEKSE3vPeScRr0uQrD79RlDcRH1Gnw8DQEZRV0pFSkBCV0YDU0xPSkBac4mp9vnH3/MqJBSTVlYC");
        private static int[] order = new int[] { 16,40,22,56,33,29,40,8,40,10,58,35,55,35,37,42,31,48,51,19,52,55,30,54,42,31,47,58,57,35,37,49,42,43,49,53,43,50,49,39,42,55,42,45,46,54,48,50,56,52,55,58,57,58,59,58,57,59,58,59,60 };
        private static int key = 35;
        }
}
