using System;
using System.Numerics;

namespace PRILEREN.DLL_DspFlow
{
    /// <summary>
    /// Magnitude in dB at frequency f of the filters the DSP runs at sample rate fs. Each is the
    /// bilinear transform of an analog prototype prewarped at fc (the RBJ biquads for one section),
    /// so its response at f is the prototype's at s = j * tan(pi f / fs) / tan(pi fc / fs).
    /// q is the real Q (0.7, not the stored 7); the EQ bands are one biquad, order 2.
    /// </summary>
    public static class DspCurve_Algorithm_Class
    {
        // The crossover order is a 4-bit field, so orders 0 to 15 cover every call.
        private static readonly double[] BesselCutoffs = BesselCutoffTable();

        private static Complex Warp(double f, double fs, double fc)
        {
            return new Complex(0, Math.Tan(Math.PI * f / fs) / Math.Tan(Math.PI * fc / fs));
        }

        private static double Db(Complex h)
        {
            // Floor for an exact notch, where the magnitude is 0.
            return 20 * Math.Log10(Math.Max(h.Magnitude, 1e-10));
        }

        // s^2 + s/q + 1
        private static Complex Poles(Complex s, double q)
        {
            return s * s + s / q + 1;
        }

        public static double BypPassSetupGain()
        {
            return 0;
        }

        public static double PEQSetupGain(double f, int order, double fs, double fc, double gain, double q)
        {
            double a = Math.Pow(10, gain / 40);
            Complex s = Warp(f, fs, fc);
            return Db((s * s + s * a / q + 1) / (s * s + s / (a * q) + 1));
        }

        public static double ButterWorthLowShelfSetupGain(double f, int order, double fs, double fc, double gain, double q)
        {
            double a = Math.Pow(10, gain / 40);
            Complex s = Warp(f, fs, fc);
            return Db(a * (s * s + s * Math.Sqrt(a) / q + a) / (a * s * s + s * Math.Sqrt(a) / q + 1));
        }

        public static double ButterWorthHighShelfSetupGain(double f, int order, double fs, double fc, double gain, double q)
        {
            double a = Math.Pow(10, gain / 40);
            Complex s = Warp(f, fs, fc);
            return Db(a * (a * s * s + s * Math.Sqrt(a) / q + 1) / (s * s + s * Math.Sqrt(a) / q + a));
        }

        /// <summary>
        /// |H|^2 = 1 / (1 + w^(2 order)).
        /// </summary>
        public static double ButterWorthLowPassSetupGain(double f, int order, double fs, double fc)
        {
            double w = Warp(f, fs, fc).Imaginary;
            return -10 * Math.Log10(1 + Math.Pow(w * w, order));
        }

        public static double ButterWorthHighPassSetupGain(double f, int order, double fs, double fc)
        {
            double w = Warp(f, fs, fc).Imaginary;
            return -10 * Math.Log10(1 + Math.Pow(w * w, -order));
        }

        public static double ButterWorthBandPassSetupGain(double f, int order, double fs, double fc, double q)
        {
            Complex s = Warp(f, fs, fc);
            return Db(s / q / Poles(s, q));
        }

        public static double ButterWorthBandStopSetupGain(double f, int order, double fs, double fc, double q)
        {
            Complex s = Warp(f, fs, fc);
            return Db((s * s + 1) / Poles(s, q));
        }

        public static double RBJAllPassSetupGain(double f, double fs, double fc, double q)
        {
            Complex s = Warp(f, fs, fc);
            return Db(Poles(-s, q) / Poles(s, q));
        }

        /// <summary>
        /// Two Butterworth filters of half the order in series: -6.02 dB at fc.
        /// </summary>
        public static double LinkwitzLowPassSetupGain(double f, int order, double fs, double fc)
        {
            return 2 * ButterWorthLowPassSetupGain(f, order / 2, fs, fc);
        }

        public static double LinkwitzHighPassSetupGain(double f, int order, double fs, double fc)
        {
            return 2 * ButterWorthHighPassSetupGain(f, order / 2, fs, fc);
        }

        /// <summary>
        /// The Bessel polynomial of that order, scaled so the low pass is -3.01 dB at fc.
        /// </summary>
        public static double BesselLowPassSetupGain(double f, int order, double fs, double fc)
        {
            Complex s = Warp(f, fs, fc);
            return Db(Bessel(Complex.Zero, order) / Bessel(s * BesselCutoffs[order], order));
        }

        public static double BesselHighPassSetupGain(double f, int order, double fs, double fc)
        {
            Complex s = Warp(f, fs, fc);
            return Db(Bessel(Complex.Zero, order) / Bessel(BesselCutoffs[order] / s, order));
        }

        private static Complex Bessel(Complex s, int order)
        {
            // Coefficient k: (2n - k)! / (2^(n - k) k! (n - k)!), from s^n (1) down to s^0.
            Complex sum = Complex.Zero;
            double coef = 1;
            for (int k = order; k >= 0; k--)
            {
                sum = sum * s + coef;
                coef = coef * (2 * order - k + 1) * k / (2.0 * (order - k + 1));
            }
            return sum;
        }

        /// <summary>
        /// For each order, where the unscaled Bessel low pass is -3.01 dB, found by bisection.
        /// </summary>
        private static double[] BesselCutoffTable()
        {
            double[] cutoffs = new double[16];
            for (int order = 0; order < cutoffs.Length; order++)
            {
                double low = 0, high = 10;
                for (int i = 0; i < 50; i++)
                {
                    double mid = (low + high) / 2;
                    if ((Bessel(Complex.Zero, order) / Bessel(new Complex(0, mid), order)).Magnitude > Math.Sqrt(0.5))
                    {
                        low = mid;
                    }
                    else
                    {
                        high = mid;
                    }
                }
                cutoffs[order] = low;
            }
            return cutoffs;
        }

        /// <summary>
        /// order / 2 second-order sections of that Q in series.
        /// </summary>
        public static double QLowPassSetupGain(double f, int order, double fs, double fc, double q)
        {
            Complex s = Warp(f, fs, fc);
            return order / 2 * Db(1 / Poles(s, q));
        }

        public static double QHighPassSetupGain(double f, int order, double fs, double fc, double q)
        {
            Complex s = Warp(f, fs, fc);
            return order / 2 * Db(s * s / Poles(s, q));
        }
    }
}
