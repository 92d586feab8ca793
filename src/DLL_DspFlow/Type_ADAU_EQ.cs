/*
 * Holds one EQ band as a float frequency, a gain, a Q, and a packed Type word: the low 11 bits are
 * Response and the top bit is Bypass.
 */
using System;

namespace PRILEREN.DLL_DspFlow
{
    public struct Type_ADAU_EQ
    {
        public float Fre;
        public ushort Type;

        //set
        public ushort Response{ get { return (ushort)(Type & 0x07ff); } set { Type = (ushort)((Type & 0x8000) | value); } }
        public ushort Bypass { get { return (ushort)((Type & 0x8000) >> 15); } set { Type = (ushort)((Type & 0x7FFF) | (value << 15)); } }
        public short Gain;
        public uint Q;
    }
}
