/*
 * Holds one crossover setting as two packed bytes plus a frequency and a Q. Its properties read
 * and write bit fields inside Order_All and the private Type_All.
 */
namespace PRILEREN.DLL_DspFlow
{
    public struct Type_ADAU_XO
    {
        public byte Order_All;//Both order all
        byte Type_All;		//Type_All

        //set
        public byte Order_Pre_Order { get { return (byte)(Order_All & 0x0F); } set { Order_All = (byte)((Order_All & 0xF0) | value); } }
        public byte Order_Max_Order { get { return (byte)((Order_All & 0xF0) >> 4); } set { Order_All = (byte)((Order_All & 0x0F) | (value << 4)); } }
        public byte Type_Method { get { return (byte)(Type_All & 0x07); } set { Type_All = (byte)((Type_All & 0xF8) | value); } }
        /// <summary>
        /// Type_All is split as bits 0–2 method, 3–4 Response, 5 reserve, 6 mute and 7 bypass, and
        /// each setter clears only its own bits before OR-ing in the value.
        /// </summary>
        public byte Response { get { return (byte)((Type_All & 0x1F) >> 3); } set { Type_All = (byte)((Type_All & 0xE7) | (value << 3)); } }
        public byte Type_Reserve { get { return (byte)((Type_All & 0x3F) >> 5); } set { Type_All = (byte)((Type_All & 0xDF) | (value << 5)); } }
        public byte MuteFlag { get { return (byte)((Type_All & 0x7F) >> 6); } set { Type_All = (byte)((Type_All & 0xBF) | (value << 6)); } }
        public byte Bypass { get { return (byte)((Type_All & 0xFF) >> 7); } set { Type_All = (byte)((Type_All & 0x7F) | (value << 7)); } }
        public ushort Fre;
        public ushort Q;
    }
}
