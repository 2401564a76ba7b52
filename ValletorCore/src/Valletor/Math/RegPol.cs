/*
 * Fits a polynomial to data by weighted linear least squares and tests the fit with an analysis of
 * variance. LFIT builds the normal equations from the basis 1, x, x², … that funcs produces, and
 * solves them with GAUSSJ, which inverts the matrix in place. It then writes the coefficients into
 * a, adds the chi-square to chisq and reorders the covariance matrix with COVSRT. ANOVARegPol
 * compares a straight line or a constant with y, derives R², the residual deviance and F, and
 * calls pf for the upper-tail F probability, which Grade turns into a label. Data and parameter
 * arrays are read from index 1; index 0 is skipped by most loops and serves as scratch in COVSRT.
 */
using System;
using System.Linq;


using Valletor.Core;

namespace Valletor.Math
{
    public class RegPol
    {
        public int _numeroDati = 0;
        /// <summary>
        /// Written by every ANOVARegPol call as the square root of 1 − R².
        /// </summary>
        private double _erroreStandardStima = 0;
        /// <summary>
        /// Written by every ANOVARegPol call as 1 − R².
        /// </summary>
        private double _coefficienteAlienazione = 0;



        /// <summary>
        /// The lista table holds six entries, so ma can be at most 5. The chi-square of the fit is
        /// added to chisq.
        /// </summary>
        public void LFIT(double[] x, double[] y, double[] sig, int NDATA, double[] a, int ma, int mfit, ref double chisq)
			 /*Linear least-squares fit of the polynomial basis functions (funcs) to the data vectors x and y,
			 of length NDATA, whose points sit at indices 1 to NDATA - 1. The input vector sig holds the standard deviation of each observation.
			 The first mfit parameters are fitted, the remaining ones up to ma are held fixed at their values in a.
			 On output a holds the fitted parameters. */
        {
            #region variabili


            // lista maps positions to parameter numbers: positions 1..mfit are the fitted
            // parameters, and the positions after them are the fixed ones. Because the table
            // starts as the identity, every j ≤ mfit is found once and every j > mfit is appended
            // at position j, so lista[k] stays equal to k.
            int[] lista = new int[] { 0, 1, 2, 3, 4, 5 };
            // beta uses column 1 only, as the single right-hand side passed to GAUSSJ with m = 1;
            // covar is fixed at 6 × 6 to cover indices up to 5.
            double[][] beta = JMath.InitializeMatrix(ma + 1, 2);
            double[][] covar = JMath.InitializeMatrix(6, 6);
            double[] dyda = new double[6];
            int mmfit = 0;
            int found = 0;
            double sig2i = 0;
            double dy = 0;
            double a2 = 0;

            #endregion

            mmfit = mfit + 1; /* next free position in lista*/

            int j = 1, k = 1, l;

            for (j = 1; j <= ma; j++)
            {
                found = 0;
                for (k = 1; k <= mfit; k++)
                {
                    if (lista[k] == j) found = found + 1;  /*Search, either among the fitted parameters*/
                }
                if (found == 0)
                {
                    lista[mmfit] = j;
                    mmfit = mmfit + 1;
                } /*or among the fixed parameters (adding them at the end of list if not found in list.) */
                else if (found > 1)
                    throw new Exception("Improper set list");
            }
            // Each parameter 1..ma must appear exactly once, which leaves mmfit at ma + 1; for
            // example, ma = 3 and mfit = 2 append 3 and end with mmfit = 4.
            if (mmfit != ma + 1)
                throw new Exception("Improper set list");


            /* Accumulate the covariance matrix and the beta matrix  */
            for (j = 1; j < NDATA; j++)
            {

                funcs(x[j], dyda, ma);		//basis functions of the observed x
                dy = y[j];

                // Fixed parameters are taken off the observation first, so only the fitted ones
                // enter the normal equations; with a[3] fixed at 0.5 and x = 2, dy = y − 0.5·4.
                if (mfit < ma)
                {
                    for (l = mfit + 1; l <= ma; l++)
                    {
                        a2 = a[lista[l]] * dyda[lista[l]];
                        dy = dy - a2;
                    }
                }

                // A zero standard deviation is replaced by 0.0001 in the caller's own sig array,
                // which keeps 1/sig² finite and also sets the weight used later in the chi-square.
                if (sig[j] == 0)
                {
                    sig[j] = 0.0001;
                }

                sig2i = 1 / System.Math.Pow(sig[j], 2);

                // Adds each weighted product of basis values to the lower triangle (k ≤ l) of
                // covar and the weighted dy to beta: covar[l][k] += φl·φk/σ² and beta[l] +=
                // dy·φl/σ².
                for (l = 1; l <= mfit; l++)
                {
                    double wt;

                    wt = dyda[lista[l]] * sig2i;
                    for (k = 1; k <= l; k++)
                    {
                        covar[l][k] = covar[l][k] + wt * dyda[lista[k]];
                    }
                    beta[l][1] = beta[l][1] + dy * wt;
                }
            }

            /*	complete the symmetrical matrices*/
    
            if (mfit > 1)
            {
                // GAUSSJ searches and eliminates over the whole mfit × mfit block, so the upper
                // triangle has to be filled by mirroring before the solve.
                for (j = 2; j <= mfit; j++)
                {
                    for (k = 1; k < j; k++)
                    {
                        covar[k][j] = covar[j][k];
                    }
                }
            }

            GAUSSJ(covar, mfit, beta, 1, 1); /*solution for the parameters a*/

            /*	the matrix beta should now contain the solution*/
            for (j = 1; j <= mfit; j++)
            {
                // Fitted values go to their parameter slots; fixed entries of a keep the values
                // passed in.
                a[lista[j]] = beta[j][1];
            }

            // The sum runs over every parameter, fitted and fixed, and divides by the possibly
            // replaced sig. chisq is not reset, so pass 0 to get this fit's value alone.
            double sum = 0;
            /* chi square */
            for (j = 1; j < NDATA; j++)
            {
                funcs(x[j], dyda, ma);
                sum = 0;
                for (l = 1; l <= ma; l++)
                {
                    sum += a[l] * dyda[l];
                }

                double chiTerm = System.Math.Pow(((y[j] - sum) / sig[j]), 2);
                chisq += chiTerm;
            }

            // expand in storage the covariance matrix, so as to take into 
            // account parameters that are held fixed.
            COVSRT(covar, ma, lista, mfit);
        }

