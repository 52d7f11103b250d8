/*
 * Computes a 32-bit MurmurHash2 of a byte array, using a fixed default seed when none is given.
 * Four bytes at a time are read as one UInt32 through two array fields sharing one offset. Then 0
 * to 3 leftover bytes are mixed in, and the result is finalized with shifts and multiplies.
 */
using System;
using System.Runtime.InteropServices;

public class MurmurHash2
{
    const UInt32 m = 0x5bd1e995;
    const Int32 r = 24;

    public static UInt32 Hash(Byte[] data)
    {
        return MurmurHash2.Hash(data, 0xc58f1a7b);
    }

    [StructLayout(LayoutKind.Explicit)]
    struct BytetoUInt32Converter
    {
        [FieldOffset(0)]
        public Byte[] Bytes;
 
        [FieldOffset(0)]
        public UInt32[] UInts;      
    }

    public static UInt32 Hash(Byte[] data, UInt32 seed)
    {
        Int32 length = data.Length;
        if (length == 0)
        {
            // Empty input returns 0 for any seed.
            return 0;
        }
        UInt32 h = seed ^ (UInt32)length;
        Int32 currentIndex = 0;

        

        // array will be length of Bytes but contains Uints
        // therefore the currentIndex will jump with +1 while length will jump with +4
        UInt32[] hackArray;
        UInt32 k;
        BytetoUInt32Converter c = new BytetoUInt32Converter();
        c.Bytes = data;
        hackArray = c.UInts;
        while (length >= 4)
        {
            k = hackArray[currentIndex++];
            k *= m; 
            k ^= k >> r; 
            k *= m; 
            
            h *= m; 
            h ^= k;

            length -= 4;
        }

        // currentIndex counted UInt32 words, and times four it becomes the byte index of the tail.
        // E.g. with 7 bytes one word is read, index 1 becomes 4, and case 3 mixes bytes 4, 5 and
        // 6.
        currentIndex *= 4; // fix the length 

        switch (length)
        {
            case 3:
                h ^= (UInt16)(data[currentIndex++] | data[currentIndex++] << 8); 
                h ^= (UInt32)(data[currentIndex] << 16);
                h *= m;
                break;
            case 2:
                h ^= (UInt16)(data[currentIndex++] | data[currentIndex] << 8);
                h *= m;
                break;
            case 1:
                h ^= data[currentIndex];
                h *= m;
                break;
            default:
                break;
        }

        h ^= h >> 13; 
        h *= m; 
        h ^= h >> 15; 

        return h;
    } 
}
