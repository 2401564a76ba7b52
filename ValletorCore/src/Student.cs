/*
 * Holds one shared lookup table of 32 rows by 4 columns, built once in the private constructor and
 * reached through GetStudent. GetStudent creates the instance on the first call and returns the
 * same one afterwards. GetTStudentValue maps a 1-based row number and one of three alpha levels to
 * a table cell. Columns 1 to 3 are filled for every row; column 0 is never written here, so it
 * keeps whatever JMath.InitializeMatrix puts there.
 */
namespace Valletor.Core
{
    public class Student
    {
        /// <summary>
        /// The table is built on the first call only; later calls return the same object, so a
        /// change made through MatTStud is seen by every caller.
        /// </summary>
        public static Student GetStudent()
        {
            if (_studentInstance == null)
            {
                _studentInstance = new Student();
            }
            return _studentInstance;
        }

        #region Attributi

        private static Student _studentInstance = null;

        #endregion Attributi
        #region Costruttori e distruttori

        private Student()
        {
            // Row 0 is set to zero in the three alpha columns, so asking for i = 1 returns 0.
            _matTStud = JMath.InitializeMatrix(32, 4);
            _matTStud[0][1] = 0.0;
            _matTStud[0][2] = 0.0;
            _matTStud[0][3] = 0.0;
            _matTStud[1][1] = 6.31;
            _matTStud[1][2] = 12.71;
            _matTStud[1][3] = 63.66;
            _matTStud[2][1] = 2.92;
            _matTStud[2][2] = 4.30;
            _matTStud[2][3] = 9.92;
            _matTStud[3][1] = 2.35;
            _matTStud[3][2] = 3.18;
            _matTStud[3][3] = 5.84;
            _matTStud[4][1] = 2.13;
            _matTStud[4][2] = 2.78;
            _matTStud[4][3] = 4.60;
            _matTStud[5][1] = 2.01;
            _matTStud[5][2] = 2.57;
            _matTStud[5][3] = 4.03;
            _matTStud[6][1] = 1.94;
            _matTStud[6][2] = 2.45;
            _matTStud[6][3] = 3.71;
            _matTStud[7][1] = 1.89;
            _matTStud[7][2] = 2.36;
            _matTStud[7][3] = 3.50;
            _matTStud[8][1] = 1.86;
            _matTStud[8][2] = 2.31;
            _matTStud[8][3] = 3.35;
            _matTStud[9][1] = 1.83;
            _matTStud[9][2] = 2.26;
            _matTStud[9][3] = 3.25;
            _matTStud[10][1] = 1.81;
            _matTStud[10][2] = 2.23;
            _matTStud[10][3] = 3.17;
            _matTStud[11][1] = 1.79;
            _matTStud[11][2] = 2.2;
            _matTStud[11][3] = 3.1;
            _matTStud[12][1] = 1.78;
            _matTStud[12][2] = 2.18;
            _matTStud[12][3] = 3.04;
            _matTStud[13][1] = 1.77;
            _matTStud[13][2] = 2.16;
            _matTStud[13][3] = 3.01;
            _matTStud[14][1] = 1.76;
            _matTStud[14][2] = 2.14;
            _matTStud[14][3] = 2.98;
            _matTStud[15][1] = 1.75;
            _matTStud[15][2] = 2.13;
            _matTStud[15][3] = 2.95;
            _matTStud[16][1] = 1.74;
            _matTStud[16][2] = 2.12;
            _matTStud[16][3] = 2.92;
            _matTStud[17][1] = 1.74;
            _matTStud[17][2] = 2.11;
            _matTStud[17][3] = 2.90;
            _matTStud[18][1] = 1.73;
            _matTStud[18][2] = 2.10;
            _matTStud[18][3] = 2.88;
            _matTStud[19][1] = 1.73;
            _matTStud[19][2] = 2.09;
            _matTStud[19][3] = 2.86;
            _matTStud[20][1] = 1.72;
            _matTStud[20][2] = 2.08;
            _matTStud[20][3] = 2.84;
            _matTStud[21][1] = 1.72;
            _matTStud[21][2] = 2.08;
            _matTStud[21][3] = 2.83;
            _matTStud[22][1] = 1.72;
            _matTStud[22][2] = 2.07;
            _matTStud[22][3] = 2.82;
            _matTStud[23][1] = 1.71;
            _matTStud[23][2] = 2.07;
            _matTStud[23][3] = 2.81;
            _matTStud[24][1] = 1.71;
            _matTStud[24][2] = 2.06;
            _matTStud[24][3] = 2.80;
            _matTStud[25][1] = 1.71;
            _matTStud[25][2] = 2.06;
            _matTStud[25][3] = 2.79;
            _matTStud[26][1] = 1.7;
            _matTStud[26][2] = 2.05;
            _matTStud[26][3] = 2.78;
            _matTStud[27][1] = 1.7;
            _matTStud[27][2] = 2.05;
            _matTStud[27][3] = 2.77;
            _matTStud[28][1] = 1.7;
            _matTStud[28][2] = 2.05;
            _matTStud[28][3] = 2.76;
            _matTStud[29][1] = 1.7;
            _matTStud[29][2] = 2.04;
            _matTStud[29][3] = 2.76;
            _matTStud[30][1] = 1.7;
            _matTStud[30][2] = 2.04;
            _matTStud[30][3] = 2.75;
            _matTStud[31][1] = 1.64;
            _matTStud[31][2] = 1.960;
            _matTStud[31][3] = 2.57;
        }

        #endregion Costruttori e distruttori

        #region Proprietà

        /// <summary>
        /// The getter hands out the live array rather than a copy, and the setter replaces the
        /// table for every user of the single instance.
        /// </summary>
        public double[][] MatTStud
        {
            get
            {
                return _matTStud;
            }
            set
            {
                _matTStud = value;
            }
        }

        #endregion Proprietà

        #region Metodi
        /// <summary>
        /// i is 1-based, since row i − 1 is read, so i from 1 to 32 falls on the rows the
        /// constructor fills. alpha is compared by exact equality: 0.1 selects column 1, 0.05
        /// column 2 and 0.01 column 3. Any other value, even one merely close to these, leaves j at
        /// 0 and reads column 0. Example: GetTStudentValue(3, 0.05) reads row 2, column 2 and
        /// returns 4.30.
        /// </summary>
        public double GetTStudentValue(int i, double alpha)
        {
            int j = 0;

            if (alpha == 0.1)
            {
                j = 1;
            }
            else if (alpha == 0.05)
            {
                j = 2;
            }
            else if (alpha == 0.01)
            {
                j = 3;
            }

            // An i of 0 or less indexes below the first row and throws IndexOutOfRangeException.
            return _matTStud[i - 1][j];
        }

        #endregion Metodi

        private double[][] _matTStud = null;
    }
}