        /// <summary>
        /// Fills afunc[1..ma] with 1, x, x², …, each power built from the previous one; x = 2 and
        /// ma = 3 give 1, 2, 4, so the model is a[1] + 2a[2] + 4a[3]. afunc[0] is not touched.
        /// </summary>
        private void funcs(double xx, double[] afunc, int ma)
        {
            afunc[1] = 1;
            for (int i = 2; i <= ma; i++)
            {
                afunc[i] = xx * afunc[(i - 1)];
            }
        }

        /// <summary>
        /// Spreads the mfit × mfit covariance block over an ma × ma matrix at the positions in
        /// lista, leaving zero rows and columns for fixed parameters. It clears the lower triangle
        /// and copies the fitted off-diagonal terms there from the upper triangle. It then moves
        /// the diagonal through row 0, restores the fitted variances and mirrors the lower triangle
        /// into the upper one.
        /// </summary>
        public void COVSRT(double[][] covar, int ma, int[] lista, int mfit)
        {
            int i = 1, j = 1;
            for (i = 1; i <= (ma - 1); i++)
            {
                for (j = i + 1; j <= ma; j++)
                {
                    covar[j][i] = 0;
                }
            }

            for (i = 1; i <= (mfit - 1); i++)
            {
                for (j = i + 1; j <= mfit; j++)
                {
                    if (lista[j] > lista[i])
                    {
                        covar[lista[j]][lista[i]] = covar[i][j];
                    }
                    else
                    {
                        covar[lista[i]][lista[j]] = covar[i][j];
                    }
                }
            }

            // The diagonal is parked in row 0 because all diagonal cells are zeroed before the
            // fitted variances are written back; lista[0] is 0, so the line after the loop
            // restores covar[0][0].
            double swap = covar[0][0];
            for (j = 1; j <= ma; j++)
            {
                covar[0][j] = covar[j][j];
                covar[j][j] = 0;
            }

            covar[lista[0]][lista[0]] = swap;
            for (j = 1; j <= mfit; j++)
            {
                covar[lista[j]][lista[j]] = covar[0][j];
            }

            for (j = 2; j <= ma; j++)
            {
                for (i = 1; i <= (j - 1); i++)
                {
                    covar[i][j] = covar[j][i];
                }
            }
        }

