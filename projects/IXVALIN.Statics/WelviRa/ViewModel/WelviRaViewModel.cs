/*
 * Computes rigging figures and set-up values for a hanging array of speaker modules, using
 * per-model tables held in a DataSource. ArraySolve groups the named modules with Input_Interface
 * and DeviceNameToTableIndex, builds the array geometry and centre of gravity, and picks a flybar
 * hole or front/rear loads. It then carries the forces down the chain of links and returns the
 * lowest of several safety ratios, using Mod_Perno_VGR_SCC for pin limits; ArraySolveOutputConvert
 * turns that result into a flybar label. Autosplay derives splay angles from two audience points,
 * Distance turns those angles into module-to-audience distances, and Preset_Calculator maps module
 * count and distances, through AirAbsorption_Comp_v4, into preset indexes. The only shared state
 * is the DataSource built in the constructor and one rounding mode that every Math.Round call
 * uses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Drawing;

namespace WelviRa.ViewModel
{
    /// <summary>
    /// Methods keep no state of their own between calls beyond the model reference and the rounding
    /// mode. Preset_Calculator and the HDL6-A/HDL26-A angle adjustment do write into arrays passed
    /// in by the caller.
    /// </summary>
    public class WelviRaViewModel
    {
        /// <summary>
        /// Created once in the constructor and never replaced. ArraySolve reads its table
        /// properties on every call, and the Model property hands out this same instance.
        /// </summary>
        private DataSource model;

        /// <summary>
        /// Every Math.Round call in the class receives this mode, so halves round away from zero:
        /// 2.5 gives 3 and -2.5 gives -3, where the default to-even rounding would give 2 and -2.
        /// </summary>
        private MidpointRounding rounding = MidpointRounding.AwayFromZero;

        
        /*------------------------------------------------------------------------------
        ** Costruttore della classe ViewMOdel per MVVM.
        **
        ** Create the ViewModel class constructor for MVVM.                                                            
        ** 
        **
        ------------------------------------------------------------------------------*/
        public WelviRaViewModel()
        {
            // The view model creates and owns its DataSource; outside code reaches it only through
            // the Model property.
            this.model = new DataSource(); //istanzio il model
        }

        /*------------------------------------------------------------------------------
        ** Modello dati del ViewModel.
        **
        ** Data model of the ViewModel.                                                            
        ** 
        **
        ------------------------------------------------------------------------------*/  
        public DataSource Model
        {
            // Returns the instance whose tables ArraySolve reads.
            get { return this.model; }
        }

        /// <summary>
        /// Builds a flybar label from an ArraySolve result. It gives "--" when n_pickup_points is
        /// not 1, and "X" when the single-point solve flagged an impossible position or PuntoApp is
        /// zero or less. Otherwise it gives "&lt;value&gt;-&lt;A|B&gt;-&lt;F|C|R&gt;" from one row
        /// of a per-model table. Only HDL28-A and HDL30-A have a table here; any other model
        /// reaches the default branch and returns an empty string.
        /// </summary>
        public string ArraySolveOutputConvert(string model, Model.ArraySolveOutput aso, int n_pickup_points, int nModels)
        {
            string fly_cfg = "";
            // ConfigNo is treated as a 1-based row. It is shifted up by one for HDL30-A every
            // time, and for HDL28-A or HDL50-A only when nModels exceeds 12. Example: HDL28-A with
            // ConfigNo 5 and nModels 14 gives selected_conf 6, so row index 5 is read below.
            int selected_conf = aso.ConfigNo;
            double[,] fly_cfg_matrix = null;

            switch (model)
            {
                case "HDL28-A":
                case "HDL50-A":
                    if (nModels > 12) selected_conf += 1;
                    break;
                case "HDL30-A":
                    selected_conf = aso.ConfigNo + 1; 
                    break;
            }


            // The nested if/else pairs as follows: the inner else covers a single pickup point
            // whose position failed, and the outer else covers every other pickup count.
            if (n_pickup_points == 1)
                if ((aso.w_imposs_pos_auto == 0) && (aso.PuntoApp > 0))
                {
                    switch (model)
                    {
                        case "HDL28-A":
                            fly_cfg_matrix = DataSource.HDL28_Config_fly;
                            break;
                        case "HDL30-A":
                            fly_cfg_matrix = DataSource.HDL30_Config_fly;
                            break;
                        default:
                            return "";
                    }

                    // Column 0 is written as a number. Column 1 selects the letter A (1) or B (2),
                    // and column 2 selects F (1), C (2) or R (3); a code outside those values adds
                    // no letter. Example: a row {7, 2, 3} yields "7-B-R".
                    fly_cfg += fly_cfg_matrix[selected_conf - 1, 0] + "-";
                    //settaggio del flybar a A o B
                    if (fly_cfg_matrix[selected_conf - 1, 1] == 1) fly_cfg += "A-";
                    if (fly_cfg_matrix[selected_conf - 1, 1] == 2) fly_cfg += "B-";

                    //settaggio del flybar a F, C o R
                    if (fly_cfg_matrix[selected_conf - 1, 2] == 1) fly_cfg += "F";
                    if (fly_cfg_matrix[selected_conf - 1, 2] == 2) fly_cfg += "C";
                    if (fly_cfg_matrix[selected_conf - 1, 2] == 3) fly_cfg += "R";

                }
                else
                {
                    fly_cfg = "X";
                }
            else
                fly_cfg = "--";

            return fly_cfg;
        }


        /*------------------------------------------------------------------------------
        ** Metodo per il calcolo della posizione del flybar e del numero di punti di sospensione.
        **
        ** Method for calculating the position of the flybar and the number of suspension points.
        ** 
        ** Calculates flybar pickup position, front and rear loads and the minimum
        ** safety factor of the suspension elements of the array.
        **
        ------------------------------------------------------------------------------*/

        public Model.ArraySolveOutput ArraySolve(int array_n_tot_speakers, string[] array_name_speakers, double[] 
            splay_angles, int flybar_type, double flybar_tilt_angle, double number_pickup_points, double position_under_flybar)
        {
            /*------- Input Interface ---------------------------------------------------*/
            Model.InputInterfaceOutput input_interface = Input_Interface(
                array_n_tot_speakers, 
                array_name_speakers, 
                splay_angles
            );

            /*-------- Service Variables ------------------------------------------------*/

            double w_in_seUp_App = 0 - flybar_tilt_angle;
            // Both options are later compared with exactly 1 and 2. With any other pickup count,
            // config, PuntoApp and both loads keep their zero start values.
            double opt_n_app_p = number_pickup_points;
            double opt_s_under_fly = position_under_flybar;

            /*-------- Variables from Input Interface -----------------------------------*/
            int[] N = new int[input_interface.N_AK];
            // N holds the size of each run of equal consecutive modules. Only the first N_AK of
            // its slots are used.
            for (int i = 0; i < input_interface.N_AK; i++)
                N[i] = input_interface.N[i];

            int array_n_tot_devices = 0;
            // Example: runs N = {2, 1} give 3 devices in total.
            for (int i = 0; i < input_interface.N_AK; i++) array_n_tot_devices += N[i];
            double[] w_in_splay = new double[array_n_tot_devices];

            int tmp = 0;
            // Flattens the per-run angle columns into one list per device. tmp counts the devices
            // in earlier runs, so with N = {2, 1} run 0 fills w_in_splay[0..1] from ang_inp[0..1,
            // 0] and run 1 fills w_in_splay[2] from ang_inp[0, 1].
            for (int i = 0; i < input_interface.N_AK; i++)
            {
                tmp = 0;
                for (int j = 0; j < i; j++) tmp += N[j];
                for (int j = 0; j < N[i]; j++) w_in_splay[j + tmp] = input_interface.ang_inp[j,i];
            }

            /* Estrazione della matrice di caratterizazione */
            double[,] CC = model.CC;
            // For each run, copies the table row picked by M[i] - 1. M holds 1-based rows from
            // DeviceNameToTableIndex, so the subtraction gives the zero-based row.
            double[,] CC_m = new double[input_interface.N_AK, 9];
            for (int i = 0; i < input_interface.N_AK; i++)
            {
                for (int j = 0; j < 9; j++) CC_m[i, j] = CC[input_interface.M[i] - 1, j];
            }

            /* Estrazione della matrice di configurazione flybar */
            double[,] CF = model.CF;
            // Row 0 takes the first 28 columns of the first run's row, and row 1 takes the next
            // 28. Column 28 records which row it is (1 or 2). The flybar data therefore always
            // come from the top module's entry.
            double[,] OUTPUT_CF = new double[2, 29];
            for (int i = 0; i < 28; i++)
            {
                OUTPUT_CF[0, i] = CF[input_interface.M[0] - 1, i];
                OUTPUT_CF[1, i] = CF[input_interface.M[0] - 1, i + 28];
            };
            OUTPUT_CF[0, 28] = 1;
            OUTPUT_CF[1, 28] = 2;

            /* Estrazione della matrice */
            double[,] PVGR = model.PVGR;
            // Same per-run row copy, 16 columns wide.
            double[,] PVGR_m = new double[input_interface.N_AK, 16];
            for (int i = 0; i < input_interface.N_AK; i++)
                for (int j = 0; j < 16; j++)
                    PVGR_m[i, j] = PVGR[input_interface.M[i] - 1, j];

            /* Estrazione della matrice */
            double[,] BPC = model.BPC;
            // Same per-run row copy, 12 columns wide. Column 11 of the first run's row decides the
            // BPF override below.
            double[,] BPC_m = new double[input_interface.N_AK, 12];
            for (int i = 0; i < input_interface.N_AK; i++)
                for (int j = 0; j < 12; j++)
                    BPC_m[i, j] = BPC[input_interface.M[i] - 1, j];

            /* Estrazione della matrice */
            double[] w_bpf = new double[0];
            // A non-zero column 11 in the first run's BPC row switches the top device to BPF
            // values. Row 0 of model.BPF is copied into w_bpf, which later overrides the bpc_c*
            // values at index 0. It also moves index 0 out of sf_bpc and into sf_bpf, and adds
            // sf_bpf to the final minimum.
            if (BPC_m[0, 11] != 0)
            {
                BPC = model.BPF;
                w_bpf = new double[11];
                for (int i = 0; i < 11; i++) w_bpf[i] = BPC[0, i];
            }

            /* Estrazione della matrice */
            double[,] SPC = model.SPC;
            double[,] SPC_m = new double[input_interface.N_AK, 10];
            for (int i = 0; i < input_interface.N_AK; i++)
                for (int j = 0; j < 10; j++) SPC_m[i, j] = SPC[input_interface.M[i] - 1, j];

            /* Estrazione della matrice */
            double[,] SFA = model.SFA;
            // flybar_type also sets how many SFA rows are read. A value of 1 reads the first 19
            // columns of the top module's row; a value of 2 also reads the next 19 into row 1.
            int SFA_size = flybar_type;
            double[,] w_sfk = new double[SFA_size, 19];
            for (int i = 0; i < 19; i++)
            {
                w_sfk[0, i] = SFA[input_interface.M[0] - 1, i];
                if (SFA_size > 1) w_sfk[1, i] = SFA[input_interface.M[0] - 1, i + 19];
            }

            /* Estrazione della matrice */
            double[,] SFC = model.SFC;
            // Per-run copies of the SFC row (21 columns); column 2 later divides the link forces.
            double[,] SFC_m = new double[input_interface.N_AK, 21];
            for (int i = 0; i < input_interface.N_AK; i++)
                for (int j = 0; j < 21; j++) SFC_m[i, j] = SFC[input_interface.M[i] - 1, j];


            /* Estrazione della matrice */
            double[,] SAC = model.SAC;
            // Per-run copies of the SAC row (28 columns).
            double[,] SAC_m = new double[input_interface.N_AK, 28];
            for (int i = 0; i < input_interface.N_AK; i++)
                for (int j = 0; j < 28; j++) SAC_m[i, j] = SAC[input_interface.M[i] - 1, j];

            /* Estrazione della matrice */
            double[,] CU = model.CU;
            // Per-run copies of the front (columns 0–4) and rear (columns 5–9) geometry used in
            // the pin model.
            double[,] CU_m = new double[input_interface.N_AK, 10];
            for (int i = 0; i < input_interface.N_AK; i++)
                for (int j = 0; j < 10; j++) CU_m[i, j] = CU[input_interface.M[i] - 1, j];

            /*------- Local Variables ----------------------------------------------------*/

            int w_imposs_pos_auto = 0;
            // config and SH_hole change only in the single-pickup branch. SH_hole stays 1 unless
            // the hole parity test sets it to 2.
            int config = 0;
            int SH_hole = 1;

            // Front and rear loads stay zero unless two pickup points are requested.
            double load_rear = 0; /* Initialization */
            double load_front = 0; /* Initialization */

            // Each sf_* holds the lowest ratio of one family of parts; all of them are combined
            // into Safety_Factor at the end.
            double sf_vgr = 0; /* Initialization */
            double sf_pin = 0; /* Initialization */
            double sf_bpc = 0; /* Initialization */
            double sf_bpf = 0; /* Initialization */
            double sf_flybar = 0; /* Initialization */
            double sf_sfc = 0; /* Initialization */
            double sf_sac = 0; /* Initialization */

            // Per-device copies of run properties, indexed from top to bottom in the flattened
            // order.
            double[] dev_mass = new double[array_n_tot_devices]; /* Initialization */
            double[] dev_d = new double[array_n_tot_devices]; /* Initialization */
            double[] dev_pe = new double[array_n_tot_devices]; /* Initialization */
            double[] dev_h = new double[array_n_tot_devices]; /* Initialization */
            double[] dev_ang_off = new double[array_n_tot_devices]; /* Initialization */

            // Uses the same offset pattern as above: every device of run i gets the same CC_m row
            // values. pe is converted from degrees to radians here, while dev_ang_off stays in
            // degrees.
            for (int i = 0; i < input_interface.N_AK; i++)
            {
                /* Assegnazione delle caratteristiche */
                tmp = 0;
                if (i != 0)
                {
                    for (int k = 0; k < i; k++) tmp += N[k];
                }
                for (int k = 0; k < N[i]; k++)
                {
                    /* Assegnazione z */
                    dev_mass[k + tmp] = CC_m[i, 0];
                    /* Assegnazione d */
                    dev_d[k + tmp] = CC_m[i, 1];
                    /* Assegnazione pe */
                    dev_pe[k + tmp] = CC_m[i, 2] * Math.PI / 180;
                    /* Assegnazione csDB */
                    dev_h[k + tmp] = CC_m[i, 3];
                    /* Assegnazione csDBTAB */
                    dev_ang_off[k + tmp] = CC_m[i, 8];
                }
            }

            double[] dev_x = new double[array_n_tot_devices];
            double[] dev_y = new double[array_n_tot_devices];
            double[] dev_ang = new double[array_n_tot_devices];
            double[] dev_splay_sum = new double[array_n_tot_devices];
            double[] dev_step_x = new double[array_n_tot_devices];
            double[] dev_step_y = new double[array_n_tot_devices];

            /* Inizializzazione */
            w_in_splay[0] = 0;

            // Because w_in_splay[0] was zeroed above, the first module's splay is ignored and
            // angles are measured from the top module. dev_ang[i] is the device's own offset plus
            // the sum of splays 0..i; with zero offsets and splays {0, 2, 3} the angles are {0, 2,
            // 5} degrees. dev_step_x and dev_step_y project the device height h onto that angle.
            for (int i = 0; i < array_n_tot_devices; i++)
            {
                /* Somma cumulativa */
                double ang_sum = dev_ang_off[i]; /* Initialization */
                double ang_rad;
                for (int j = 0; j <= i; j++) ang_sum += w_in_splay[j];
                dev_ang[i] = ang_sum; /* Output parameter */

                ang_rad = dev_ang[i] * Math.PI / 180;
                dev_step_x[i] = dev_h[i] * Math.Sin(ang_rad);
                dev_step_y[i] = dev_h[i] * Math.Cos(ang_rad);
            }

            // A device's position is its own point, at distance d and angle pe minus the splay so
            // far, plus the summed height steps of every device above it. Example: with d = 0 and
            // steps (0, 40) and (5, 39.7) for the first two devices, the third device sits at x =
            // 5, y = 79.7.
            for (int i = 0; i < array_n_tot_devices; i++)
            {
                /* Inizializzazione */
                double somma1sen = 0;
                double somma1cos = 0;
                double pz1 = 0; /* Initialization */
                /* Somma cumulativa */
                for (int j = 0; j <= i; j++) pz1 += w_in_splay[j];
                dev_splay_sum[i] = pz1; /* Output parameter */
                /* Controllo if */
                if (i != 0)
                {
                    for (int j = 0; j < i; j++)
                    {
                        /* Somma cumulativa */
                        somma1sen = somma1sen + dev_step_x[j];
                        /* Somma cumulativa */
                        somma1cos = somma1cos + dev_step_y[j];
                    }
                }
                dev_x[i] = dev_d[i] * Math.Cos(dev_pe[i] - dev_splay_sum[i] * Math.PI / 180) + somma1sen; /* Output parameter */
                dev_y[i] = dev_d[i] * Math.Sin(dev_pe[i] - dev_splay_sum[i] * Math.PI / 180) + somma1cos; /* Output parameter */
            }

            /* CALCOLO DEL CENTRO di GRAVITA' DELLE CASSE */

            /* Inizializzazione */
            double som1x = 0;
            double som1y = 0;
            double som1 = 0;

            // The mass-weighted centroid of all devices. Masses {10, 30} at x {0, 4} give SAG = (0
            // + 120) / 40 = 3.
            for (int j = 0; j < array_n_tot_devices; j++)
            {
                /* Somma cumulativa */
                som1 = som1 + dev_mass[j];
                som1x = som1x + dev_x[j] * dev_mass[j];
                som1y = som1y + dev_y[j] * dev_mass[j];
            }
            double SAG = som1x / som1;
            double AG = som1y / som1;

            /* Estrazione dei dati del flybar */
            double flybar_sel = 0;
            // flybar_data is a copy of one OUTPUT_CF row, so the rail adjustment below changes
            // only this call's data. The outer loop ends only once flybar_type is 1 or 2, which
            // sets a non-zero state; the inner rail loop likewise ends only for opt_s_under_fly 1
            // or 2.
            double[] flybar_data = new double[29];
            int flybar_state = 0;
            while (flybar_state == 0)
            {
                flybar_state = 0;
                flybar_sel = flybar_type;
                if (flybar_sel == 1 || flybar_sel == 2)
                {
                    for (int j = 0; j < 29; j++) flybar_data[j] = OUTPUT_CF[(int)flybar_sel - 1, j];
                    flybar_state = 2;

                    /* RAIL */
                    if (flybar_data[8] != 0)
                    {
                        flybar_state = 1;
                        while (flybar_state == 1)
                        {
                            /* Controllo direzione - multi direction flybar */
                            if (opt_s_under_fly == 1) flybar_state = 2;
                            if (opt_s_under_fly == 2)
                            {
                                flybar_state = 2;
                                flybar_data[9] = flybar_data[9] + flybar_data[8];
                            }
                        }
                    }
                }
            }

            /* CALCOLO DEL CENTRO di GRAVITA' TOTALE */
            double dist_cg = Math.Sqrt(Math.Pow(SAG, 2) + Math.Pow(AG, 2));
            // The array centroid is put in polar form, rotated by the flybar angle in column 13
            // (degrees) and shifted by the offsets in columns 9 and 10. This places it in flybar
            // coordinates.
            double ang_cg = Math.Atan(SAG / AG) + flybar_data[13] * Math.PI / 180;
            double x_cg_fly = dist_cg * Math.Sin(ang_cg);
            double y_cg_fly = dist_cg * Math.Cos(ang_cg);
            double X_TOT = x_cg_fly + flybar_data[9];
            double Y_TOT = y_cg_fly + flybar_data[10];

            /* Baricentro */
            double SAG_TOT = (X_TOT * som1 + flybar_data[6] * flybar_data[0]) / (som1 + flybar_data[0]);
            double AG_TOT = (Y_TOT * som1 + flybar_data[7] * flybar_data[0]) / (som1 + flybar_data[0]);

            /* CALCOLO PESO TOTALE CASSE + FLYBAR */
            double TotalLoad = som1 + flybar_data[0];
            // w_in_seUp_App is minus flybar_tilt_angle. With zero tilt, cg_proj equals SAG_TOT;
            // with tilt t, it becomes SAG_TOT - AG_TOT * tan(t).
            double cg_proj = SAG_TOT + AG_TOT * Math.Tan(w_in_seUp_App * Math.PI / 180);

            // The hole count is column 1 times column 2. When column 2 is 2, two holes are
            // removed, and two more when column 5 is non-zero. Example: 10 * 2 = 20, minus 2 = 18,
            // minus 2 again = 16.
            double n_holes = flybar_data[1] * flybar_data[2];
            if (flybar_data[2] == 2)
            {
                n_holes -= 2;
                if (flybar_data[5] != 0) n_holes -= 2;
            }

            double PuntoApp = 0;
            // Single pickup: the projected centre becomes a hole number, using hole_step = column
            // 3 / column 2. A negative projection gives config 0 or below and PuntoApp 0, and
            // skips the range checks.
            if (opt_n_app_p == 1)
            {
                double hole_step = flybar_data[3] / flybar_data[2];
                if (cg_proj < 0)
                {
                    config = (int)Math.Round(cg_proj / hole_step, rounding);
                    PuntoApp = 0;
                }
                else
                {
                    // Holes are counted from 1, hence the + 1. Example: step 50 and cg_proj 120
                    // give round(3.4) = 3, then PuntoApp = round(3 / 2) = round(1.5) = 2 with
                    // away-from-zero rounding. config / flybar_data[2] divides in floating point
                    // because the divisor is a double.
                    config = (int)Math.Round(cg_proj / hole_step + 1, rounding);
                    if (flybar_data[5] == 0) PuntoApp = Math.Round(config / flybar_data[2], rounding);
                    else
                    {
                        // When column 5 is non-zero, a band of width column 4 starting at (column
                        // 5 - 1) * column 3 gets its own handling. Before hole_min the plain
                        // formula stands. Between hole_min and hole_center, config snaps to the
                        // band's first hole; up to hole_max it snaps to the next one and leaves
                        // PuntoApp at 0. Past hole_max, counting resumes after the band.
                        double hole_center = (flybar_data[5] - 1) * flybar_data[3] + flybar_data[4] / 2 - flybar_data[9];
                        double hole_min = hole_center - flybar_data[4] / 2 - flybar_data[9];
                        double hole_max = hole_center + flybar_data[4] / 2 + flybar_data[9];
                        if (cg_proj < hole_min) PuntoApp = Math.Round(config / flybar_data[2], rounding);
                        else if (cg_proj < hole_center)
                        {
                            config = (int)Math.Round((flybar_data[5] - 1) * flybar_data[2], rounding);
                            PuntoApp = Math.Round(config / flybar_data[2], rounding);
                        }
                        else if (cg_proj < hole_max) config = (int)Math.Round((flybar_data[5] - 1) * flybar_data[2] + 1, rounding);
                        else if (cg_proj != 0)
                        {
                            config = (int)Math.Round((cg_proj - hole_max) / hole_step + (flybar_data[5] - 1) * flybar_data[2] + 1, rounding);
                            PuntoApp = Math.Round((config + 2) / flybar_data[2], rounding);
                        }
                    }
                    // config from 0 to n_holes + 1 is accepted. With more than one hole per step,
                    // a config that divides evenly by column 2 selects SH_hole 2 and any other
                    // selects 1. Above n_holes + 1 the position is flagged as impossible, which
                    // ArraySolveOutputConvert turns into "X".
                    if (config >= 0 && config <= n_holes + 1)
                    {
                        if (flybar_data[2] > 1)
                        {
                            if (config % flybar_data[2] == 0) SH_hole = 2;
                            else SH_hole = 1;
                        }
                    }
                    else if (config > n_holes + 1) w_imposs_pos_auto = 1;
                }
            }
            else if (opt_n_app_p == 2)
            {
                // Two pickups: the span runs between the end points, and with no column-4 band it
                // is (column 1 - 1 + 1 / column 2) * column 3. The load splits by the lever rule,
                // so front + rear = TotalLoad: TotalLoad 500, span 1000 and cg_proj 300 give rear
                // 150 and front 350.
                PuntoApp = 0;
                double span = 0;
                if (flybar_data[4] == 0) span = (flybar_data[1] - 1 + 1 / flybar_data[2]) * flybar_data[3];
                else span = (flybar_data[1] - 2 + 1 / flybar_data[2]) * flybar_data[3] + flybar_data[5];
                load_rear = TotalLoad * cg_proj / span;
                load_front = TotalLoad * (span - cg_proj) / span;
            }

            /* Caratteristiche degli aggangi */
            double[] dev_ang_vgr = new double[array_n_tot_devices];
            // Per-device link data: the vgr angle in radians, the arm that resists the tension,
            // and the two pin positions that describe the next link down.
            double[] dev_arm = new double[array_n_tot_devices];
            double[] dev_pos_a = new double[array_n_tot_devices];
            double[] dev_pos_b = new double[array_n_tot_devices];
            for (int i = 0; i < input_interface.N_AK; i++)
            {
                tmp = 0;
                for (int k = 0; k < i; k++) tmp += N[k];
                for (int k = 0; k < N[i]; k++)
                {
                    dev_ang_vgr[k + tmp] = CC_m[i, 5] * Math.PI / 180;
                    dev_arm[k + tmp] = CC_m[i, 4];
                    dev_pos_a[k + tmp] = CC_m[i, 6];
                    dev_pos_b[k + tmp] = CC_m[i, 7];
                }
            }

            /* Angoli assoluti delle casse */
            double[] ang_abs_rad = new double[array_n_tot_devices];
            // The first device's absolute angle starts at 90 degrees minus the set-up angle, in
            // radians. Each following device subtracts its splay. Offsets are subtracted
            // afterwards in a separate loop, so they do not build up down the chain.
            ang_abs_rad[0] = Math.PI / 2 - w_in_seUp_App * Math.PI / 180;
            for (int i = 1; i < array_n_tot_devices; i++) ang_abs_rad[i] = ang_abs_rad[i - 1] - w_in_splay[i] * Math.PI / 180;
            for (int i = 0; i < array_n_tot_devices; i++) ang_abs_rad[i] = ang_abs_rad[i] - dev_ang_off[i] * Math.PI / 180;
            // A bottom-first copy, used with the other reversed arrays when loads are built up
            // from the lowest device.
            double[] ang_abs_rad_rev = ang_abs_rad.Reverse().ToArray();

            double[] link_pos = new double[array_n_tot_devices];
            // Link 0 joins the flybar to the first device, using flybar columns 11 and 12. Link i
            // + 1 uses device i's pos_a and pos_b, so each link is described by the part above it.
            link_pos[0] = flybar_data[11];
            double[] link_dist = new double[array_n_tot_devices];
            link_dist[0] = flybar_data[12];
            for (int i = 0; i < array_n_tot_devices - 1; i++)
            {
                link_pos[i + 1] = dev_pos_a[i];
                link_dist[i + 1] = dev_pos_b[i];
            }
            double[] link_arm = new double[array_n_tot_devices];
            // link_arm = pos - dist / 2, and link_ratio = (arm + dist) / dist. Example: pos 60 and
            // dist 40 give arm 40 and ratio 2.
            for (int i = 0; i < array_n_tot_devices; i++) link_arm[i] = link_pos[i] - link_dist[i] / 2;
            double[] link_ratio = new double[array_n_tot_devices];
            for (int i = 0; i < array_n_tot_devices; i++) link_ratio[i] = (link_arm[i] + link_dist[i]) / link_dist[i];

            double[] splay_rad = new double[array_n_tot_devices];
            // Index 0 holds the set-up angle instead of the first splay. splay_rev is taken before
            // the conversion to radians, so it stays in degrees for pe_corr below.
            splay_rad[0] = w_in_seUp_App;
            for (int i = 1; i < array_n_tot_devices; i++) splay_rad[i] = w_in_splay[i];
            double[] splay_rev = splay_rad.Reverse().ToArray();
            for (int i = 0; i < splay_rad.Length; i++) splay_rad[i] *= Math.PI / 180;

            double[] pe_rev = dev_pe.Reverse().ToArray();
            double[] pe_corr = new double[array_n_tot_devices];
            // Reversed index i is original device k = n - 1 - i, and splay_rev[i..n-1] are the
            // original entries 0..k. So pe_corr is the device's pe minus the set-up angle and
            // every splay down to and including its own. It is converted to radians after the
            // loop.
            for (int i = 0; i < array_n_tot_devices; i++)
            {
                pe_corr[i] = pe_rev[i] * 180 / Math.PI;
                for (int j = i; j < array_n_tot_devices; j++)
                {
                    pe_corr[i] = pe_corr[i] - splay_rev[j];
                }
            }
            for (int i = 0; i < pe_corr.Length; i++) pe_corr[i] *= Math.PI / 180;

            double[] d_rev = dev_d.Reverse().ToArray();
            double[] arm_rev = new double[array_n_tot_devices];
            // The horizontal lever of each device's centre about its own hanging point, bottom
            // device first.
            for (int i = 0; i < array_n_tot_devices; i++) arm_rev[i] = d_rev[i] * Math.Cos(pe_corr[i]);

            double[] h_rev = dev_h.Reverse().ToArray();
            double[] step_rev = new double[array_n_tot_devices];
            // The horizontal run of each device's height, from its absolute angle, bottom device
            // first.
            for (int i = 0; i < array_n_tot_devices; i++) step_rev[i] = h_rev[i] * Math.Cos(ang_abs_rad_rev[i]);

            /* Masse cumulate dal basso */
            double[] mass_rev = dev_mass.Reverse().ToArray();
            // mass_cum[i] is the mass of the bottom i + 1 devices. Reversed back, weight_cum[k]
            // covers device k and everything below it. Masses {10, 20, 30} from top to bottom give
            // mass_cum {30, 50, 60} and weight_cum {60, 50, 30}, each then times 9.8.
            double[] mass_cum = new double[array_n_tot_devices];
            mass_cum[0] = mass_rev[0];
            for (int i = 1; i < array_n_tot_devices; i++) mass_cum[i] = mass_rev[i] + mass_cum[i - 1];
            double[] weight_cum = mass_cum.Reverse().ToArray();
            for (int i = 0; i < weight_cum.Length; i++) weight_cum[i] *= 9.8;

            // The combined lever of the part hanging from each device, built upward. It mixes the
            // device's own arm, weighted by its mass, with the lower group's lever shifted by this
            // device's step, weighted by the lower mass. Arms {5, 4}, step 10 and masses {30, 20}
            // give moment[1] = (4 * 20 + (10 + 5) * 30) / 50 = 10.6.
            double[] moment = new double[array_n_tot_devices];
            moment[0] = arm_rev[0];
            for (int i = 1; i < array_n_tot_devices; i++) moment[i] = (arm_rev[i] * mass_rev[i] + (step_rev[i] + moment[i - 1]) * mass_cum[i - 1]) / mass_cum[i];
            double[] moment_rev = moment.Reverse().ToArray();

            /* CALCOLO REATTIVO */
            double[] T_vgr = new double[array_n_tot_devices];
            // Tension from a moment balance: the weight below times the lever, divided by the
            // device arm projected by dev_ang_vgr. Example: 490 * 10.6 / (50 * cos 0) = 103.88.
            // The result is back in top-first order, matching weight_cum.
            for (int i = 0; i < array_n_tot_devices; i++) T_vgr[i] = weight_cum[i] * moment_rev[i] / (dev_arm[i] * Math.Cos(dev_ang_vgr[i]));

            // Index 0 resolves the tension against the set-up angle. Every other device uses the
            // absolute angle of the device above it, whose link it hangs from.
            double[] F_h = new double[array_n_tot_devices];
            for (int i = 0; i < array_n_tot_devices; i++)
                if (i == 0) F_h[i] = Math.Abs(T_vgr[i] * Math.Sin(splay_rad[i]));
                else F_h[i] = Math.Abs(T_vgr[i] * Math.Cos(ang_abs_rad[i - 1]));

            // The vertical remainder: the weight below minus the vertical part of the tension,
            // using the same angle choice as F_h.
            double[] F_v = new double[array_n_tot_devices];
            F_v[0] = weight_cum[0] - T_vgr[0] * Math.Cos(splay_rad[0]);
            for (int i = 1; i < array_n_tot_devices; i++) F_v[i] = weight_cum[i] - T_vgr[i] * Math.Sin(ang_abs_rad[i - 1]);

            // F_a and F_b rotate the horizontal and vertical parts into the link's own axes. The
            // factor wrapped in Math.Abs is always non-negative, so only the other factor can flip
            // the sign of its term.
            double[] F_a = new double[array_n_tot_devices];
            for (int i = 0; i < array_n_tot_devices; i++)
                if (i == 0) F_a[i] = F_h[i] * Math.Cos(splay_rad[i]) + F_v[i] * Math.Abs(Math.Sin(splay_rad[i]));
                else F_a[i] = F_h[i] * Math.Sin(ang_abs_rad[i - 1]) + F_v[i] * Math.Abs(Math.Cos(ang_abs_rad[i - 1]));

            double[] F_b = new double[array_n_tot_devices];
            for (int i = 0; i < array_n_tot_devices; i++)
                if (i == 0) F_b[i] = F_v[i] * Math.Cos(splay_rad[i]) - F_h[i] * Math.Abs(Math.Sin(splay_rad[i]));
                else F_b[i] = F_v[i] * Math.Sin(ang_abs_rad[i - 1]) - F_h[i] * Math.Abs(Math.Cos(ang_abs_rad[i - 1]));

            // The moment from F_a at link_pos is spread over link_dist to get F_c. A link with
            // zero spacing gets F_c = 0 rather than a division by zero.
            double[] M_link = new double[array_n_tot_devices];
            for (int i = 0; i < array_n_tot_devices; i++) M_link[i] = F_a[i] * link_pos[i];

            double[] F_c = new double[array_n_tot_devices];
            for (int i = 0; i < array_n_tot_devices; i++)
                if (link_dist[i] == 0) F_c[i] = 0;
                else F_c[i] = M_link[i] / link_dist[i];

            // The top link uses only the axial sum. Lower links also add half of F_b as a
            // perpendicular part.
            double[] F_res = new double[array_n_tot_devices];
            for (int i = 0; i < array_n_tot_devices; i++)
                if (i == 0) F_res[i] = Math.Abs(F_a[i] + F_c[i] / 2);
                else F_res[i] = Math.Sqrt(Math.Pow(F_a[i] + F_c[i] / 2, 2) + Math.Pow(F_b[i] / 2, 2));

            /* Divisori delle forze */
            double[] bpc_div = new double[array_n_tot_devices];
            // T_vgr is shared among the count in BPC column 10, and the link forces among the
            // count in SFC column 2. F_res is divided after it was built from undivided values,
            // and all later checks use the divided forces; F_h and F_v are not divided.
            double[] sfc_div = new double[array_n_tot_devices];
            for (int i = 0; i < input_interface.N_AK; i++)
            {
                tmp = 0;
                for (int k = 0; k < i; k++) tmp += N[k];
                for (int k = 0; k < N[i]; k++)
                {
                    bpc_div[k + tmp] = BPC_m[i, 10];
                    sfc_div[k + tmp] = SFC_m[i, 2];
                }
            }
            for (int i = 0; i < array_n_tot_devices; i++)
            {
                T_vgr[i] = T_vgr[i] / bpc_div[i];
                F_a[i] = F_a[i] / sfc_div[i];
                F_b[i] = F_b[i] / sfc_div[i];
                F_res[i] = F_res[i] / sfc_div[i];
                F_c[i] = F_c[i] / sfc_div[i];
            }

            /*  Caratteristiche VGR */
            double[] vgr_rp02a = new double[array_n_tot_devices];
            double[] vgr_dae = new double[array_n_tot_devices];
            double[] vgr_dai = new double[array_n_tot_devices];
            double[] vgr_rp02p = new double[array_n_tot_devices];
            double[] vgr_dpe = new double[array_n_tot_devices];
            double[] vgr_dpi = new double[array_n_tot_devices];
            double[] vgr_kp = new double[array_n_tot_devices];
            double[] vgr_ka = new double[array_n_tot_devices];
            for (int i = 0; i < input_interface.N_AK; i++)
            {
                tmp = 0;
                for (int k = 0; k < i; k++) tmp += N[k];
                for (int k = 0; k < N[i]; k++)
                {
                    vgr_rp02a[k + tmp] = PVGR_m[i, 0];
                    vgr_dae[k + tmp] = PVGR_m[i, 2];
                    vgr_dai[k + tmp] = PVGR_m[i, 3];
                    vgr_rp02p[k + tmp] = PVGR_m[i, 4];
                    vgr_dpe[k + tmp] = PVGR_m[i, 6];
                    vgr_dpi[k + tmp] = PVGR_m[i, 7];
                    vgr_kp[k + tmp] = PVGR_m[i, 14];
                    vgr_ka[k + tmp] = PVGR_m[i, 15];
                }
            }

            /*  Caratteristiche perni */
            double[] pin_rp02 = new double[array_n_tot_devices];
            double[] pin_rm = new double[array_n_tot_devices];
            double[] pin_dae = new double[array_n_tot_devices];
            double[] pin_dai = new double[array_n_tot_devices];
            double[] pin_dpe = new double[array_n_tot_devices];
            double[] pin_dpi = new double[array_n_tot_devices];
            double[] pin_area_a = new double[array_n_tot_devices];
            double[] pin_area_p = new double[array_n_tot_devices];
            for (int i = 0; i < input_interface.N_AK; i++)
            {
                tmp = 0;
                for (int k = 0; k < i; k++) tmp += N[k];
                for (int k = 0; k < N[i]; k++)
                {
                    pin_rp02[k + tmp] = PVGR_m[i, 8];
                    pin_rm[k + tmp] = PVGR_m[i, 9];
                    pin_dae[k + tmp] = PVGR_m[i, 10];
                    pin_dai[k + tmp] = PVGR_m[i, 11];
                    pin_dpe[k + tmp] = PVGR_m[i, 12];
                    pin_dpi[k + tmp] = PVGR_m[i, 13];
                    // Annulus areas pi (De^2 - Di^2) / 4; for example, De 20 and Di 0 give about
                    // 314.16.
                    pin_area_a[k + tmp] = Math.PI * (Math.Pow(pin_dae[k + tmp], 2) - Math.Pow(pin_dai[k + tmp], 2)) / 4;
                    pin_area_p[k + tmp] = Math.PI * (Math.Pow(pin_dpe[k + tmp], 2) - Math.Pow(pin_dpi[k + tmp], 2)) / 4;
                }
            }

            /*  Caratteristiche BPC */
            double[] bpc_c0 = new double[array_n_tot_devices];
            double[] bpc_c2 = new double[array_n_tot_devices];
            double[] bpc_c3 = new double[array_n_tot_devices];
            double[] bpc_c4 = new double[array_n_tot_devices];
            double[] bpc_c5 = new double[array_n_tot_devices];
            double[] bpc_c6 = new double[array_n_tot_devices];
            for (int i = 0; i < input_interface.N_AK; i++)
            {
                tmp = 0;
                for (int k = 0; k < i; k++) tmp += N[k];
                for (int k = 0; k < N[i]; k++)
                {
                    bpc_c0[k + tmp] = BPC_m[i, 0];
                    bpc_c2[k + tmp] = BPC_m[i, 2];
                    bpc_c3[k + tmp] = BPC_m[i, 3];
                    bpc_c4[k + tmp] = BPC_m[i, 4];
                    bpc_c5[k + tmp] = BPC_m[i, 5];
                    bpc_c6[k + tmp] = BPC_m[i, 6];
                }
            }
            // The same BPF override as above: index 0 takes the BPF row, so the top device is
            // checked against those values.
            if (BPC_m[0, 11] != 0)
            {
                bpc_c0[0] = w_bpf[0];
                bpc_c2[0] = w_bpf[2];
                bpc_c3[0] = w_bpf[3];
                bpc_c4[0] = w_bpf[4];
                bpc_c5[0] = w_bpf[5];
                bpc_c6[0] = w_bpf[6];
            }

            /*  Caratteristiche SPC */
            double[] spc_c6 = new double[array_n_tot_devices];
            double[] spc_c7 = new double[array_n_tot_devices];
            double[] spc_c8 = new double[array_n_tot_devices];
            double[] spc_c9 = new double[array_n_tot_devices];
            for (int i = 0; i < input_interface.N_AK; i++)
            {
                tmp = 0;
                for (int k = 0; k < i; k++) tmp += N[k];
                for (int k = 0; k < N[i]; k++)
                {
                    spc_c6[k + tmp] = SPC_m[i, 6];
                    spc_c7[k + tmp] = SPC_m[i, 7];
                    spc_c8[k + tmp] = SPC_m[i, 8];
                    spc_c9[k + tmp] = SPC_m[i, 9];
                }
            }

            double[] w_sfk_m = new double[19];
            // The second SFA row is used only when two rows were read and the second flybar row is
            // selected. flybar_sel equals flybar_type here.
            if (SFA_size == 2 && flybar_sel == 2)
            {
                for (int j = 0; j < 19; j++) w_sfk_m[j] = w_sfk[1, j];
            }
            else
            {
                for (int j = 0; j < 19; j++) w_sfk_m[j] = w_sfk[0, j];
            }

            /*  Caratteristiche SFC */
            double[] sfc_c0 = new double[array_n_tot_devices];
            double[] sfc_c7 = new double[array_n_tot_devices];
            double[] sfc_c8 = new double[array_n_tot_devices];
            double[] sfc_c9 = new double[array_n_tot_devices];
            double[] sfc_c10 = new double[array_n_tot_devices];
            double[] sfc_c11 = new double[array_n_tot_devices];
            double[] sfc_c12 = new double[array_n_tot_devices];
            double[] sfc_c13 = new double[array_n_tot_devices];
            double[] sfc_c14 = new double[array_n_tot_devices];
            double[] sfc_c16 = new double[array_n_tot_devices];
            double[] sfc_c17 = new double[array_n_tot_devices];
            double[] sfc_c19 = new double[array_n_tot_devices];
            double[] sfc_c20 = new double[array_n_tot_devices];
            for (int i = 0; i < input_interface.N_AK; i++)
            {
                tmp = 0;
                for (int k = 0; k < i; k++) tmp += N[k];
                for (int k = 0; k < N[i]; k++)
                {
                    sfc_c0[k + tmp] = SFC_m[i, 0];
                    sfc_c7[k + tmp] = SFC_m[i, 7];
                    sfc_c8[k + tmp] = SFC_m[i, 8];
                    sfc_c9[k + tmp] = SFC_m[i, 9];
                    sfc_c10[k + tmp] = SFC_m[i, 10];
                    sfc_c11[k + tmp] = SFC_m[i, 11];
                    sfc_c12[k + tmp] = SFC_m[i, 12];
                    sfc_c13[k + tmp] = SFC_m[i, 13];
                    sfc_c14[k + tmp] = SFC_m[i, 14];
                    sfc_c16[k + tmp] = SFC_m[i, 16];
                    sfc_c17[k + tmp] = SFC_m[i, 17];
                    sfc_c19[k + tmp] = SFC_m[i, 19];
                    sfc_c20[k + tmp] = SFC_m[i, 20];
                }
            }

            /*  Caratteristiche SAC */
            double[] sac_c0 = new double[array_n_tot_devices];
            double[] sac_c2 = new double[array_n_tot_devices];
            double[] sac_c5 = new double[array_n_tot_devices];
            double[] sac_c6 = new double[array_n_tot_devices];
            double[] sac_c7 = new double[array_n_tot_devices];
            double[] sac_c8 = new double[array_n_tot_devices];
            double[] sac_c9 = new double[array_n_tot_devices];
            double[] sac_c10 = new double[array_n_tot_devices];
            double[] sac_c11 = new double[array_n_tot_devices];
            double[] sac_c12 = new double[array_n_tot_devices];
            double[] sac_c13 = new double[array_n_tot_devices];
            double[] sac_c14 = new double[array_n_tot_devices];
            double[] sac_c15 = new double[array_n_tot_devices];
            double[] sac_c18 = new double[array_n_tot_devices];
            double[] sac_c19 = new double[array_n_tot_devices];
            double[] sac_c20 = new double[array_n_tot_devices];
            double[] sac_c21 = new double[array_n_tot_devices];
            double[] sac_c22 = new double[array_n_tot_devices];
            double[] sac_c23 = new double[array_n_tot_devices];
            double[] sac_c25 = new double[array_n_tot_devices];
            double[] sac_c26 = new double[array_n_tot_devices];
            double[] sac_c27 = new double[array_n_tot_devices];
            for (int i = 0; i < input_interface.N_AK; i++)
            {
                tmp = 0;
                for (int k = 0; k < i; k++) tmp += N[k];
                for (int k = 0; k < N[i]; k++)
                {
                    sac_c0[k + tmp] = SAC_m[i, 0];
                    sac_c2[k + tmp] = SAC_m[i, 2];
                    sac_c5[k + tmp] = SAC_m[i, 5];
                    sac_c6[k + tmp] = SAC_m[i, 6];
                    sac_c7[k + tmp] = SAC_m[i, 7];
                    sac_c8[k + tmp] = SAC_m[i, 8];
                    sac_c9[k + tmp] = SAC_m[i, 9];
                    sac_c10[k + tmp] = SAC_m[i, 10];
                    sac_c11[k + tmp] = SAC_m[i, 11];
                    sac_c12[k + tmp] = SAC_m[i, 12];
                    sac_c13[k + tmp] = SAC_m[i, 13];
                    sac_c14[k + tmp] = SAC_m[i, 14];
                    sac_c15[k + tmp] = SAC_m[i, 15];
                    sac_c18[k + tmp] = SAC_m[i, 18];
                    sac_c19[k + tmp] = SAC_m[i, 19];
                    sac_c20[k + tmp] = SAC_m[i, 20];
                    sac_c21[k + tmp] = SAC_m[i, 21];
                    sac_c22[k + tmp] = SAC_m[i, 22];
                    sac_c23[k + tmp] = SAC_m[i, 23];
                    sac_c25[k + tmp] = SAC_m[i, 25];
                    sac_c26[k + tmp] = SAC_m[i, 26];
                    sac_c27[k + tmp] = SAC_m[i, 27];
                }
            }

            /* Geometria anteriore */
            double[] s_LA = new double[array_n_tot_devices + 1];
            double[] t_sfiA = new double[array_n_tot_devices + 1];
            double[] s_SA = new double[array_n_tot_devices + 1];
            double[] t_sfeA = new double[array_n_tot_devices + 1];
            double[] t_totA = new double[array_n_tot_devices + 1];
            double[] t_spA = new double[array_n_tot_devices + 1];
            for (int i = 0; i < input_interface.N_AK; i++)
            {
                tmp = 0;
                for (int k = 0; k < i; k++) tmp += N[k];
                for (int k = 0; k < N[i]; k++)
                {
                    s_LA[k + tmp + 1] = CU_m[i, 0];
                    t_sfiA[k + tmp + 1] = CU_m[i, 1];
                    s_SA[k + tmp + 1] = CU_m[i, 2];
                    t_sfeA[k + tmp + 1] = CU_m[i, 3];
                    t_totA[k + tmp + 1] = CU_m[i, 4];
                }
            }
            s_LA[0] = w_sfk_m[7];
            t_sfiA[0] = w_sfk_m[15];
            s_SA[0] = flybar_data[14];
            t_sfeA[0] = flybar_data[15];
            t_totA[0] = flybar_data[16];
            // The spacing left after removing the inner width from the total and subtracting both
            // thicknesses. A total of 50, inner width 10 and thicknesses 5 and 3 give 20 - 8 = 12.
            for (int i = 0; i < array_n_tot_devices + 1; i++) t_spA[i] = (t_totA[i] - s_LA[i]) / 2 - t_sfiA[i] - t_sfeA[i];

            /* Geometria posteriore */
            double[] s_LP = new double[array_n_tot_devices + 1];
            double[] t_sfiP = new double[array_n_tot_devices + 1];
            double[] s_SP = new double[array_n_tot_devices + 1];
            double[] t_sfeP = new double[array_n_tot_devices + 1];
            double[] t_totP = new double[array_n_tot_devices + 1];
            double[] t_spP = new double[array_n_tot_devices + 1];
            for (int i = 0; i < input_interface.N_AK; i++)
            {
                tmp = 0;
                for (int k = 0; k < i; k++) tmp += N[k];
                for (int k = 0; k < N[i]; k++)
                {
                    s_LP[k + tmp + 1] = CU_m[i, 5];
                    t_sfiP[k + tmp + 1] = CU_m[i, 6];
                    s_SP[k + tmp + 1] = CU_m[i, 7];
                    t_sfeP[k + tmp + 1] = CU_m[i, 8];
                    t_totP[k + tmp + 1] = CU_m[i, 9];
                }
            }
            // The rear flybar slot borrows the first run's inner width and thickness, while its
            // outer values come from flybar columns 17 to 19.
            s_LP[0] = CU_m[0, 5];
            t_sfiP[0] = CU_m[0, 6];
            s_SP[0] = flybar_data[17];
            t_sfeP[0] = flybar_data[18];
            t_totP[0] = flybar_data[19];
            for (int i = 0; i < array_n_tot_devices + 1; i++) t_spP[i] = (t_totP[i] - s_LP[i]) / 2 - t_sfiP[i] - t_sfeP[i];

            /* Diametri e resistenze di VGR e perni */
            double[] D_VGR_AE = new double[array_n_tot_devices + 1];
            double[] D_VGR_AI = new double[array_n_tot_devices + 1];
            double[] RP02A = new double[array_n_tot_devices + 1];
            double[] D_VGR_PE = new double[array_n_tot_devices];
            double[] D_VGR_PI = new double[array_n_tot_devices];
            double[] RP02P = new double[array_n_tot_devices];
            double[] D_PIN_AE = new double[array_n_tot_devices];
            double[] D_PIN_AI = new double[array_n_tot_devices];
            double[] RP02A_PIN = new double[array_n_tot_devices];
            double[] D_PIN_PE = new double[array_n_tot_devices + 1];
            double[] D_PIN_PI = new double[array_n_tot_devices + 1];
            double[] RP02P_PIN = new double[array_n_tot_devices + 1];
            for (int i = 0; i < array_n_tot_devices; i++)
            {
                D_VGR_AE[i + 1] = vgr_dae[i];
                D_VGR_AI[i + 1] = vgr_dai[i];
                RP02A[i + 1] = vgr_rp02a[i];
                D_VGR_PE[i] = vgr_dpe[i];
                D_VGR_PI[i] = vgr_dpi[i];
                RP02P[i] = vgr_rp02p[i];
                D_PIN_AE[i] = pin_dae[i];
                D_PIN_AI[i] = pin_dai[i];
                RP02A_PIN[i] = pin_rp02[i];
                D_PIN_PE[i + 1] = pin_dpe[i];
                D_PIN_PI[i + 1] = pin_dpi[i];
                RP02P_PIN[i + 1] = pin_rp02[i];
            }
            D_VGR_AE[0] = flybar_data[22];
            D_VGR_AI[0] = flybar_data[23];
            RP02A[0] = flybar_data[20];
            D_PIN_PE[0] = flybar_data[26];
            D_PIN_PI[0] = flybar_data[27];
            RP02P_PIN[0] = flybar_data[24];

            /* Carichi ammissibili di VGR e perni */
            double[] N_VGRF_P = new double[4];
            double[] N_PINF_P = new double[4];
            double[] min_VGRA_P = new double[array_n_tot_devices];
            double[] min_VGRP_P = new double[array_n_tot_devices];
            double[] min_PINA_P = new double[array_n_tot_devices];
            double[] min_PINP_P = new double[array_n_tot_devices];

            // Mod_Perno_VGR_SCC uses only its arguments and locals, and each iteration writes only
            // its own index (or, for idx 0, the flybar array). So the parallel iterations never
            // write the same element. Enumerable.Min throws InvalidOperationException if all four
            // values are NaN.
            Parallel.For(0, array_n_tot_devices + 1, idx =>
            {
                Model.ModPernoOutput res = Mod_Perno_VGR_SCC(t_sfiA[idx], t_sfeA[idx], t_spA[idx], D_VGR_AE[idx], D_VGR_AI[idx],
                    s_LA[idx], s_SA[idx], RP02A[idx]);
                double[] res_N = { res.N1, res.N2, res.N3, res.N4 };
                if (idx == 0)
                {
                    for (int c = 0; c < 4; c++) N_VGRF_P[c] = res_N[c];
                    return;
                }
                min_VGRA_P[idx - 1] = res_N.Where(val => !double.IsNaN(val)).Min();
            });
            // The front flybar limit, used by sf_vgr_fly.
            double min_VGRF_P = N_VGRF_P.Min();

            // Rear limits per device, with geometry from slot idx + 1, which is the device itself.
            Parallel.For(0, array_n_tot_devices, idx =>
            {
                Model.ModPernoOutput res = Mod_Perno_VGR_SCC(t_sfiP[idx + 1], t_sfeP[idx + 1], t_spP[idx + 1], D_VGR_PE[idx], D_VGR_PI[idx],
                    s_LP[idx + 1], s_SP[idx + 1], RP02P[idx]);
                double[] res_N = { res.N1, res.N2, res.N3, res.N4 };
                min_VGRP_P[idx] = res_N.Where(val => !double.IsNaN(val)).Min();
            });

            // Front pin limits use geometry slot idx, so device k pairs with the slot of the part
            // above it (the flybar for k = 0).
            Parallel.For(0, array_n_tot_devices, idx =>
            {
                Model.ModPernoOutput res = Mod_Perno_VGR_SCC(t_sfiA[idx], t_sfeA[idx], t_spA[idx], D_PIN_AE[idx], D_PIN_AI[idx],
                    s_LA[idx], s_SA[idx], RP02A_PIN[idx]);
                double[] res_N = { res.N1, res.N2, res.N3, res.N4 };
                min_PINA_P[idx] = res_N.Where(val => !double.IsNaN(val)).Min();
            });

            // Rear pin limits. Slot 0 uses the flybar pin diameters and fills N_PINF_P; the device
            // results are shifted down by one.
            Parallel.For(0, array_n_tot_devices + 1, idx =>
            {
                Model.ModPernoOutput res = Mod_Perno_VGR_SCC(t_sfiP[idx], t_sfeP[idx], t_spP[idx], D_PIN_PE[idx], D_PIN_PI[idx],
                    s_LP[idx], s_SP[idx], RP02P_PIN[idx]);
                double[] res_N = { res.N1, res.N2, res.N3, res.N4 };
                if (idx == 0)
                {
                    for (int c = 0; c < 4; c++) N_PINF_P[c] = res_N[c];
                    return;
                }
                min_PINP_P[idx - 1] = res_N.Where(val => !double.IsNaN(val)).Min();
            });
            double min_PINF_P = N_PINF_P.Where(val => !double.IsNaN(val)).Min();

            /* Coefficiente di sicurezza VGR */
            double[] cap_vgr_a = new double[array_n_tot_devices - 1];
            double[] cap_vgr_p = new double[array_n_tot_devices];
            for (int i = 0; i < array_n_tot_devices - 1; i++) cap_vgr_a[i] = 0.7 * vgr_rp02a[i + 1] * Math.PI *
                (Math.Pow(vgr_dae[i + 1], 2) / 4) * vgr_ka[i + 1] * 3 / 4;
            for (int i = 0; i < array_n_tot_devices; i++) cap_vgr_p[i] = 0.7 * vgr_rp02p[i] * Math.PI *
                (Math.Pow(vgr_dpe[i], 2) / 4) * vgr_kp[i] * 3 / 4;

            double[] sf_vgr_p = new double[array_n_tot_devices];
            double[] sf_vgr_a = new double[array_n_tot_devices - 1];
            // Each ratio divides the lower of the modelled limit and the capacity by the actual
            // load. Math.Abs removes the sign of T_vgr.
            for (int i = 0; i < array_n_tot_devices; i++) sf_vgr_p[i] = Math.Abs(Math.Min(min_VGRP_P[i], cap_vgr_p[i]) / T_vgr[i]);
            for (int i = 0; i < array_n_tot_devices - 1; i++) sf_vgr_a[i] = Math.Min(min_VGRA_P[i + 1], cap_vgr_a[i]) / F_res[i + 1];
            double sf_vgr_p_min = sf_vgr_p.Min();
            double sf_vgr_a_min = sf_vgr_a.Min();
            // The flybar check divides the flybar limit by F_a times (link_ratio + 1). sf_vgr is
            // the smallest of the front, rear and flybar values.
            double sf_vgr_fly = min_VGRF_P / (F_a[0] * (link_ratio[0] + 1));
            sf_vgr = new double[] { sf_vgr_a_min, sf_vgr_p_min, sf_vgr_fly }.Min();

            /* Coefficiente di sicurezza perni */
            double[] cap_pin_a = new double[array_n_tot_devices];
            double[] cap_pin_p = new double[array_n_tot_devices];
            for (int i = 0; i < array_n_tot_devices; i++)
            {
                // Pin capacity: 0.7 * pin_rm * area * k / 2, for front and rear.
                cap_pin_a[i] = 0.7 * pin_rm[i] * pin_area_a[i] * vgr_ka[i] / 2;
                cap_pin_p[i] = 0.7 * pin_rm[i] * pin_area_p[i] * vgr_kp[i] / 2;
            }
            double[] sf_pin_p = new double[array_n_tot_devices];
            double[] sf_pin_a = new double[array_n_tot_devices];
            for (int i = 0; i < array_n_tot_devices; i++) sf_pin_p[i] = Math.Abs(Math.Min(min_PINP_P[i], cap_pin_p[i]) / T_vgr[i]);
            // The top device's front pin uses min_PINA_P[1]; every other device uses its own
            // index.
            for (int i = 0; i < array_n_tot_devices; i++)
                if (i == 0) sf_pin_a[i] = Math.Abs(Math.Min(min_PINA_P[i + 1], cap_pin_a[i]) / Math.Sqrt(Math.Pow(F_b[i], 2) + Math.Pow(F_a[i], 2)));
                else sf_pin_a[i] = Math.Abs(Math.Min(min_PINA_P[i], cap_pin_a[i]) / Math.Sqrt(Math.Pow(F_b[i], 2) + Math.Pow(F_a[i], 2)));
            // The flybar pin checks: the front one divides by F_a * link_ratio, and the rear one
            // divides by |T_vgr[0]| using the flybar rear limit.
            double sf_pin_fly_a = Math.Abs(Math.Min(cap_pin_a[0], min_PINA_P[0]) / (F_a[0] * link_ratio[0]));
            double sf_pin_fly_p = Math.Min(cap_pin_p[0], min_PINF_P) / Math.Abs(T_vgr[0]);
            double sf_pin_p_min = sf_pin_p.Min();
            double sf_pin_a_min = sf_pin_a.Min();
            sf_pin = new double[] { sf_pin_a_min, sf_pin_p_min, sf_pin_fly_a, sf_pin_fly_p }.Min();

            /* Coefficiente di sicurezza BPC */
            double[] sf_bpc_1 = new double[array_n_tot_devices];
            for (int i = 0; i < array_n_tot_devices; i++)
                if (T_vgr[i] >= 0) sf_bpc_1[i] = Math.Abs(bpc_c2[i] / T_vgr[i]);
                else sf_bpc_1[i] = Math.Abs(bpc_c3[i] / T_vgr[i]);
            double[] sf_bpc_2 = new double[array_n_tot_devices];
            for (int i = 0; i < array_n_tot_devices; i++) sf_bpc_2[i] = Math.Abs(1.35 * bpc_c0[i] / (T_vgr[i] / (bpc_c4[i] * Math.Min(bpc_c5[i], bpc_c6[i]))));
            double[] sf_bpc_mins;
            // With the BPF override, index 0 forms sf_bpf, and the BPC minimum covers only the
            // remaining devices.
            if (BPC_m[0, 11] != 0)
            {
                double[] sf_bpc_1_passa = new double[array_n_tot_devices - 1];
                double[] sf_bpc_2_passa = new double[array_n_tot_devices - 1];
                double[] sf_bpf_all = { sf_bpc_1[0], sf_bpc_2[0] };
                for (int i = 0; i < array_n_tot_devices - 1; i++)
                {
                    sf_bpc_1_passa[i] = sf_bpc_1[i + 1];
                    sf_bpc_2_passa[i] = sf_bpc_2[i + 1];
                }
                sf_bpc_mins = new double[] { sf_bpc_1_passa.Min(), sf_bpc_2_passa.Min() };
                sf_bpf = sf_bpf_all.Min();
            }
            else
            {
                sf_bpc_mins = new double[] { sf_bpc_1.Min(), sf_bpc_2.Min() };
            }
            sf_bpc = sf_bpc_mins.Min();

            /* Coefficiente di sicurezza SPC */
            double[] sf_spc_1 = new double[array_n_tot_devices];
            double[] sf_spc_2 = new double[array_n_tot_devices];
            // SPC uses the same sign split: columns 6 and 8 for T_vgr >= 0, and columns 7 and 9
            // otherwise.
            for (int i = 0; i < array_n_tot_devices; i++)
                if (T_vgr[i] >= 0) sf_spc_1[i] = Math.Abs(spc_c6[i] / T_vgr[i]);
                else sf_spc_1[i] = Math.Abs(spc_c7[i] / T_vgr[i]);
            for (int i = 0; i < array_n_tot_devices; i++)
                if (T_vgr[i] >= 0) sf_spc_2[i] = Math.Abs(spc_c8[i] / T_vgr[i]);
                else sf_spc_2[i] = Math.Abs(spc_c9[i] / T_vgr[i]);
            double sf_spc = new double[] { sf_spc_1.Min(), sf_spc_2.Min() }.Min();

            /* Coefficiente di sicurezza flybar */
            double M_fly = F_a[0] * link_arm[0];
            double M_fly_1 = M_fly / 2 * 1.3;
            double M_fly_2 = 0.75 * M_fly;
            double M_fly_max = Math.Max(M_fly_1, M_fly_2);
            // stress_V divides its bending part by a factor that shrinks as |F_b| grows, (1 -
            // column 14 * |F_b| / column 13). stress_H and stress_O add direct and bending parts.
            double stress_V = w_sfk_m[12] * Math.Abs(F_b[0]) / w_sfk_m[16] + Math.Abs(M_fly_max) / (w_sfk_m[15] * w_sfk_m[17] *
                (1 - w_sfk_m[14] * Math.Abs(F_b[0]) / w_sfk_m[13]));
            double stress_H = Math.Abs(F_b[0]) / w_sfk_m[16] + Math.Abs(M_fly) / w_sfk_m[17];
            double stress_O = Math.Abs(F_b[0]) / w_sfk_m[16] + Math.Abs(F_a[0] * link_arm[0]) / w_sfk_m[17];
            double fly_pin_1 = Math.Sqrt(Math.Pow(F_b[0], 2) + Math.Pow(F_a[0], 2)) / (w_sfk_m[7] * w_sfk_m[4]);
            double fly_pin_2 = F_a[0] * link_ratio[0] / (w_sfk_m[7] * w_sfk_m[5]);
            double fly_pin_3 = Math.Sqrt(Math.Pow(F_b[0], 2) + Math.Pow((link_ratio[0] - 1) * F_a[0], 2)) / (w_sfk_m[7] * w_sfk_m[6]);
            double fly_res_1 = Math.Abs(w_sfk_m[8] / Math.Sqrt(Math.Pow(F_b[0], 2) + Math.Pow(F_a[0], 2)));
            double fly_res_2 = Math.Abs(w_sfk_m[9] / Math.Sqrt(Math.Pow(F_b[0], 2) + Math.Pow(F_a[0], 2)));
            double fly_res_3 = Math.Abs(w_sfk_m[0] * w_sfk_m[7] * w_sfk_m[2] / F_a[0]);
            double fly_res_4 = Math.Abs(w_sfk_m[0] * w_sfk_m[7] * w_sfk_m[3] / (F_a[0] * link_ratio[0]));
            double fly_res_5 = Math.Abs(w_sfk_m[0] / Math.Max(stress_V, stress_H));
            double fly_res_6 = Math.Abs(w_sfk_m[0] / stress_O);
            double fly_res_7 = Math.Abs(w_sfk_m[10] / Math.Sqrt(Math.Pow(F_b[0], 2) + Math.Pow(F_a[0] * (link_ratio[0] - 1), 2)));
            double fly_res_8 = Math.Abs(w_sfk_m[11] / Math.Sqrt(Math.Pow(F_b[0], 2) + Math.Pow(F_a[0] * (link_ratio[0] - 1), 2)));
            double fly_pin_res_1 = w_sfk_m[0] * 2.45 / fly_pin_1;
            double fly_pin_res_2 = w_sfk_m[0] * 2.45 / fly_pin_2;
            double fly_pin_res_3 = w_sfk_m[0] * 2.45 / fly_pin_3;
            // The checks split on the sign of F_b[0]. A non-negative F_b uses the first group of
            // four ratios and a negative one uses the second; the three pin ratios apply in both
            // cases.
            double[] fly_res_pos = { fly_res_1, fly_res_3, fly_res_6, fly_res_7 };
            double[] fly_res_neg = { fly_res_2, fly_res_4, fly_res_5, fly_res_8 };
            double[] fly_pin_res = { fly_pin_res_1, fly_pin_res_2, fly_pin_res_3 };
            double fly_res_pos_min = fly_res_pos.Min();
            double fly_res_neg_min = fly_res_neg.Min();
            double fly_pin_res_min = fly_pin_res.Min();
            if (F_b[0] >= 0) sf_flybar = Math.Min(fly_res_pos_min, fly_pin_res_min);
            else sf_flybar = Math.Min(fly_res_neg_min, fly_pin_res_min);

            /* Coefficiente di sicurezza SFC */
            double[] sfc_load = new double[array_n_tot_devices];
            // The per-device SFC load adds half of |F_b| over column 19 to the link moment over
            // column 20; sfc_res_5 compares column 0 with it.
            for (int i = 0; i < array_n_tot_devices; i++) sfc_load[i] = Math.Abs(F_b[i] / 2) / sfc_c19[i] + Math.Abs(F_a[i] * link_arm[i] / sfc_c20[i]);
            double[] sfc_res_1 = new double[array_n_tot_devices];
            for (int i = 0; i < array_n_tot_devices; i++) sfc_res_1[i] = Math.Abs(Math.Min(sfc_c7[i], sfc_c8[i]) / Math.Sqrt(Math.Pow(F_b[i], 2) + Math.Pow(F_a[i], 2)));
            double[] sfc_res_2 = new double[array_n_tot_devices];
            for (int i = 0; i < array_n_tot_devices; i++) sfc_res_2[i] = Math.Abs(Math.Min(sfc_c9[i], sfc_c10[i]) / Math.Sqrt(Math.Pow(F_b[i], 2) + Math.Pow(F_a[i], 2)));
            double[] sfc_res_3 = new double[array_n_tot_devices];
            for (int i = 0; i < array_n_tot_devices; i++) sfc_res_3[i] = Math.Abs(Math.Min(sfc_c11[i], sfc_c14[i]) / F_b[i]);
            double[] sfc_res_4 = new double[array_n_tot_devices];
            for (int i = 0; i < array_n_tot_devices; i++) sfc_res_4[i] = Math.Abs(Math.Min(sfc_c13[i], sfc_c12[i]) / (F_a[i] * link_ratio[i]));
            double[] sfc_res_5 = new double[array_n_tot_devices];
            for (int i = 0; i < array_n_tot_devices; i++) sfc_res_5[i] = sfc_c0[i] / sfc_load[i];
            double[] sfc_res_6 = new double[array_n_tot_devices];
            for (int i = 0; i < array_n_tot_devices; i++) sfc_res_6[i] = Math.Abs(Math.Min(sfc_c17[i], sfc_c16[i]) / (F_a[i] * (link_ratio[i] - 1)));
            // Only devices 1 onward enter the SFC minimum, because the flybar link at index 0 is
            // covered by sf_flybar. Cast<double>() walks the whole 2-D array, so the minimum
            // covers every entry.
            double[,] sfc_res = new double[6, array_n_tot_devices - 1];
            for (int i = 0; i < array_n_tot_devices - 1; i++)
            {
                sfc_res[0, i] = sfc_res_1[i + 1];
                sfc_res[1, i] = sfc_res_3[i + 1];
                sfc_res[2, i] = sfc_res_4[i + 1];
                sfc_res[3, i] = sfc_res_6[i + 1];
                sfc_res[4, i] = sfc_res_5[i + 1];
                sfc_res[5, i] = sfc_res_2[i + 1];
            }
            sf_sfc = sfc_res.Cast<double>().Min();

            /* Coefficiente di sicurezza SAC */
            double[] sac_load = new double[array_n_tot_devices - 1];
            // The SAC bolt load mixes |F_b| and F_a through columns 26 and 27, scaled by column 23
            // over column 25. The following line adds it to the direct forces shared over columns
            // 21 and 22.
            for (int i = 0; i < array_n_tot_devices - 1; i++) sac_load[i] = (Math.Abs(F_b[i + 1]) * sac_c26[i] + F_a[i + 1] * sac_c27[i]) *
                sac_c23[i] / sac_c25[i];
            double[] sac_load_tot = new double[array_n_tot_devices - 1];
            for (int i = 0; i < array_n_tot_devices - 1; i++) sac_load_tot[i] = Math.Sqrt(Math.Pow(F_b[i + 1] / (sac_c21[i] * sac_c22[i]), 2) +
                Math.Pow(F_a[i + 1] / (sac_c21[i] * sac_c22[i]) + sac_load[i], 2));
            double[] sac_res_1 = new double[array_n_tot_devices - 1];
            for (int i = 0; i < array_n_tot_devices - 1; i++) sac_res_1[i] = Math.Abs(Math.Min(sac_c8[i], sac_c9[i]) / (0.5 * Math.Abs(F_b[i + 1])));
            double[] sac_res_2 = new double[array_n_tot_devices];
            for (int i = 0; i < array_n_tot_devices; i++) sac_res_2[i] = sac_c0[i] * sac_c5[i] * sac_c2[i] * Math.Min(sac_c18[i], sac_c19[i]) / Math.Abs(F_a[i]);
            double[] sac_res_3 = new double[array_n_tot_devices];
            for (int i = 0; i < array_n_tot_devices - 1; i++) sac_res_3[i] = 0.7 * 0.75 * sac_c20[i] / sac_load_tot[i];
            double[] sac_res_4 = new double[array_n_tot_devices];
            for (int i = 0; i < array_n_tot_devices - 1; i++) sac_res_4[i] = Math.Abs(Math.Min(sac_c10[i], sac_c11[i]) / (F_a[i + 1] * link_ratio[i + 1]));
            double[] sac_res_5 = new double[array_n_tot_devices];
            for (int i = 0; i < array_n_tot_devices; i++) sac_res_5[i] = Math.Abs(Math.Min(sac_c6[i], sac_c7[i]) / Math.Sqrt(Math.Pow(F_a[i], 2) + Math.Pow(F_b[i], 2)));
            double[] sac_res_6 = new double[array_n_tot_devices - 1];
            for (int i = 0; i < array_n_tot_devices - 1; i++) sac_res_6[i] = Math.Abs(Math.Min(sac_c12[i], sac_c13[i]) / (0.5 * F_b[i + 1]));
            double[] sac_res_7 = new double[array_n_tot_devices];
            for (int i = 0; i < array_n_tot_devices - 1; i++) sac_res_7[i] = Math.Abs(Math.Min(sac_c14[i + 1], sac_c15[i + 1]) / (F_a[i + 1] * (link_ratio[i + 1] - 1)));
            // The seven SAC ratios are packed into one 7 x (devices - 1) matrix and reduced to a
            // single minimum.
            double[,] sac_res = new double[7, array_n_tot_devices - 1];
            for (int i = 0; i < array_n_tot_devices - 1; i++)
            {
                sac_res[0, i] = sac_res_1[i];
                sac_res[1, i] = sac_res_2[i];
                sac_res[2, i] = sac_res_3[i];
                sac_res[3, i] = sac_res_5[i];
                sac_res[4, i] = sac_res_6[i];
                sac_res[5, i] = sac_res_7[i];
                sac_res[6, i] = sac_res_4[i];
            }
            sf_sac = sac_res.Cast<double>().Min();

            /* Coefficiente di sicurezza minimo */
            double[] sf_all;
            // sf_bpf is added only when the BPF override ran. Otherwise it would still be 0 and
            // would always win the minimum.
            if (BPC_m[0, 11] != 0) sf_all = new double[] { sf_vgr, sf_pin, sf_bpc, sf_spc, sf_flybar, sf_sfc, sf_sac, sf_bpf };
            else sf_all = new double[] { sf_vgr, sf_pin, sf_bpc, sf_spc, sf_flybar, sf_sfc, sf_sac };
            double Safety_Factor = sf_all.Min();

            // Front and rear loads are filled only for two pickups, and ConfigNo, ShHole, PuntoApp
            // and w_imposs_pos_auto only for one. ArraySolveOutputConvert reads ConfigNo, PuntoApp
            // and w_imposs_pos_auto back.
            Model.ArraySolveOutput aso = new Model.ArraySolveOutput();
            aso.Front_Load = load_front;
            aso.Rear_Load = load_rear;
            aso.Safety_Factor = Safety_Factor;
            aso.TotalLoad = TotalLoad;
            aso.ShHole = SH_hole;
            aso.PuntoApp = PuntoApp;
            aso.ConfigNo = config;
            aso.w_imposs_pos_auto = w_imposs_pos_auto;

            return aso;
        }

        /*------------------------------------------------------------------------------
        ** Metodo per la conversione dei dati di ingresso in gruppi di casse uguali.
        **
        ** Method converting the input data into groups of equal speakers.
        **
        **                                                                                 */
        private Model.InputInterfaceOutput Input_Interface(int n_tot_speakers, string[] array_name_speakers, double[]
            splay_angles)
        {
            // Splits the module list into runs of equal consecutive names, recording each run's
            // length in N and table row in M, with up to four runs. ang_inp is filled column by
            // column, one column per run.
            double[,] ang_inp = new double[n_tot_speakers, 4];
            int N_AK = 1;
            int[] N = new int[4];
            int[] M = new int[4];
            // An empty list returns null before any element is read.
            if (array_name_speakers.Length == 0) return null;

            M[0] = DeviceNameToTableIndex(array_name_speakers[0]);
            N[0] = 1;
            // The angle adjustment is chosen by the first module only. It changes the elements of
            // the caller's splay_angles array in place.
            SplayAngleAdjusting(array_name_speakers[0], ref splay_angles);

            // A name that comes back after a different one starts a new run: {A, A, B, A} gives
            // runs {2, 1, 1} with M rows for A, B and A.
            for (int i = 1; i < n_tot_speakers; i++)
                if (array_name_speakers[i] != array_name_speakers[i-1])
                {
                    N_AK++;
                    M[N_AK-1] = DeviceNameToTableIndex(array_name_speakers[i]);
                    N[N_AK-1] = 1;
                } else N[N_AK-1]++;

            // Angles are taken in order, run by run. For runs {2, 1} and angles {0, 2, 3},
            // ang_inp[0,0] = 0, ang_inp[1,0] = 2 and ang_inp[0,1] = 3. Unused runs have N = 0 and
            // take nothing.
            int k = 0;
            for (int j = 0; j < N.Length; j++) {
                for (int p = 0; p < N[j]; p++) {
                    ang_inp[p, j] = splay_angles[k++];
                }
            }

            Model.InputInterfaceOutput input_if = new Model.InputInterfaceOutput();
            input_if.N_AK = N_AK;
            input_if.N = N;
            input_if.M = M;
            input_if.ang_inp = ang_inp;

            return input_if;
        }


        /// <summary>
        /// Maps a module name to its 1-based table row; names not listed return 0. The string
        /// switch compares exactly and is case-sensitive.
        /// </summary>
        private int DeviceNameToTableIndex(string name)
        {
            switch (name)
            {
                case "TTL33-A II": return 1;
                case "TTL33 AFTER KART": return 2;
                case "TTL55-A": return 3;
                case "TTL31-A": return 4;
                case "TTL12-AS": return 5;
                case "TTL36-A": return 6;
                case "NX L23-A": return 7;
                case "HDL20-AS": return 8;
                case "HDL18-AS": return 9;
                case "KART55": return 10;
                case "HDL10-A": return 11;
                case "HDL15-A": return 12;
                case "HDL50-A": return 13;
                case "HDL6-A": return 14;
                case "HDL12-AS": return 15;
                case "HDL30-A": return 16;
                case "HDL28-A": return 17;
                case "HDL26-A": return 18;
                case "HDL38-AS": return 19;
                case "HDL36-AS": return 20;
                case "HDL35-AS": return 21;
                default:
                    return 0;
            }
        }

        /* Per alcuni modelli gli angoli 0 e 1 diventano 0.5 e 1.5 */ 
        private void SplayAngleAdjusting(string name, ref double[] splay_angles)
        {
            // An exact 0 becomes 0.5 and an exact 1 becomes 1.5. A 0 already turned into 0.5 does
            // not match the second test, so each value changes at most once.
            if (name == "HDL6-A")
            {
                for (int i = 0; i < splay_angles.Length; i++) { if (splay_angles[i] == 0) splay_angles[i] = 0.5; if (splay_angles[i] == 1) splay_angles[i] = 1.5; }
            }
            else if (name == "HDL26-A")
            {
                for (int i = 0; i < splay_angles.Length; i++) { if (splay_angles[i] == 0) splay_angles[i] = 0.5; if (splay_angles[i] == 1) splay_angles[i] = 1.5; }
            }
        }

        /* Funzione generica di debug per calcolo modello */
        public Model.ModPernoOutput ModPernoTest(double sfi, double sfs, double sp, double De, double Di, double si, double ss, double RP02)
        {
            // Exposes the private pin model unchanged, so its four limits and ratios can be
            // checked directly.
            return Mod_Perno_VGR_SCC(sfi, sfs, sp, De, Di, si, ss, RP02);
        }
        
        /*------------------------------------------------------------------------------
        ** Funzione che calcola le trazioni esercitate dalla cassa sugli elementi di 
        **  sospensione della cassa stessa - utilizza la VGR
        **
        **
        ------------------------------------------------------------------------------*/  
        private Model.ModPernoOutput Mod_Perno_VGR_SCC(double sfi, double sfs, double sp, double De, double Di, double si,
            double ss, double RP02)
        {
            double S = Math.PI * ((Math.Pow(De, 2) - Math.Pow(Di, 2)) / 4);
            double I = Math.PI * (Math.Pow(De, 4) - Math.Pow(Di, 4)) / (De * 32);

            /* distanza del centro della sezione del perno dalle fibra estrema
             * del perno */
            double C = (Math.Pow(De, 3) - Math.Pow(Di, 3)) / 6;

            // L is twice sfi plus si, and P is a third of sfs + ss.
            double L = sfi * 2 + si;
            double P = (sfs + ss) / 3;
            double Sigma_ammissibile = RP02 * I;

            double Cs;
            // The shear factor is 4/3 for a solid section (Di == 0) and 2 for a hollow one.
            if (Di == 0) Cs = 4.0 / 3.0; else Cs = 2;

            double Fx = 0;
            double Fy = 0;

            double N1 = 1;

            // Nax starts at 500 only so that the loop condition is true on entry, unless RP02 lies
            // within 0.2 of 500.
            double Nax = 500;


            double ne1_coeff = 0;

            // An iterative search that nudges the load N1 by (RP02 - Nax) / 100 until the combined
            // stress sqrt((Fx / C)^2 + 3 Q^2) is within 0.2 of RP02. Too high a stress lowers N1,
            // and too low a stress raises it. Example: Nax 310 with RP02 300 lowers N1 by 0.1.
            while (Math.Abs(Nax - RP02) >= 0.2)
            {
                double Dd = 0.5 * N1;
                ne1_coeff = N1 / L;
                // Dud always equals L / 2, because both Dd and ne1_coeff are proportional to N1.
                // So Fx grows linearly with N1.
                double Dud = Dd / ne1_coeff;
                Fx = Dd * (P + Dud + sp) - ne1_coeff * Math.Pow(Dud, 2) / 2;
                Fy = Cs * Dd / S;
                double Q = Dd / S;
                Nax = Math.Sqrt(Math.Pow(Fx / C, 2) + 3 * Math.Pow(Q, 2));
                if (Math.Abs(Nax - RP02) < 0.2) { N1 = Math.Abs(N1); }
                else { N1 = N1 + ((-Nax + RP02) / 100); }
            }

            // Ne is the lower of two ratios: bending against RP02 * I, and shear against 0.7 *
            // RP02, each scaled by the load found.
            double ne1_coeff_corr = Math.Min(N1 * Sigma_ammissibile / Fx, N1 * 0.7 * RP02 / Fy);

            /* calcolo del comportamento del modulo nel primo caso */
            double N2 = 1;
            double Nax_1 = 500;
            Fx = 0;
            Fy = 0;

            while (Math.Abs(Nax_1 - RP02) >= 0.2)
            {
                double Dd_max = 0.5 * N2;
                Fx = Dd_max * (P + sp);
                Fy = Cs * Dd_max / S;
                double Q_max = Dd_max / S;
                Nax_1 = Math.Sqrt(Math.Pow(Fx / C, 2) + 3 * Math.Pow(Q_max, 2));
                if (Math.Abs(Nax_1 - RP02) < 0.2) { N2 = Math.Abs(N2); }
                else { N2 = N2 + ((-Nax_1 + RP02) / 100); }
            }

            double ne1_coeff_corr_max = Math.Min(N2 * Sigma_ammissibile / Fx, N2 * 0.7 * RP02 / Fy);

            /* calcolo del carico in seconda configurazione -> ADATTO PER MODELLI IN CASCATA */
            double N3 = 1;
            double Nax_2 = 500;
            double sp_cor = sp * 2;
            double D1 = 0;
            // With D1 zero, Dd_max_2 = L + 2 sp + 2 P. Dud_2_2 below works out to L (P + L/2) /
            // Dd_max_2, which does not depend on N3.
            double Dd_max_2 = L + D1 + sp_cor + 2 * P;
            double Fx_2 = 0;
            double Fy_2 = 0;
            while (Math.Abs(Nax_2 - RP02) >= 0.2)
            {
                double Dd_2 = N3 / L;
                double Dd_2_2 = N3 / Dd_max_2 * (P + L / 2);
                double Dud_2 = N3 / Dd_max_2 * (L / 2 + sp_cor + P);
                double Dud_2_2 = Dd_2_2 / Dd_2;
                Fx_2 = Dd_2_2 * (P + Dud_2_2 + sp_cor) - ne1_coeff * Math.Pow(Dud_2_2, 2) / 2;
                Fy_2 = Cs * Dud_2 / S;
                double Q_2 = Dud_2 / S;
                Nax_2 = Math.Sqrt(Math.Pow(Fx_2 / C, 2) + 3 * Math.Pow(Q_2, 2));
                if (Math.Abs(Nax_2 - RP02) < 0.2) N3 = Math.Abs(N3);
                else N3 = N3 + ((-Nax_2 + RP02) / 100);
            }

            double ne1_coeff_corr_2 = Math.Min(N3 * Sigma_ammissibile / Fx_2, N3 * 0.7 * RP02 / Fy_2);

            /* calcolo del raporto con il secondo coefficiente di sicurezza */
            double N4 = 1;
            double Nax_3 = 500;
            double Fx_3 = 0;
            double Fy_3 = 0;
            
            while (Math.Abs(Nax_3 - RP02) >= 0.2)
            {
                double Dd_2_3 = (N4 / Dd_max_2 * (P + L / 2));
                double Dud_2_3 = N4 / Dd_max_2 * (L / 2 + sp_cor + P);
                Fx_3 = Dd_2_3 * (P + sp_cor);
                Fy_3 = Cs * Dud_2_3 / S;
                double Q_3 = Dud_2_3 / S;
                Nax_3 = Math.Sqrt(Math.Pow(Fx_3 / C, 2) + 3 * Math.Pow(Q_3, 2));
                if (Math.Abs(Nax_3 - RP02) < 0.2) { N4 = Math.Abs(N4); }
                else { N4 = N4 + ((-Nax_3 + RP02) / 100); }
            }

            double ne1_coeff_corr_3 = Math.Min(N4 * Sigma_ammissibile / Fx_3, N4 * 0.7 * RP02 / Fy_3);

            // ArraySolve reads only N1 to N4; the Ne ratios are returned for other callers such as
            // ModPernoTest.
            Model.ModPernoOutput result = new Model.ModPernoOutput();
            result.N1 = N1;
            result.N2 = N2;
            result.N3 = N3;
            result.N4 = N4;
            result.Ne1 = ne1_coeff_corr;
            result.Ne2 = ne1_coeff_corr_max;
            result.Ne3 = ne1_coeff_corr_2;
            result.Ne4 = ne1_coeff_corr_3;

            return result;
        }

        /*------------------------------------------------------------------------------
        ** Conversione da radianti a gradi.
        **
        ** Converts an angle from radians to degrees.
        ** 
        ** Example call: variable = RadianToDegree(radian_ang)
        **
        **------------------------------------------------------------------------------*/
        private double RadianToDegree(double angle)
        {
            // 180 / pi is about 57.2958, so pi / 2 gives 90.
            return angle * (180.0 / Math.PI);
        }

        /*------------------------------------------------------------------------------
        ** Conversione da gradi a radianti.
        **
        ** Converts an angle from degrees to radians.
        ** 
        ** Example call: variable = DegreeToRadian(degree_ang)
        **
        **------------------------------------------------------------------------------*/
        private double DegreeToRadian(double angle)
        {
            // Inverse of RadianToDegree: 90 gives pi / 2.
            return Math.PI * angle / 180.0;
        }

        /*------------------------------------------------------------------------------
        ** Questa è una funzione nuova che calcola angoli di sospensione automaticamente
        **
        ** This is a new function that calculates angles of suspension automatically
        ** 
        ** This new code brings back a class object AutosplayOutput with value inside.
        **                                                                                 */
        public Model.AutosplayOutput Autosplay(List<PointF> platea, double h_cassa, double h_flybar, double h_cluster,
            uint n_moduli, double max_splay, double altezza_ascoltatore)
        {
            // Needs at least two audience points (platea[0] near, platea[1] far) and n_moduli of
            // at least 2, since splay[1] is written. splay[0] is always 0, so the first module
            // follows teta1.
            Model.AutosplayOutput result = new Model.AutosplayOutput();
            result.splay = new double[n_moduli];
            // The angle from the centre of the top module (cluster height minus flybar and half a
            // module) down to the first audience point.
            double teta = Math.Atan((h_cluster - h_flybar - h_cassa / 2 - platea[0].Y) / platea[0].X);

            result.teta1_deg = RadianToDegree(teta);
            int first_digit = 1;
            // Rounds to one decimal: 12.34 becomes 123.4, then 123, then 12.3, and -0.25 becomes
            // -2.5, then -3, then -0.3.
            result.teta1_deg = Math.Round(Math.Pow(10, first_digit) * result.teta1_deg, rounding) / Math.Pow(10, first_digit);

            // The same angle for the far point, measured from the centre of the last module,
            // n_moduli - 1 module heights lower.
            double teta2 = Math.Atan((h_cluster - h_flybar - h_cassa / 2 - (n_moduli - 1) * h_cassa - platea[1].Y) / platea[1].X);
            double teta2_deg = RadianToDegree(teta2);
            first_digit = 1;
            teta2_deg = Math.Round(Math.Pow(10, first_digit) * teta2_deg, rounding) / Math.Pow(10, first_digit);
            // The spread is rounded to a whole degree, because Math.Round with only a rounding
            // mode keeps no decimals.
            double teta_tot = Math.Round(teta2_deg - result.teta1_deg, rounding);

            result.max_dist = CalcMaxDist(platea, h_cassa, h_flybar, h_cluster);
            double teta3 = Math.Sqrt(Math.Pow(platea[1].X, 2) + Math.Pow((h_cluster - (h_flybar + h_cassa * (n_moduli - 1) + h_cassa / 2)) - platea[1].Y, 2));
            // The ratio of the near-point distance (from the top module) to the far-point distance
            // (from the last module). It sets how the splays grow along the array.
            double tolleranza_tattica = result.max_dist / teta3;

            result.splay[0] = 0;
            // The starting value is the spread divided by (1 + ratio / 3) and by the module count.
            // A negative result becomes 0, and a value above max_splay / ratio is capped there.
            // Example: spread 20, ratio 0.6 and 5 modules give 20 / 1.2 / 5 ≈ 3.33.
            result.splay[1] = teta_tot / (1 + tolleranza_tattica / 3) / n_moduli;
            double prima_splay;
            // controllo primo splay
            if (result.splay[1] < 0) prima_splay = 0;
            else if (result.splay[1] > max_splay / tolleranza_tattica) prima_splay = max_splay / tolleranza_tattica;
            else prima_splay = result.splay[1];
            // aggancio la splay corretta
            result.splay[1] = prima_splay;
            double somma_splay_prima_correzione = result.splay[1];
            // calcolo gli altri splay in una serie geometrica di ragione tolleranza tattica
            for (int i = 2; i < n_moduli; i++)
            {
                // The later splays form a geometric series, splay[i] = first * ratio^(i / (n -
                // 1)), so the last reaches first * ratio. With first 2, ratio 0.5 and 3 modules,
                // splay[2] = 1. splay[1] keeps the plain first value.
                result.splay[i] = prima_splay * Math.Pow(tolleranza_tattica, (double)i / (n_moduli - 1));
                somma_splay_prima_correzione += result.splay[i];
            }
            // Coverage compares the splay sum with the spread needed; 100 means they match.
            double splay_coverage_perc = (somma_splay_prima_correzione / teta_tot) * 100;
            int n_iter = 1;
            // Each pass scales every splay from index 1 by 100 / coverage, capping it at
            // max_splay, then recomputes the far angle from the new geometry. The loop ends when
            // coverage is exactly 100, or after 49 passes, since n_iter starts at 1 and the break
            // comes at 50.
            while (splay_coverage_perc < 100 || splay_coverage_perc > 100)
            {
                double somma_splay_post_correzione = 0;
                for (int i = 1; i < n_moduli; i++)
                {
                    if (result.splay[i] / (splay_coverage_perc / 100) > max_splay)
                    {
                        result.splay[i] = max_splay;
                        somma_splay_post_correzione = somma_splay_post_correzione + result.splay[i];
                    }
                    else
                    {
                        result.splay[i] = result.splay[i] / (splay_coverage_perc / 100);
                        somma_splay_post_correzione = somma_splay_post_correzione + result.splay[i];
                    }
                }

                double somma_Hp = 0;
                double somma_Hx = 0;
                // Walks down the array with a running angle that starts at teta1. It sums the
                // vertical (cos) and horizontal (sin) projections of each module height.
                double ang_verif = result.teta1_deg;
                for (int i = 0; i < n_moduli; i++)
                {
                    ang_verif = ang_verif + result.splay[i];
                    double ang_verif_rad = DegreeToRadian(ang_verif);
                    somma_Hx = somma_Hx + h_cassa * Math.Cos(ang_verif_rad);
                    somma_Hp = somma_Hp + h_cassa * Math.Sin(ang_verif_rad);
                }
                // The angle of the line from the array bottom to the far point, found via asin of
                // the horizontal run over the distance and rounded to one decimal. 90 minus it
                // gives the new teta2.
                double verifiche_teta2 = Math.Asin((Math.Abs(somma_Hp) + Math.Abs(platea[1].X)) / Math.Sqrt(Math.Pow(Math.Abs(somma_Hp) + Math.Abs(platea[1].X), 2) + Math.Pow(h_cluster - somma_Hx - platea[1].Y, 2)));
                double verifiche_teta2_deg = RadianToDegree(verifiche_teta2);
                verifiche_teta2_deg = Math.Round(Math.Pow(10, first_digit) * verifiche_teta2_deg, rounding) / Math.Pow(10, first_digit);

                teta2_deg = 90 - verifiche_teta2_deg;
                teta_tot = teta2_deg - result.teta1_deg;
                splay_coverage_perc = (somma_splay_post_correzione / teta_tot) * 100;
                n_iter++;
                if (n_iter == 50) break;
            }

            return result;
        }


        public double CalcMaxDist(List<PointF> platea, double h_cassa, double h_flybar, double h_cluster)
        {
            // The straight-line distance from the centre of the top module to the first audience
            // point: an x of 3 and a drop of 4 give 5.
            return Math.Sqrt(Math.Pow(platea[0].X, 2) + Math.Pow(h_cluster - (h_flybar + h_cassa / 2) - platea[0].Y, 2));
        }

        /*------------------------------------------------------------------------------
        ** Metodo per il calcolo automatico del preset base da inserire (filtri HF + LF). IN DESUETO
        **
        ** Method for automatic calculation of the base preset to be entered (HF + LF filters). IN DESUETUDE
        **                                                                                                             */
        public Model.BasePresetOutput Preset_Calculator(int n_moduli, double Temp_deg, double hr,
            double[] DIST, string nome_modulo)
        {
            Model.BasePresetOutput result = new Model.BasePresetOutput();
            double low_hp_filt = 0;

            // Module counts below 5 share 1.1, and counts above 14 use 4.3.
            if (n_moduli < 5) low_hp_filt = 1.1;
            if (n_moduli == 5) low_hp_filt = 1.1;
            if (n_moduli == 6) low_hp_filt = 1.2;
            if (n_moduli == 7) low_hp_filt = 2.1;
            if (n_moduli == 8) low_hp_filt = 2.2;
            if (n_moduli == 9) low_hp_filt = 2.2;
            if (n_moduli == 10) low_hp_filt = 3.1;
            if (n_moduli == 11) low_hp_filt = 3.1;
            if (n_moduli == 12) low_hp_filt = 3.2;
            if (n_moduli == 13) low_hp_filt = 4.1;
            if (n_moduli == 14) low_hp_filt = 4.2;
            if (n_moduli > 14) low_hp_filt = 4.3;

            double low_hp_filt_loc = 0;
            // Groups the counts into 1 (up to 6), 2 (7–9), 3 (10–12) and 4 (13 and more).
            if (n_moduli <= 6) low_hp_filt_loc = 1;
            if ((n_moduli > 6) && (n_moduli <= 9)) low_hp_filt_loc = 2;
            if ((n_moduli > 9) && (n_moduli <= 12)) low_hp_filt_loc = 3;
            if (n_moduli > 12) low_hp_filt_loc = 4;

            int fix_corr;
            if (nome_modulo == "TTL33-A II" || nome_modulo == "TTL55-A")
                fix_corr = 0;
            else
                fix_corr = 0;

            char[] high_hp_filt_loc = new char[n_moduli];
            double[] high_hp_filterHF = new double[n_moduli];

            for (int i = 0; i < n_moduli; i++)
            {
                // Writes into the caller's DIST array; a distance of 0 or less is forced to 1.
                DIST[i] = DIST[i] - fix_corr;
                if (DIST[i] <= 0) DIST[i] = 1;
                /* Valori dalla casse, efetto aria di attenuazione */
                double temp0 = AirAbsorption_Comp_v4(Temp_deg, hr, DIST[i], 48000)[(7000 - 1)];
                double conf = 9.999999E+06;
                int conf_index = 0;
                // Finds the nearest entry of Model.val_7000 among indexes 1 to 14; index 0 is
                // never considered. On a tie the lower index stays, because only a strictly
                // smaller difference replaces the match.
                for (int j = 1; j < 15; j++)
                {
                    double inc = Math.Abs(Model.val_7000[j] - temp0);
                    if (inc < conf)
                    {
                        conf = inc;
                        conf_index = j;
                    }
                }

                high_hp_filterHF[i] = conf_index;

                // Index bands: 1–4 give 'C', 5–8 give 'M', 9–12 give 'F' and 13–14 give 'H'.
                if (high_hp_filterHF[i] <= 4) high_hp_filt_loc[i] = 'C';
                if ((high_hp_filterHF[i] > 4) && (conf_index <= 8)) high_hp_filt_loc[i] = 'M';
                if ((high_hp_filterHF[i] > 8) && (conf_index <= 12)) high_hp_filt_loc[i] = 'F';
                if ((high_hp_filterHF[i] > 12) && (conf_index <= 15)) high_hp_filt_loc[i] = 'H';
            }

            // presetHF holds the matched indexes per module, and presetHF_local their letter
            // bands.
            result.presetHF = high_hp_filterHF;
            result.presetHF_local = high_hp_filt_loc;
            result.presetLF = low_hp_filt;
            result.presetLF_local = low_hp_filt_loc;

            return result;
        }

        /*------------------------------------------------------------------------------
        ** Metodo per la compensazione dell'effetto aria dovuto a temperatura e umidità.
        **
        ** Method for compensating for air effect due to temperature and humidity.
        **                                                                                 */
        private double[] AirAbsorption_Comp_v4(double Temp_deg, double hr, double s, int fs = 48000)
        {
            /* Inizializzazione */
            double[] freq = new double[fs / 2 - 1];
            // Frequencies run from 1 Hz to fs / 2 - 1 Hz in 1 Hz steps: 23999 entries for 48000.
            for (int j = 0; j < fs / 2 - 1; j++) freq[j] = j + 1;

            double p_ref = 101.325;
            double T_ref = 293.15;
            double T_01 = 273.16;
            // Temp_deg is offset by 273.16, so 20 gives 293.16 K.
            double T_abs = T_01 + Temp_deg;
            // The saturation vapour pressure relative to p_ref. Below, hr turns into a molar water
            // concentration, and fr_N and fr_O are the nitrogen and oxygen relaxation frequencies
            // of the usual atmospheric-absorption relations.
            double p_sat = p_ref * Math.Pow(10, (-6.8346 * Math.Pow(T_01 / T_abs, 1.261) + 4.6251));

            /* service variable.  */
            double h_molar = hr * (p_sat / p_ref);

            double fr_N = Math.Pow(T_abs / T_ref, -0.5) * (9 + 280 * h_molar * Math.Exp(-4.17 * (Math.Pow(T_abs / T_ref, -1 / 3.0) - 1)));
            double fr_O = 24 + 40400 * h_molar * ((0.02 + h_molar) / (0.391 + h_molar));

            /* Inizializzazione */
            double[] rel_N = new double[fs / 2 - 1];
            double[] rel_sum = new double[fs / 2 - 1];
            double[] alpha = new double[fs / 2 - 1];
            double[] output = new double[fs / 2 - 1];
            /* Ciclo per il calcolo */
            for (int j = 0; j < fs / 2 - 1; j++)
            {
                // alpha is the absorption per unit distance at each frequency. Multiplying by s
                // gives the total attenuation, so doubling s doubles every entry.
                rel_N[j] = 0.1068 * Math.Exp(-3352.0 / T_abs) * Math.Pow(fr_N + Math.Pow(freq[j], 2) / fr_N, -1);
                rel_sum[j] = Math.Pow(T_abs / T_ref, -2.5) * (0.01275 * Math.Exp(-2239.1 / T_abs) * Math.Pow(fr_O + Math.Pow(freq[j], 2) / fr_O, -1) + rel_N[j]);
                alpha[j] = 8.686 * Math.Pow(freq[j], 2) * (1.84 * Math.Pow(10, -11) * Math.Pow(T_abs / T_ref, 0.5) + rel_sum[j]);
                /* attenuation at distance s [m] */
                output[j] = alpha[j] * s;
            }

            return output;
        }

        /*------------------------------------------------------------------------------
        ** Metodo per il calcolo della distanza fra la cassa e il pavimento.
        **
        ** Method for calculating the distance between the speaker box and the floor.
        **                                                                                 */
        public Model.DistanceOutput Distance(int n_moduli, double h_cluster, double h_cassa, double h_flybar,
            double max_dist, double teta1_deg, double[] splay, List<PointF> platea)
        {
            // Returns one distance per module from the array to the audience line, the
            // intersection values behind them, and the height of the last module's bottom. The two
            // audience points must have different X, since the line slope divides by their X
            // difference.
            Model.DistanceOutput distanza = new Model.DistanceOutput();
            distanza.DIST = new double[n_moduli];
            distanza.x_int_2 = new double[n_moduli];
            distanza.y_int_2 = new double[n_moduli];

            double teta1_rad = DegreeToRadian(teta1_deg);
            double[] H_tot = new double[n_moduli];
            double[] Hp_ip = new double[n_moduli];

            double[] Y_int_1 = new double[n_moduli];
            double[] Y_int_2 = new double[n_moduli];
            double[] tan = new double[n_moduli];
            double[] x_int_2 = new double[n_moduli];

            /*Calcolo H_tot in prossimità della platea*/
            H_tot[0] = h_cluster - ((h_cassa / 2 + h_flybar) / Math.Cos(teta1_rad)) - platea[0].Y;
            // First module: the vertical drop H_tot[0] from its centre (divided by cos teta1 for
            // the tilt) to platea[0].Y, and the horizontal run Hp_ip[0], the offset plus max_dist.
            // DIST[0] is their hypotenuse; a drop of 3 and a run of 4 give 5.
            Hp_ip[0] = ((h_cassa / 2) + h_flybar) * Math.Sin(teta1_rad) + max_dist;
            /*Calcolo della prima distanza*/
            distanza.DIST[0] = Math.Sqrt(Math.Pow(H_tot[0], 2) + Math.Pow(Hp_ip[0], 2));
            Y_int_1[0] = H_tot[0] + platea[0].Y;
            Y_int_2[0] = Hp_ip[0];
            x_int_2[0] = H_tot[0];
            distanza.y_int_2[0] = platea[0].Y;
            distanza.x_int_2[0] = platea[0].X;
            // teta_sum adds up splays in degrees, starting from teta1. teta_sum_rad stays 0 when
            // there is only one module, and H_last_mod then uses that value.
            double teta_sum = teta1_deg;
            double teta_sum_rad = 0;

            /*Ciclo per il calcolo delle distanze rispetto agli altri punti presenti l'array*/
            for (int i = 1; i < n_moduli; i++)
            {
                /*Ciclo per il calcolo dell'altezza*/
                teta_sum += splay[i];
                teta_sum_rad = DegreeToRadian(teta_sum);
                // Each module's reference height drops by one module height stretched by 1 / cos
                // of its angle so far.
                for (int j = 1; j <= i; j++) Y_int_1[i] = Y_int_1[i - 1] - (h_cassa / Math.Cos(teta_sum_rad));

                /*Calcolo altezza del cassa; attenzione che h è poco più della metà dell'altezza reale della cassa*/
                H_tot[i] = Y_int_1[i];

                // tan is made positive, so x_int_2 = H_tot / tan has the sign of H_tot whatever
                // the sign of the angle.
                if (teta_sum_rad >= 0)
                    tan[i] = Math.Tan(teta_sum_rad);
                else
                    tan[i] = -Math.Tan(teta_sum_rad);

                x_int_2[i] = H_tot[i] / tan[i];

                // Intersects the module's aiming line with the audience line through platea[0] and
                // platea[1], whose slope is (y1 - y0) / (x1 - x0). The result is a horizontal
                // coordinate, combined with Y_int_2 by Pythagoras to give the distance.
                distanza.DIST[i] = ((x_int_2[i] * Math.Sin(teta_sum_rad) - platea[0].Y + platea[0].X *
                    (platea[1].Y - platea[0].Y) / (platea[1].X - platea[0].X)) / (((platea[1].Y - platea[0].Y) /
                    (platea[1].X - platea[0].X)) + Math.Tan(teta_sum_rad)));

                /*Calcolo della distanza in asse Y dalla platea. a questo punto pitagora per il calcolo della distanza reale*/
                Y_int_2[i] = Math.Tan(teta_sum_rad) * distanza.DIST[i] + x_int_2[i] * Math.Sin(teta_sum_rad);
                distanza.DIST[i] = Math.Sqrt(Math.Pow(distanza.DIST[i], 2) + Math.Pow(Y_int_2[i], 2));
                distanza.x_int_2[i] = x_int_2[i];
                // Only the first entry records an audience point; later y_int_2 entries are zero.
                distanza.y_int_2[i] = 0;
            }

            // The bottom of the last module: its reference height minus half a module height
            // projected by the last angle so far.
            distanza.H_last_mod = Y_int_1[n_moduli - 1] - (h_cassa / 2) * Math.Cos(teta_sum_rad);
            return distanza;
        }
    }
}
