// Stand-in for the LZ4 compression plug-in that the game calls as the global class LZ4.
// It hands the work on to K4os.Compression.LZ4. With a header, the uncompressed length is kept
// in the first four bytes (little-endian); without one, the caller gives that length.
using System;
using K4os.Compression.LZ4;

public static class LZ4
{
    public static byte[] compressBuffer(byte[] inBuffer, int level, bool includeSize)
    {
        var lz4Level = level <= 2 ? LZ4Level.L00_FAST : (LZ4Level)Math.Min(level, (int)LZ4Level.L12_MAX);
        var target = new byte[LZ4Codec.MaximumOutputSize(inBuffer.Length) + 4];
        int offset = includeSize ? 4 : 0;
        int written = LZ4Codec.Encode(inBuffer, 0, inBuffer.Length, target, offset, target.Length - offset, lz4Level);
        if (written < 0) return null;
        if (includeSize) BitConverter.TryWriteBytes(new Span<byte>(target, 0, 4), inBuffer.Length);
        Array.Resize(ref target, written + offset);
        return target;
    }

    public static byte[] decompressBuffer(byte[] inBuffer, bool hasSize, int size)
    {
        int offset = 0;
        if (hasSize)
        {
            size = BitConverter.ToInt32(inBuffer, 0);
            offset = 4;
        }
        var target = new byte[size];
        int read = LZ4Codec.Decode(inBuffer, offset, inBuffer.Length - offset, target, 0, size);
        return read == size ? target : null;
    }
}