        /// <summary>
        /// Compares y at indices 1..x.Length − 1 with estimates and returns R², F, the F
        /// probability, its label, the explained deviance and the residual deviance through ref
        /// parameters. When sinistra is true the estimates come from the line a[1] + a[2]·x;
        /// otherwise every estimate is valoreRetta.
        /// </summary>
        public void ANOVARegPol(
            double[] x,
            double[] y,
            int ma,
            double[] a,
            ref string sign,
            ref double R2,
            ref double F,
            ref double prf,
            ref double devianzaStimati,
            ref double errore,
            bool sinistra,
            int numCamp,
            double valoreRetta

            )
        {
            double DCR = 0;
            // ikmax counts the data points, since index 0 is not one.
            int ikmax = x.Length - 1;
            double[] yStimati = new double[x.Length];
            double[] y1 = new double[x.Length * 2];
            double mediaData = 0;
            double mediaEst = 0;

            if (sinistra)
            {

                for (int ik = 1; ik <= ikmax; ik++)
                {
                    yStimati[ik] = a[1] + a[2] * x[ik];
                    y1[ik] = y[ik];
                }
            }
            else
            {
                for (int ik = 1; ik <= ikmax; ik++)
                {
                    yStimati[ik] = valoreRetta;
                    y1[ik] = y[ik];
                }

            }

            for (int ik2 = ikmax + 1; ik2 <= (ikmax * 2); ik2++)
            {
                y1[ik2] = yStimati[ik2 - ikmax];
            }


            JMath jm = new JMath();
            // The mean of y starts at index 1 when y[0] is 0, and at index 0 otherwise, so a
            // nonzero value in slot 0 joins the average.
            if (y[0] == 0)
            {
                mediaData = jm.Average(y, 1);
            }
            else
            {
                mediaData = jm.Average(y, 0);
            }

            // yStimati[0] is never written and stays 0, so the mean of the estimates always starts
            // at index 1.
            if (yStimati[0] == 0)
            {
                mediaEst = jm.Average(yStimati, 1);
            }
            else
            {
                mediaEst = jm.Average(yStimati, 0);
            }

            // Devianza skips index 0, so both deviances cover points 1..ikmax only; with a
            // constant estimate the explained deviance is 0, which gives R² = 0 and F = 0.
            devianzaStimati = Devianza(yStimati, mediaEst);

            DCR = Devianza(y, mediaData);

            // A zero total deviance, as when all y are equal, becomes 1e-6 so that R² stays
            // finite.
            if (DCR == 0) DCR = 0.000001;


            R2 = devianzaStimati / DCR;
            // Only values above 1 are clipped, which keeps 1 − R² positive in that case; an R² of
            // exactly 1 is left unchanged.
            if (R2 > 1) R2 = 0.999999;
            _coefficienteAlienazione = 1 - R2;
            _erroreStandardStima = System.Math.Pow(_coefficienteAlienazione, 0.5);
            errore = _coefficienteAlienazione * DCR;
            // F = (explained / (ma − 1)) / (residual / (ikmax − ma)). Example: explained 8, total
            // 10, ma = 2 and ikmax = 10 give R² = 0.8, errore = 0.2·10 = 2 and F = 8 / (2/8) = 32.
            F = (devianzaStimati / (ma - 1)) / (errore / (ikmax - ma));
            // Numerator degrees of freedom are passed as 1 and denominator ones as ikmax − ma; in
            // the example, pf(32, 1, 8) gives about 0.00048 and the label "++".
            pf(F, 1, ikmax - ma, ref prf, ref sign);


        }

        /// <summary>
        /// Sums squared differences from the supplied average over indices 1..Length − 1; the
        /// average is not recomputed, so the result is a true deviance only when the average covers
        /// the same range.
        /// </summary>
        private double Devianza(double[] data, double dataAverage)
        {
            double devianza = 0;
            for (int i = 1; i < data.Length; i++)
            {
                devianza += System.Math.Pow((data[i] - dataAverage), 2);
            }
            return devianza;
        }

