/*------------------------------------------------------------------------------
** PLACEHOLDER DATA, NOT CERTIFIED.
**
** The characterisation tables of the WelviRa statics engine. The maker's measured
** and certified tables are not part of this code: every value here is a plausible
** placeholder (masses in kg, lengths in mm, angles in degrees, strengths in N/mm2,
** capacities in N), derived from a rough mass, height and depth per device. They
** give every device finite safety factors and loads and let the iterations of the
** engine converge, but the results must never be used to rig a real array.
**
** One row per device index of DeviceNameToTableIndex (row = index - 1).
------------------------------------------------------------------------------*/
namespace WelviRa.ViewModel
{
    /// <summary>
    /// Builds every characterisation table from Devices. Row i of each table belongs to device
    /// index i + 1 of DeviceNameToTableIndex.
    /// </summary>
    public class DataSource
    {
        /* mass [kg], height [mm], depth [mm] */
        private static readonly double[][] Devices =
        {
            new double[] { 75, 400, 700 },   /*  1 TTL33-A II */
            new double[] { 75, 400, 700 },   /*  2 TTL33 AFTER KART */
            new double[] { 130, 450, 900 },  /*  3 TTL55-A */
            new double[] { 60, 350, 600 },   /*  4 TTL31-A */
            new double[] { 80, 550, 800 },   /*  5 TTL12-AS */
            new double[] { 90, 400, 700 },   /*  6 TTL36-A */
            new double[] { 30, 250, 450 },   /*  7 NX L23-A */
            new double[] { 50, 450, 600 },   /*  8 HDL20-AS */
            new double[] { 70, 550, 700 },   /*  9 HDL18-AS */
            new double[] { 130, 450, 900 },  /* 10 KART55 */
            new double[] { 22, 250, 400 },   /* 11 HDL10-A */
            new double[] { 35, 300, 500 },   /* 12 HDL15-A */
            new double[] { 80, 400, 700 },   /* 13 HDL50-A */
            new double[] { 15, 200, 300 },   /* 14 HDL6-A */
            new double[] { 45, 450, 550 },   /* 15 HDL12-AS */
            new double[] { 40, 300, 500 },   /* 16 HDL30-A */
            new double[] { 30, 270, 450 },   /* 17 HDL28-A */
            new double[] { 22, 250, 400 },   /* 18 HDL26-A */
            new double[] { 75, 550, 700 },   /* 19 HDL38-AS */
            new double[] { 60, 500, 650 },   /* 20 HDL36-AS */
            new double[] { 50, 450, 600 }    /* 21 HDL35-AS */
        };

        /// <summary>
        /// Both tables have 40 rows. ArraySolveOutputConvert indexes them with a 1-based
        /// configuration number, so valid numbers are 1..40.
        /// </summary>
        public static readonly double[,] HDL28_Config_fly = FlyConfigurations(40);
        public static readonly double[,] HDL30_Config_fly = FlyConfigurations(40);

