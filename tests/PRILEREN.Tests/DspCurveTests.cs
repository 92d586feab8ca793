using PRILEREN.DLL_DspFlow;
using System;
using Xunit;

namespace PRILEREN.Tests
{
    public class DspCurveTests
    {
        private const double Fs = 96000;
        private const double Fc = 1000;
        private const double Half = -3.0103;

        [Theory]
        [InlineData(6.0)]
        [InlineData(-9.5)]
        public void PeqReachesItsGainAtFcAndNothingFarAway(double gain)
        {
            Assert.Equal(gain, DspCurve_Algorithm_Class.PEQSetupGain(Fc, 2, Fs, Fc, gain, 0.7), 6);
            Assert.Equal(0, DspCurve_Algorithm_Class.PEQSetupGain(20, 2, Fs, 2000, gain, 0.7), 1);
            Assert.Equal(0, DspCurve_Algorithm_Class.PEQSetupGain(20000, 2, Fs, 200, gain, 0.7), 1);
        }

        [Theory]
        [InlineData(2)]
        [InlineData(4)]
        [InlineData(8)]
        public void ButterworthIsHalfPowerAtFcAndFallsSixDbPerOctavePerOrder(int order)
        {
            Assert.Equal(Half, DspCurve_Algorithm_Class.ButterWorthLowPassSetupGain(Fc, order, Fs, Fc), 3);
            Assert.Equal(Half, DspCurve_Algorithm_Class.ButterWorthHighPassSetupGain(Fc, order, Fs, Fc), 3);
            Assert.Equal(0, DspCurve_Algorithm_Class.ButterWorthLowPassSetupGain(100, order, Fs, Fc), 1);
            Assert.Equal(0, DspCurve_Algorithm_Class.ButterWorthHighPassSetupGain(10000, order, Fs, Fc), 1);

            double lowSlope = DspCurve_Algorithm_Class.ButterWorthLowPassSetupGain(4000, order, Fs, Fc) - DspCurve_Algorithm_Class.ButterWorthLowPassSetupGain(8000, order, Fs, Fc);
            double highSlope = DspCurve_Algorithm_Class.ButterWorthHighPassSetupGain(250, order, Fs, Fc) - DspCurve_Algorithm_Class.ButterWorthHighPassSetupGain(125, order, Fs, Fc);
            Assert.InRange(lowSlope, 6.02 * order - 1, 6.02 * order + 1.5);
            Assert.InRange(highSlope, 6.02 * order - 1, 6.02 * order + 1.5);
        }

        [Theory]
        [InlineData(2)]
        [InlineData(4)]
        [InlineData(8)]
        public void LinkwitzRileyIsMinusSixAtFcAndMirrored(int order)
        {
            Assert.Equal(-6.0206, DspCurve_Algorithm_Class.LinkwitzLowPassSetupGain(Fc, order, Fs, Fc), 3);
            Assert.Equal(-6.0206, DspCurve_Algorithm_Class.LinkwitzHighPassSetupGain(Fc, order, Fs, Fc), 3);
            Assert.InRange(DspCurve_Algorithm_Class.LinkwitzLowPassSetupGain(500, order, Fs, Fc) - DspCurve_Algorithm_Class.LinkwitzHighPassSetupGain(2000, order, Fs, Fc), -0.1, 0.1);
            Assert.InRange(DspCurve_Algorithm_Class.LinkwitzLowPassSetupGain(2000, order, Fs, Fc) - DspCurve_Algorithm_Class.LinkwitzHighPassSetupGain(500, order, Fs, Fc), -0.1, 0.1);
        }

