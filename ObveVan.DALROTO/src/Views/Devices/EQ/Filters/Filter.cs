/*
 * Serves as the base for each EQ band shape here: a subclass supplies CalculateResponse for one
 * frequency, and GenerateResponse samples it over 20–20000 Hz into the array that Response
 * returns. Response stays null until GenerateResponse runs, and it must be run again after any
 * setting changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ObveVan.DALROTO.Views.Devices.EQ.Filters
{
    public abstract class Filter
    {
        /// <summary>
        /// Protected, so subclasses can assign it directly and skip the 20–20000 check in
        /// CenterFrequency.
        /// </summary>
        protected int _centerFrequency;
        private bool _bypass = true;
        private double[] _response = null;

        /// <summary>
        /// Each table is indexed by filter order 1 to 8, and entry 0 is a placeholder. An order
        /// outside 0–8 throws on lookup.
        /// </summary>
        protected readonly double[] Bessel_R_minus3 = new double[] { 0, 1, 0.7344008871, 0.5695823537, 0.473055319, 0.4119616014, 0.3699052404, 0.3387852752, 0.3145032642 };
        protected readonly double[] Bessel_R_minus6 = new double[] { 0, 0.5773502692, 0.5058299712, 0.4124480612, 0.3464976033, 0.3008282922, 0.2683441713, 0.2443748483, 0.2259597827 };
        protected readonly double[] Bessel_R_phasematch = new double[] { 0, 1, 0.5773502692, 0.4030076571, 0.3086066999, 0.2496411504, 0.2093977333, 0.1802208568, 0.1581178777 };
        protected readonly double[] Bessel_R_none = new double[] { 0, 1, 1, 1, 1, 1, 1, 1, 1 };

        public int CenterFrequency
        {
            get { return _centerFrequency; }
            set
            {
                // Out-of-range values are ignored, and the old frequency is kept.
                if (value >= 20 && value <= 20000)
                    _centerFrequency = value;
            }
        }

        public bool Bypass
        {
            get { return _bypass; }
            set { _bypass = value; }
        }

        public double[] Response
        {
            get { return _response; }
            set { }
        }

        /// <summary>
        /// Generates a response array from 20 - 20000 Hz, skipping frequencies for bandwidth reduction.
        /// </summary>
        public void GenerateResponse()
        {
            List<double> Response = new List<double>();

            int factor = 1;
            // The step grows tenfold each time i hits an exact power of ten, so the samples run
            // 20,21,…,100, then 110,…,1000, then 1100,…,10000, then 11000,…,20000.
            for (int i = 20; i <= 20000; i += factor)
            {
                if (Math.Truncate(Math.Log10(i)) == Math.Log10(i))
                    factor *= 10;
                Response.Add(CalculateResponse(i));
            }

            _response = Response.ToArray();
        }

        public abstract double CalculateResponse(int Frequency);
    }
}