        public DataSource()
        {
            int n = Devices.Length;
            // Column counts must match the widths ArraySolve copies out of each table: 9, 56, 16,
            // 12, 10, 38, 21, 28 and 10.
            CC = new double[n, 9];
            CF = new double[n, 56];
            PVGR = new double[n, 16];
            BPC = new double[n, 12];
            SPC = new double[n, 10];
            SFA = new double[n, 38];
            SFC = new double[n, 21];
            SAC = new double[n, 28];
            CU = new double[n, 10];

            for (int i = 0; i < n; i++)
            {
                double mass = Devices[i][0];
                double height = Devices[i][1];
                double depth = Devices[i][2];
                // For example, 75 kg gives 10 + 75 / 25 = 13 mm.
                double pin = 10 + mass / 25; /* pin and link diameter */

                /* mass, cg distance, cg angle, height, link arm, link angle, link position, link distance, angle offset */
                SetRow(CC, i, mass, 0.45 * depth, 20, height, 0.8 * depth, 0, 60, 80, 0);

                /* flybar: mass, hole groups, holes per group, hole step, 0, 0, cg x, cg y, rail, offset x, offset y,
                   link position, link distance, angle offset, plate, flange, total width (front, then rear),
                   RP02 and diameters of the front link and of the rear pin */
                double[] flybar =
                {
                    20 + mass / 4, System.Math.Round(2.5 * depth / 50), 1, 50, 0, 0, 0.7 * depth, -50, 0, 100, 50,
                    60, 80, 0, 10, 5, 40, 10, 5, 40, 355, 510, pin, 0, 355, 510, pin, 0
                };
                // Columns 0..27 hold the front flybar and 28..55 the rear one, here with equal
                // values. ArraySolve reads them back as the two rows of OUTPUT_CF.
                for (int j = 0; j < 28; j++)
                {
                    CF[i, j] = flybar[j];
                    CF[i, j + 28] = flybar[j];
                }

                /* link: RP02, Rm, outer and inner diameter, front then rear; pin: RP02, Rm, diameters; kp, ka */
                SetRow(PVGR, i, 355, 510, pin, 0, 355, 510, pin, 0, 355, 510, pin, 0, pin, 0, 1, 1);

                /* strength, -, tension and compression capacity, thickness, width, width, -, -, -, links per side, flybar plate */
                SetRow(BPC, i, 235, 0, 60 * mass * 9.8, 40 * mass * 9.8, 8, 30, 30, 0, 0, 0, 2, 0);

                // Only columns 6..9 are non-zero; they are the only SPC columns ArraySolve reads.
                SetRow(SPC, i, 0, 0, 0, 0, 0, 0, 50000, 40000, 50000, 40000);

                /* flybar plate: strength, -, lengths, pin dimensions, thickness, capacities, factors, area, modulus */
                double[] flybarPlate =
                {
                    235, 0, 40, 40, 15, 15, 15, 8, 60000, 60000, 60000, 60000, 1, 200000, 1, 5, 640, 8533, 0
                };
                // Columns 0..18 are the front plate and 19..37 the rear; ArraySolve reads them as
                // the two rows of w_sfk.
                for (int j = 0; j < 19; j++)
                {
                    SFA[i, j] = flybarPlate[j];
                    SFA[i, j + 19] = flybarPlate[j];
                }

                /* front link: strength, -, links per side, -, capacities, -, capacities, area, modulus */
                SetRow(SFC, i, 235, 0, 2, 0, 0, 0, 0, 50000, 50000, 50000, 50000, 50000, 50000, 50000, 50000, 0,
                    50000, 50000, 0, 240, 1200);

                /* rear link: strength, -, length, -, -, thickness, capacities, factors, strength, thickness, width,
                   fibre distance, -, inertia, lever arms */
                SetRow(SAC, i, 235, 0, 30, 0, 0, 8, 50000, 50000, 50000, 50000, 50000, 50000, 50000, 50000, 50000,
                    50000, 0, 0, 1, 1, 235, 8, 30, 15, 0, 18000, 20, 20);

                /* front then rear: link plate, inner flange, side plate, outer flange, total width */
                SetRow(CU, i, 8, 5, 10, 5, 40, 8, 5, 10, 5, 40);
            }

            // A single row, read only when column 11 of the top device's BPC row is non-zero. That
            // column is 0 in every row here.
            BPF = new double[1, 11];
            SetRow(BPF, 0, 235, 0, 80000, 60000, 10, 40, 40, 0, 0, 0, 2);

            // Holds 0, 0.25 … 3.5 dB. Preset_Calculator picks the nearest entry among indices
            // 1..14.
            val_7000 = new double[15];
            for (int j = 0; j < val_7000.Length; j++)
            {
                val_7000[j] = 0.25 * j; /* air absorption at 7 kHz [dB] of the HF presets */
            }
        }

        public double[,] CC { get; }
        public double[,] CF { get; }
        public double[,] PVGR { get; }
        public double[,] BPC { get; }
        public double[,] BPF { get; }
        public double[,] SPC { get; }
        public double[,] SFA { get; }
        public double[,] SFC { get; }
        public double[,] SAC { get; }
        public double[,] CU { get; }
        public double[] val_7000 { get; }

        /// <summary>
        /// Only as many columns as values are written; the rest keep their zero default.
        /// </summary>
        private static void SetRow(double[,] table, int row, params double[] values)
        {
            for (int j = 0; j < values.Length; j++)
            {
                table[row, j] = values[j];
            }
        }

        /* hole number, position A (1) or B (2), front (1), centre (2) or rear (3) */
        private static double[,] FlyConfigurations(int count)
        {
            // One row per configuration: hole number, side A (1) or B (2), and front (1), centre
            // (2) or rear (3).
            var configurations = new double[count, 3];
            for (int c = 0; c < count; c++)
            {
                configurations[c, 0] = c / 2 + 1;
                configurations[c, 1] = c % 2 + 1;
                // Using integer thirds of count, count 40 gives rows 0..12 front, 13..25 centre
                // and 26..39 rear. The hole number is c / 2 + 1, running 1..20.
                configurations[c, 2] = c < count / 3 ? 1 : c < 2 * count / 3 ? 2 : 3;
            }
            return configurations;
        }
    }
}