        /// <summary>
        /// Computes the upper-tail probability of the F distribution with glt and gle degrees of
        /// freedom, choosing the method by parity. Even v1 uses a finite series in f1 = v2/(v2 +
        /// v1·f). Odd v1 with even v2 uses EvenV2Probability, and odd v1 with odd v2 uses the
        /// arctangent form in OddV1V2Probability. The probability goes to prf and its label to
        /// sign.
        /// </summary>
        public void pf(double f, int glt, int gle, ref double prf, ref string sign)
        {
            int v1 = glt;
            int v2 = gle;
            double f1 = 0;
            double x = 0;
            double prf1 = 1;
            double sumk = 1;
            double sumr = v1;
            double pxf1 = v2;
            double xt = 0;
            double pz = 0;
            double pr = 0;

            // The (double) cast keeps v1/v2 from integer division; v1 = 1, v2 = 8 and f = 32 give
            // f1 = 1/(4 + 1) = 0.2 and x = 0.8.
            f1 = 1 / ((double)v1 / v2 * f + 1);
            x = 1 - f1;

            if (v1 % 2 != 0)
            {
                if (v2 % 2 == 0)
                {
                    // f1 and x arrive as EvenV2Probability's x and y. Trace for v1 = 1, v2 = 8, f
                    // = 32: the terms 0.1, 0.015 and 0.0025 give pt = 1.1175, and p = 1 −
                    // 0.8^0.5·1.1175 ≈ 0.00048.
                    EvenV2Probability(f1, x, v1, v2, sumr, ref prf, prf1, sumk);
                    sign = Grade(ref prf, prf);
                }
                else
                {
                    // The result lands in the local pr, which Grade copies into prf.
                    OddV1V2Probability(f, f1, x, xt, v1, v2, ref pr, prf1, pz, sumk, pxf1);
                    sign = Grade(ref prf, pr);
                }
            }
            else
            {
                if (v2 % 2 == 0 && v2 >= v1)
                {
                    EvenV2Probability(f1, x, v1, v2, sumr, ref prf, prf1, sumk);
                }

                // For even v1 the series has v1/2 − 1 terms, each the previous one times
                // 0.5/r·x·pxf1, with pxf1 stepping v2, v2 + 2, …. v1 = 2 gives no terms and prf =
                // f1^(v2/2); for v2 = 4 and f = 1, f1 = 1/(0.5 + 1) = 2/3 and prf ≈ 0.444.
                for (double r = 1; r <= (v1 / 2 - 1); r++)
                {
                    sumk = sumk * .5 / r * x * pxf1;
                    prf1 = prf1 + sumk;
                    pxf1 = pxf1 + 2;
                }

                prf = System.Math.Pow(f1, v2 * .5) * prf1;
                sign = Grade(ref prf, prf);
            }
        }

        /// <summary>
        /// Stores p in prf and labels it "ns" above 0.05, "++" below 0.01, and "+" from 0.01 to
        /// 0.05 inclusive.
        /// </summary>
        private string Grade(ref double prf, double p)
        {
            prf = p;
            if (p > 0.05)
                return "ns";
            else if (p < 0.01)
                return "++";
            else
                return "+";
        }


        /// <summary>
        /// Builds pt = 1 + Σ terms for a up to v2/2 − 1, each term the previous one times
        /// 0.5/a·x·va, with va stepping v1, v1 + 2, … when called from pf; then p = 1 −
        /// y^(v1/2)·pt. All parameters but p are copies, so the caller's pt and pxf stay unchanged.
        /// </summary>
        private void EvenV2Probability(double x, double y, double v1, double v2, double va, ref double p, double pt, double pxf)
        {
            for (int a = 1; a <= ((v2 / 2) - 1); a++)
            {
                pxf = pxf * 0.5 / a * x * va;
                pt = pt + pxf;
                va = va + 2;
            }

            p = 1 - System.Math.Pow(y, v1 * 0.5) * pt;
        }

        /// <summary>
        /// Works on the angle θ = atan(√(f·v1/v2)), with x and y reassigned to its sine and cosine.
        /// Example v1 = v2 = 1, f = 1: θ = π/4, no loop runs and v2 &gt; 1 is false, so p = 1 −
        /// (π/4)·2/π = 0.5.
        /// </summary>
        private void OddV1V2Probability(double f, double x, double y, double xt, double v1, double v2, ref double p, double pt, double pz, double pxf, double vbb)
        {
            xt = System.Math.Atan(System.Math.Sqrt(f * v1 / v2));
            x = System.Math.Sin(xt);
            y = System.Math.Cos(xt);
            pt = y;
            pxf = y;

            // For v1 above 1 the second term of 26.6.8 is taken off xt; then pt and pxf start
            // again for the series of A(t|v2).
            if (v1 > 1)
            {
                pt = 1;
                pxf = 1;

                for (int a = 2; a <= (v2 - 1); a = a + 2)
                {
                    pxf = (pxf * a) / (a - 1);
                }

                pxf = pxf * System.Math.Pow(y, v2) * x;
                pz = 1;
                pt = 1;
                vbb = v2 + 1;

                for (int a = 3; a <= (v1 - 2); a = a + 2)
                {
                    pz = pz * vbb * x * x / a;
                    pt = pt + pz;
                    vbb = vbb + 2;
                }

                xt = xt - pt * pxf;
                pt = y;
                pxf = y;
            }

            // Series in cos² for the v2 part, over even a up to v2 − 3; it is added to θ only when
            // v2 > 1.
            for (int a = 2; a <= (v2 - 3); a = a + 2)
            {
                pxf = pxf * y * y * a / (a + 1);
                pt = pt + pxf;
            }

            pt = pt * x;
            if (v2 > 1)
                xt = xt + pt;
            // Turns the adjusted angle into the upper tail, 1 − 2θ/π.
            p = 1 - xt * 2 / System.Math.PI;
        }


