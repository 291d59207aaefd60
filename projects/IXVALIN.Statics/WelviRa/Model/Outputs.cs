/*
 * Plain result holders for several solver steps, mostly exposed as public fields that any caller
 * can read and write. Each class only carries data and has no behaviour of its own.
 */
namespace WelviRa.Model
{
    public class ArraySolveOutput
    {
        public double Rear_Load;
        public double Front_Load;
        public double Safety_Factor;

        public double TotalLoad;
        /// <summary>
        /// ShHole, PuntoApp and ConfigNo can be read from anywhere but written only inside this
        /// assembly, unlike the public fields beside them.
        /// </summary>
        public int ShHole
        {
            get;
            internal set;
        }

        public double PuntoApp
        {
            get;
            internal set;
        }

        public int ConfigNo
        {
            get;
            internal set;
        }

        public double w_imposs_pos_auto;
    }

    public class AutosplayOutput
    {
        public double[] splay;
        public double teta1_deg;
        public double max_dist;
    }

    public class BasePresetOutput
    {
        public double[] presetHF;
        /// <summary>
        /// presetHF_local is an array of chars, while presetLF_local is a single double.
        /// </summary>
        public char[] presetHF_local;
        public double presetLF;
        public double presetLF_local;
    }

    public class DistanceOutput
    {
        public double[] DIST;
        public double[] x_int_2;
        public double[] y_int_2;
        public double H_last_mod;
    }

    public class InputInterfaceOutput
    {
        public int    N_AK;
        public int[]  N;
        public int[]  M;
        public double[,] ang_inp;
    }

    public class ModPernoOutput
    {
        public double N1, Ne1;
        public double N2, Ne2;
        public double N3, Ne3;
        public double N4, Ne4;
    } 
}
