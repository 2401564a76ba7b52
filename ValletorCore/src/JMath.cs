/*
 * Numeric helpers for Valletor: sums, averages, squared deviations, minimum and maximum searches
 * on vectors and jagged matrices, a matrix of random row permutations, matrix copies and console
 * printing. Most vector methods catch any exception and return a sentinel (NaN, double.MaxValue or
 * -1), so a null array, or an empty one for Average, Min and Max, yields a value instead of an
 * error. The matrix searches build on the vector ones and skip rows that return a sentinel.
 * Matrices are jagged arrays from InitializeMatrix, and the copy methods write into a destination
 * the caller has already sized.
 */
namespace Valletor.Core{
    using System;
    using System.Linq;
    using Oyster.Math;
    using System.Collections.Generic;
    using System.IO;

    public sealed class JMath : IMath
    {

        public JMath(){
            
            
        }

        /// <summary>
        /// Recurses once per unit of n: Factorial(4) = 4 * 3 * 2 * 1 * Factorial(0) = 24. Negative
        /// n throws ArgumentException.
        /// </summary>
        public IntX Factorial(IntX n)
        {
            if (n < 0)
            {
                throw new ArgumentException("Can't calculate factorial for negative number.", "n");
            }
            else if (n == 0) 
            {
                return 1; 
            }
            return n * Factorial(n - 1);
        }
		