        [Fact]
        public void BesselIsMonotonicFlatInPassBandAndSteeperWithOrder()
        {
            for (int order = 2; order <= 8; order += 2)
            {
                Assert.Equal(Half, DspCurve_Algorithm_Class.BesselLowPassSetupGain(Fc, order, Fs, Fc), 2);
                Assert.Equal(0, DspCurve_Algorithm_Class.BesselLowPassSetupGain(50, order, Fs, Fc), 1);
                Assert.Equal(0, DspCurve_Algorithm_Class.BesselHighPassSetupGain(20000, order, Fs, Fc), 1);
                double lastLow = 1, lastHigh = -1000;
                for (double f = 20; f < 30000; f *= 1.1)
                {
                    double low = DspCurve_Algorithm_Class.BesselLowPassSetupGain(f, order, Fs, Fc);
                    double high = DspCurve_Algorithm_Class.BesselHighPassSetupGain(f, order, Fs, Fc);
                    Assert.True(low <= lastLow && high >= lastHigh);
                    lastLow = low;
                    lastHigh = high;
                }
                if (order > 2)
                {
                    Assert.True(DspCurve_Algorithm_Class.BesselLowPassSetupGain(8000, order, Fs, Fc) < DspCurve_Algorithm_Class.BesselLowPassSetupGain(8000, order - 2, Fs, Fc));
                    Assert.True(DspCurve_Algorithm_Class.BesselHighPassSetupGain(125, order, Fs, Fc) < DspCurve_Algorithm_Class.BesselHighPassSetupGain(125, order - 2, Fs, Fc));
                }
            }
        }

        [Theory]
        [InlineData(6.0)]
        [InlineData(-12.0)]
        public void ShelvesReachTheirGainOnOneSideOnly(double gain)
        {
            Assert.Equal(gain, DspCurve_Algorithm_Class.ButterWorthLowShelfSetupGain(20, 2, Fs, 2000, gain, 0.7), 1);
            Assert.Equal(0, DspCurve_Algorithm_Class.ButterWorthLowShelfSetupGain(20000, 2, Fs, 200, gain, 0.7), 1);
            Assert.Equal(gain / 2, DspCurve_Algorithm_Class.ButterWorthLowShelfSetupGain(Fc, 2, Fs, Fc, gain, 0.7), 6);
            Assert.Equal(gain, DspCurve_Algorithm_Class.ButterWorthHighShelfSetupGain(20000, 2, Fs, 200, gain, 0.7), 1);
            Assert.Equal(0, DspCurve_Algorithm_Class.ButterWorthHighShelfSetupGain(20, 2, Fs, 2000, gain, 0.7), 1);
            Assert.Equal(gain / 2, DspCurve_Algorithm_Class.ButterWorthHighShelfSetupGain(Fc, 2, Fs, Fc, gain, 0.7), 6);
        }

        [Fact]
        public void BandFiltersAllPassAndBypass()
        {
            Assert.Equal(0, DspCurve_Algorithm_Class.ButterWorthBandPassSetupGain(Fc, 2, Fs, Fc, 2), 6);
            Assert.True(DspCurve_Algorithm_Class.ButterWorthBandPassSetupGain(500, 2, Fs, Fc, 2) < -3);
            Assert.True(DspCurve_Algorithm_Class.ButterWorthBandPassSetupGain(2000, 2, Fs, Fc, 2) < -3);
            Assert.True(DspCurve_Algorithm_Class.ButterWorthBandStopSetupGain(Fc, 2, Fs, Fc, 2) < -60);
            Assert.True(DspCurve_Algorithm_Class.ButterWorthBandStopSetupGain(990, 2, Fs, Fc, 2) < -20);
            Assert.Equal(0, DspCurve_Algorithm_Class.ButterWorthBandStopSetupGain(100, 2, Fs, Fc, 2), 1);
            for (double f = 20; f < 30000; f *= 1.5)
            {
                Assert.Equal(0, DspCurve_Algorithm_Class.RBJAllPassSetupGain(f, Fs, Fc, 0.7), 9);
            }
            Assert.Equal(0, DspCurve_Algorithm_Class.BypPassSetupGain());
        }

        [Fact]
        public void QFiltersPeakHigherWithHigherQ()
        {
            foreach (int order in new[] { 2, 4 })
            {
                double lowPeak = DspCurve_Algorithm_Class.QLowPassSetupGain(Fc, order, Fs, Fc, 0.7);
                double highPeak = DspCurve_Algorithm_Class.QLowPassSetupGain(Fc, order, Fs, Fc, 2.0);
                Assert.True(highPeak > lowPeak + 3);
                Assert.True(DspCurve_Algorithm_Class.QHighPassSetupGain(Fc, order, Fs, Fc, 2.0) > DspCurve_Algorithm_Class.QHighPassSetupGain(Fc, order, Fs, Fc, 0.7) + 3);
                Assert.Equal(0, DspCurve_Algorithm_Class.QLowPassSetupGain(50, order, Fs, Fc, 2.0), 1);
            }
        }
    }
}