        /// <summary>
        /// Gauss-Jordan elimination with full pivoting. The matrix is replaced by its inverse and
        /// beta by the solution. A singular matrix throws.
        /// </summary>
        public void GAUSSJ(double[][] covar, int mfit, double[][] beta, int m, int MP)
        {
            double big = 0;
            double dum = 0;
            double pivinv = 0;
            // ipiv counts how often each column has served as pivot; indxr and indxc record the
            // pivot row and column of each step as doubles, cast back to int when the columns are
            // put back in order.
            double[] ipiv = new double[mfit + 1];
            double[] indxr = new double[mfit + 1];
            double[] indxc = new double[mfit + 1];
            int irow = 0;
            int icol = 0;

            for (int i = 1; i <= mfit; i++)
            {
                big = 0;
                // Searches the rows and columns not yet pivoted for the largest absolute value,
                // and >= lets a later equal entry win; a column used as pivot more than once
                // throws.
                for (int j = 1; j <= mfit; j++) /*Find the biggest term*/
                {
                    if (ipiv[j] != 1)
                    {
                        for (int k = 1; k <= mfit; k++)
                        {
                            if (ipiv[k] == 0)
                            {
                                if (System.Math.Abs(covar[j][k]) >= big)
                                {
                                    big = System.Math.Abs(covar[j][k]);
                                    irow = j;
                                    icol = k;
                                }
                            }
                            else if (ipiv[k] > 1)
                                throw new Exception("Singular matrix"); //error condition
                        }
                    }
                }
                ipiv[icol] = ipiv[icol] + 1;

                // The row swap puts the pivot on the diagonal at (icol, icol), and beta's rows
                // move with it so each equation keeps its right-hand side; LFIT passes m = 1.
                if (irow != icol) /*We now have the pivot-element, so we interchange rows, if needed.*/
                {
                    for (int l = 1; l <= mfit; l++)
                    {
                        dum = covar[irow][l];
                        covar[irow][l] = covar[icol][l];
                        covar[icol][l] = dum;
                    }
                    for (int l = 1; l <= m; l++)
                    {
                        dum = beta[irow][l];
                        beta[irow][l] = beta[icol][l];
                        beta[icol][l] = dum;
                    }
                }

                indxr[i] = irow;
                indxc[i] = icol;

                // After full pivoting a zero pivot means every remaining candidate entry is zero.
                if (covar[icol][icol] == 0) /*singular matrix*/
                    throw new Exception("Singular matrix"); /*error condition*/

                pivinv = 1 / covar[icol][icol];
                // Setting the pivot cell to 1 before scaling makes the row collect the inverse's
                // entries in place of an identity column, so no separate inverse matrix is needed.
                covar[icol][icol] = 1;

                for (int l = 1; l <= mfit; l++)
                {
                    covar[icol][l] = covar[icol][l] * pivinv;
                } /*dividing the pivot row by pivot element*/

                for (int l = 1; l <= m; l++)
                {
                    beta[icol][l] = beta[icol][l] * pivinv;
                }
                for (int ll = 1; ll <= mfit; ll++) /*Next reduce the rows... .*/
                {
                    if (ll != icol)
                    {
                        // The pivot-column cell is cleared before subtracting for the same
                        // in-place reason; afterwards it holds −dum·pivinv, the matching entry of
                        // the inverse.
                        dum = covar[ll][icol];
                        covar[ll][icol] = 0;
                        for (int l = 1; l <= mfit; l++)
                        {
                            covar[ll][l] = covar[ll][l] - covar[icol][l] * dum;
                        }
                        for (int l = 1; l <= m; l++)
                        {
                            beta[ll][1] = beta[ll][1] - beta[icol][1] * dum;
                        }
                    }
                }
            }
            // Undoes the column swaps, recorded in indxr and indxc, last first, to put the inverse
            // back in its original column order.
            for (int l = mfit; l >= 1; l--)
            {
                if (indxr[l] != indxc[l])
                {
                    for (int k = 1; k <= mfit; k++)
                    {
                        dum = covar[k][(int)indxr[l]];
                        covar[k][(int)indxr[l]] = covar[k][(int)indxc[l]];
                        covar[k][(int)indxc[l]] = dum;
                    }
                }
            }
        }

    }
}
