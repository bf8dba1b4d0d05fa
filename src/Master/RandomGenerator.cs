/*
 * Draws four bytes from one shared cryptographic generator and reads them as a 32-bit integer, so
 * GetNext can return any int, negative ones included, and GetNextUnsigned any uint.
 */
using System;
using System.Security.Cryptography;
using UnityEngine;

namespace Master
{
    public static class RandomGenerator
    {
        static readonly RandomNumberGenerator generator = RandomNumberGenerator.Create();

        public static int GetNext()
        {
            byte[] bytes = new byte[4];
            generator.GetBytes(bytes);
            return BitConverter.ToInt32(bytes, 0);
        }

        public static uint GetNextUnsigned()
        {
            byte[] bytes = new byte[4];
            generator.GetBytes(bytes);
            return BitConverter.ToUInt32(bytes, 0);
        }
    }
}
