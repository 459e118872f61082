// Stand-in for the app store's receipt tools: Obfuscator. The store keys in AppleTangle.cs and
// GooglePlayTangle.cs are hidden on purpose and, by the project owner's rule, nothing decodes them:
// this returns a copy of the scrambled bytes as they are.
namespace UnityEngine.Purchasing.Security
{
    public static class Obfuscator
    {
        public static byte[] DeObfuscate(byte[] data, int[] order, int key)
        {
            return (byte[])data.Clone();
        }
    }
}