		/// <summary>
		/// A null array gives NaN through the catch; an empty one sums to 0.
		/// </summary>
		public double Sum(double[] data){
			try
			{
				return data.Sum();
			}
            catch
            {
                return double.NaN;
            }
		}

		

       
        /// <summary>
        /// For n &gt; k it divides n! by k!(n-k)!: Binomial(6, 3) = 720 / (6 * 6) = 20. n equal to
        /// k gives 1, and n below k gives 0.
        /// </summary>
        public IntX Binomial(int n, int k)
        {
            if (n > k) {
                IntX fn = Factorial(n);
                IntX fk = Factorial(k);
                IntX fsum = Factorial(n - k);
                return fn / (fk * fsum);
            } else if (n == k || (n > 0 && k == 0)) {
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// Squared deviations from the mean of the same range, from startIndex to the end: {9, 2,
        /// 4} from index 1 has mean 3 and gives 1 + 1 = 2.
        /// </summary>
        public double SquareSum(double[] data, int startIndex)
        {
	        try
        	{
                double squareSum = 0;
				double avg = Average(data, startIndex);
	            for (int i = startIndex; i <= data.Length - 1; i++)
	            {
	                squareSum += Math.Pow((data[i] - avg), 2);
	            }
	            return squareSum;
            }
            catch
            {
                return double.NaN;
            }
        }
		
		public double Average(double[] data)
		{
	        try
        	{
				return data.Average();
            }
            catch
            {
                return double.NaN;
			}
        }

		/// <summary>
		/// Divides by the element count from startIndex: {9, 2, 4} from 1 gives 6 / 2 = 3. With
		/// startIndex equal to the length this is 0 / 0, which is NaN with no exception.
		/// </summary>
		public double Average(double[] data, int startIndex)
        {
            try
        	{
				double sum = 0;
				for (int i = startIndex; i < data.Length; i++)
				{
					sum += data[i];
				}
				
				return sum/(data.Length-startIndex);
        	}
            catch
            {
                return double.NaN;
			}
		}


		public double FindMaxValue(double[] data)
		{
	        try
        	{
				return data.Max();
	        }
            catch
            {
                return double.NaN;
			}
        }


		public double FindMaxValue(double[][] data)
		{
			// Starts at double.MinValue, so an all-negative matrix reports its own maximum.
			double lMax = 0;
			double lMaxMax = double.MinValue; 
			for (long i = 0; i < data.Length; i++)
			{
				 lMax = this.FindMaxValue(data[i]);
				 if (lMax > lMaxMax)
				 	lMaxMax = lMax;
			}
			return lMaxMax;
		}
		
		/// <summary>
		/// Searches the range for the minimum without excluding any value, then returns its
		/// absolute index: {5, 1, 3, 1} from index 2 has minimum 1 and gives 3.
		/// </summary>
		public int FindMinValuePosition(double[] data, int startIndex)
		{
	        try
        	{
				int ret = 0;
				double minValue = this.FindMinValue(data.Skip(startIndex).ToArray(), false, 0);
				for (int i = startIndex; i < data.Length; i++)
				{
					// Returns the first position from startIndex holding the minimum of that range;
					// an empty range gives 0.
					if (data[i] == minValue)
					{
						ret = i;
						break;
					}
				}
				 return ret;
			}
            catch
            {
                return -1;
			}
		}

		/// <summary>
		/// Same scan for the maximum: {5, 9, 3, 9} from index 1 gives 1. An empty range makes
		/// FindMaxValue return NaN, which matches nothing, so 0 is returned.
		/// </summary>
		public int FindMaxValuePosition(double[] data, int startIndex)
		{
	        try
        	{
					int ret = 0;
					double maxValue = this.FindMaxValue(data.Skip(startIndex).ToArray());
				
					for (int i = startIndex; i < data.Length; i++)
					{
						if (data[i] == maxValue)
						{
							ret = i;
							break;
						}
					}
		
					return ret;
            }
            catch
            {
                return -1;
			}
        }

		/// <summary>
		/// Starts at double.MaxValue, so rows that yield the double.MaxValue sentinel never lower
		/// the result, and an empty matrix returns double.MaxValue.
		/// </summary>
		public double FindMinValue(double[][] data, bool excludeValue, double valueToExclude)
		{
			double lMin=0;
			double lMinMin = double.MaxValue; 
			for (long i = 0; i < data.Length; i++)
			{
				lMin = this.FindMinValue(data[i], excludeValue, valueToExclude);
				if (lMin < lMinMin)
				 	lMinMin = lMin;
			}
			return lMinMin;				
		}

		/// <summary>
		/// With excludeValue every element equal to valueToExclude is dropped: {0, 3, 0, 2}
		/// excluding 0 gives 2. If nothing remains, Min throws and double.MaxValue is returned.
		/// Valletor passes true and 0 so the zero cells its matrices start with do not count.
		/// </summary>
		public double FindMinValue(double[] data, bool excludeValue, double valueToExclude)
		{
	        try
        	{
				if (excludeValue){
					double[] remaining = data.Where(d => d != valueToExclude).ToArray();
					return remaining.Min();
				}
		

				return data.Min();
            }
            catch
            {
                return double.MaxValue;
			}
        }

		/// <summary>
		/// Each column is a permutation of 0 to rows-1, written down the column; lstSequences keeps
		/// the string form of each one so a repeat can be detected.
		/// </summary>
		public double[][] BuildRandomMatrix(int rows, int columns)
		{
		    double[][] matDati = InitializeMatrix(rows, columns);
		    List<string> lstSequences=new List<string>(columns);
		    int[] appoVett=new int[rows];
		    string appo = "";
		    // permutations caps the retry loop: with rows 3 it is 6, so from the seventh column on
		    // the first draw is accepted even if it repeats.
		    IntX permutations = Factorial(rows);
		    for(int j=0; j<columns; j++)
		    {
		        appoVett = PermutationWithoutRipetions(rows);
		        appo = ToSequence(appoVett);
		        // Every column gets a distinct permutation while unused ones remain; once all
		        // rows! permutations are taken, the further columns repeat them.
		        while (!(lstSequences.IndexOf(appo) < 0) && lstSequences.Count < permutations)
		        {
		            appoVett = PermutationWithoutRipetions(rows);
		            appo = ToSequence(appoVett);
		        }
		        lstSequences.Add(appo);
		        for (int i = 0; i < rows; i++) 
		            matDati[i][j] = appoVett[i];
		    }
		
		    return matDati;
		}

		/// <summary>
		/// Floor of a value in [0, 1) times upperLimit, so each entry is a whole number from 0 to
		/// upperLimit-1; upperLimit 10 gives 0 to 9.
		/// </summary>
		public void Randomize(double[] data, long upperLimit)
		{
		    Random random=new Random();
		    for(int j=0;j<data.Length;j++)
		        data[j]=Math.Floor(random.NextDouble()*upperLimit);
		}

        public static double[][] InitializeMatrix(int rows, int columns)
		{
		    double[][] result = new double[rows][];
		    for (int i = 0; i < rows; i++) 
		        result[i] = new double[columns];
		
		    return result;
		}
		
        public static double[][] ReadMatrixFromFile(string fileName)
        {
            string[] lines = File.ReadAllLines(fileName);
            int rows = lines.Length;
            // Column count comes from the longest line; repeated spaces are read as one, and the
            // cells of shorter lines past their end stay zero.
            int columns = lines.Max(line => line.Split(" ".ToCharArray(), StringSplitOptions.RemoveEmptyEntries).Length);
            double[][] toreturn = InitializeMatrix(rows, columns);
            int i = -1; int j = 0;
            foreach(string line in lines)
            {
                j = 0;
                i++;
                string[] values = line.Split(" ".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                foreach (string val in values)
                {
                    // double.Parse uses the current culture and throws on a token it cannot read;
                    // nothing here catches it, and an empty file already fails at the Max above.
                    toreturn[i][j++] = double.Parse(val);
                }
            }
            return toreturn;
        }

        #region Private methods
		/// <summary>
		/// Draws an index for each slot; if it is taken, the lowest free index is used instead, so
		/// every index 0 to n-1 appears once. With n 3 and draws 1, 1, 2 the result is 1, 0, 2.
		/// </summary>
		private int[] PermutationWithoutRipetions(int n)
		{
		    Random random=new Random();
		    int[] permutation=new int[n];
		    List<bool> boolValues=new List<bool>(n);
		    
			boolValues.AddRange(new bool[n]);
		        
		    int r=0;
		    for(int j=0;j<n;j++)
		    {
		        r=random.Next(n);
		        if(boolValues[r])
		        {
		            r=boolValues.IndexOf(false);
		            boolValues[r]=true;
		        }
		        else
		            boolValues[r]=true;
		        
		        permutation[j]=r;
		    }
		    return permutation;
		}
		
		/// <summary>
		/// Joins the values with no separator, so 1, 0, 2 becomes "102"; BuildRandomMatrix compares
		/// these strings.
		/// </summary>
		private string ToSequence(int[] values)
		{
		    string toreturn = "";
		    for (int i = 0; i < values.Length; i++) 
		        toreturn += values[i];
		    return toreturn;
		}

        /// <summary>
        /// Copies the top-left r by c block; both matrices need at least r rows and c columns.
        /// </summary>
        public static void CopyMatrix(double[][] srcData, double[][] dstData, int r, int c)
		{
	        for (int i = 0; i < r; i++)
            {
                for (int j = 0; j < c; j++) 
                    dstData[i][j] = srcData[i][j];
            }
	    }
		
        /// <summary>
        /// r is the end row, not a count: r 10 and rStart 4 copy source rows 4 to 9 into
        /// destination rows 0 to 5.
        /// </summary>
        public static void CopyMatrix(double[][] srcData, double[][] dstData, int r, int c, int rStart)
		{
            int Ri = 0;
            for (int i = rStart; i < r; i++)
            {
                for (int j = 0; j < c; j++)
                {
                    dstData[Ri][j] = srcData[i][j];
                }
                Ri++;
            }
	    }
		
	    /// <summary>
	    /// Copies a srcNumRows by srcNumCols block starting at (srcRowIndex, srcColIndex) so that
	    /// it starts at (dstRowIndex, dstColIndex); Valletor uses offset 1, 1 to leave row and
	    /// column 0 empty.
	    /// </summary>
	    public static void CopyMatrix(
			double[][] source, double[][] destination, 
			int srcRowIndex, int srcNumRows, 
			int srcColIndex, int srcNumCols, 
			int dstRowIndex, int dstColIndex)
	    {
            int Ri = dstRowIndex;
            int Rc = dstColIndex;
			for(int i = srcRowIndex; i < srcRowIndex + srcNumRows; i++)
            {
				Rc = dstColIndex;
				for(int j = srcColIndex; j < srcColIndex + srcNumCols; j++)
				{
                             destination[Ri][Rc++] = source[i][j];
				 }
				Ri++;
            }
	     }
		#endregion
		
		public static void PrintVector(double[] data)
		{
			int i;
			
			Console.Write("-------------------------\n");
			for(i=0;i<data.Length;i++)
			{
				Console.Write("{0:N2}\n",data[i]);
			}
			Console.Write("-------------------------\n");
		}

		/// <summary>
		/// Any exception, such as r or c past the matrix, is swallowed, so printing just stops
		/// partway.
		/// </summary>
		public static void PrintMatrix(double[][] data, int r, int c)
		{
			int i,j;
			
			try {
				Console.Write("-------------------------\n"); 
				for (i = 0;i<r;i++){
					for (j = 0; j < c; j++)
						Console.Write("{0:N5} ", data[i][j]);
	                Console.Write(Environment.NewLine); 
				}
				Console.Write("-------------------------\n");			
			}catch {}
		}
	}
}
