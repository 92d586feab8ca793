/*
 * Holds, in public fields with no behaviour, one PEQ channel control, a Type_ADAU_EQ record, a
 * list of doubles with max and min values, and a slider thumb.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using PRILEREN.DLL_DspFlow;
using PRILEREN.ParaWindows;
using PRILEREN.PublicFunction;
using PRILEREN.DLL_Common;
using PRILEREN.ParaWindowsOrder;

namespace PRILEREN.ParaUserControl
{
    public class DataClassEq
    {
        public PRILEREN_DeviceFlow_PQEOneChannel_UserControl oneControl;
        public Type_ADAU_EQ dspData = new Type_ADAU_EQ();
        public List<double> OneData = new List<double>();
        public double max;
        public double min;
        public System.Windows.Controls.Primitives.Thumb thumbPoint;
    }
}
