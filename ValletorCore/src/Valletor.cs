/*
 * Turns a series of values into resampled charts and picks a sample size from them. Calculate
 * reorders the values into UpperLimit random permutations and records, for every prefix size, the
 * mean and standard deviation of each column. Trimming smooths those two charts,
 * CalculateAutoSampleSize fits lines to row extremes of the trimmed means chart, and the manual,
 * automatic and Student methods mark one chart row and summarize it. Calculate and the sample-size
 * methods read or write the shared Statistics object, which must be assigned through
 * ValletorStatistics before Calculate; the later methods build their ladders from the ranges
 * Calculate stores there.
 */
namespace Valletor.Core{
using System;
using ValletorMath = global::Valletor.Math;



public class Valletor : IValletor{
	private JMath _math = null;
	/// <summary>
	/// Shared across calls: Calculate writes the graph ranges here, and the sample-size methods
	/// read them and write their detail records back.
	/// </summary>
	private Statistics _statistics = null;
	public Statistics ValletorStatistics{
		get{return _statistics;}
		set{_statistics=value;}
	}
	
	public JMath Math{get{return _math;}}
	
	public Valletor(){
		_math= new JMath();
	}
	
	
	#region Private Methods
	/// <summary>
	/// Square root of value / inputLength; value 8 with inputLength 2 gives 2.
	/// </summary>
	private double Errore(double value, int inputLength){
		return System.Math.Pow(value/inputLength,0.5);
	}

	/// <summary>
	/// Integer halving picks k: inputLength 6 gives Binomial(6, 3) = 20, and 7 gives Binomial(7, 3)
	/// = 35.
	/// </summary>
	public Oyster.Math.IntX GetMaximunVirtualSampleNumber(int inputLength){
		return _math.Binomial(inputLength, inputLength/2);
	}
	
		
	/// <summary>
	/// Runs Filter separately on the means and standard deviation charts of output. Only those two
	/// matrices are set on the new result, and output itself is not changed because Filter works on
	/// a copy.
	/// </summary>
	public DataOutput Trimming (DataInput input, DataOutput output, int percentage){
		DataOutput result =new DataOutput();
		if (percentage >=0 && percentage <=10)	{
			result.DataGraphMedie  = Filter(percentage,input,output.DataGraphMedie);
			result.DataGraphDeviazioneStandard = Filter(percentage,input,output.DataGraphDeviazioneStandard);
		}
		else	{
			throw new System.ArgumentOutOfRangeException("Percentage value is a integer value between 0 an 10" );
		} 
		return result;
	}
	#endregion
	
	#region Manual sample size
	/// <summary>
	/// Copies both charts into wider matrices, writes a 16-value ladder past the chart columns in
	/// the chosen rows and reports the spread of the chosen deviation row as a percentage of the
	/// chosen mean row. Any exception, such as a sample size outside 1 to DataLenght or no assigned
	/// Statistics, is caught and returned as ErrorDescription with ManualSampleSizeSucceded false.
	/// </summary>
	public ManualSampleSizeOutput CalculateManualSampleSize(
		DataInput input,
		double[][] meansChartData, 
		double[][] standardDeviationCharData,
		int sampleSizeDS, 
		int sampleSizeMean)	{
		
		ManualSampleSizeOutput result = new ManualSampleSizeOutput();
		
		try {
			// Width UpperLimit+35 leaves room for the ladder at columns UpperLimit+19 to
			// UpperLimit+34; the source rows must not be wider than that.
			double[][] copiaDati = JMath.InitializeMatrix (input.DataLenght, input.UpperLimit + 35);
			double[][] deviazione = JMath.InitializeMatrix (input.DataLenght, input.UpperLimit + 35);     
			
			// Copies rows 0 to DataLenght-2 at the width of row 0, so the last row of copiaDati
			// stays zero.
			JMath.CopyMatrix(meansChartData, copiaDati, 0, input.DataLenght - 1, 0, meansChartData[0].Length,0,0);
			JMath.CopyMatrix(standardDeviationCharData, deviazione, 0, input.DataLenght - 1, 0, standardDeviationCharData[0].Length,0,0);

			//Initialize values
			for (int i = 1; i <= input.DataLenght-1; i++){
				copiaDati[i-1][input.UpperLimit+4+15] = 0;
				deviazione[i-1][input.UpperLimit+4+15] = 0;
			}
			double[] y1 = new double[16];
			double[] x1 = new double[16];
			
			
			// The ladder starts at the stored minimum and climbs in fifteenths of the range: with
			// minimum 10 and maximum 40 the step is 2, so slots 1 to 15 hold 10, 12, up to 38, and
			// slot 0 stays 0.
			double step1 = (_statistics.MaxToGraphAverage - _statistics.MintToGrahAverage)/15;
			double step2 = (_statistics.MaxToGraphDevStd - _statistics.MinToGraphDevStd)/15;
			
			y1[1] = _statistics.MintToGrahAverage;
			x1[1] = _statistics.MinToGraphDevStd;
			for (int i = 2; i <= 15; i++){
				y1[i] = y1[i-1] + step1;
				x1[i] = x1[i-1] + step2;
			}

			// Sixteen columns take ladder slots 0 to 15, so the first of them gets 0; only rows
			// sampleSizeMean-1 and sampleSizeDS-1 are written, which marks them.
			for (int i = input.UpperLimit+4+15; i <= input.UpperLimit+4+15 + 15; i++){
				copiaDati[sampleSizeMean-1][i] = y1[i-(input.UpperLimit+4+15)];
				deviazione[sampleSizeDS-1][i] = x1[i-(input.UpperLimit+4+15)];
			}
			
			double[] vMedie = new double[input.UpperLimit];
			double[] vDevStd = new double[input.UpperLimit];
			
			// Slot i takes column i, so column 0 of the row is not read; slot 0 stays 0 and is
			// left out by the minimum with zero excluded and by the average from slot 1.
			for (int i = 1; i <= input.UpperLimit-1; i++){
				vMedie[i] = copiaDati[sampleSizeMean-1][i];
				vDevStd[i] = deviazione[sampleSizeDS-1][i];
			}
			
			double minVal =	_math.FindMinValue(vDevStd, true,0);	
			double maxVal = _math.FindMaxValue(vDevStd);
			
			// Averages slots 1 to UpperLimit-1. LowMean and HighMean give the smallest nonzero and
			// the largest deviation as percentages of it: deviations 2 and 5 with mean 20 give 10
			// and 25.
			double mean = _math.Average(vMedie, 1);
			// Row sampleSizeMean-1 holds size sampleSizeMean+1 by the row r = size r+2 rule in
			// Calculate.
			result.ManualSampleSize = sampleSizeMean + 1;
			result.LowMean = minVal/mean * 100;
			result.HighMean = maxVal/mean * 100;	
			result.MeansCharData = copiaDati;
			result.StandardDeviationCharData = deviazione;

			_statistics.ManualDetails.MeanAverage = mean;
			_statistics.ManualDetails.MeanMax = _math.FindMaxValue(vMedie);
			_statistics.ManualDetails.MeanMin = _math.FindMinValue(vMedie, true, 0);
			_statistics.ManualDetails.StandardDeviationAverage = _math.Average(vDevStd, 1);
			_statistics.ManualDetails.StandardDeviationMax = maxVal;
			_statistics.ManualDetails.StandardDeviationMin = minVal;
			_statistics.ManualDetails.SampleSize = sampleSizeMean + 1;
			
			result.ManualSampleSizeSucceded = true;
		}catch(Exception ex)
		{
			result.ErrorDescription = ex.Message;
			result.ManualSampleSizeSucceded = false;
		}
		return result;
	}
	#endregion
	
	#region Automatic sample size
		/*
		Nota: 
		Sulla matrice di input, il campione scatterato, si battezza la prima riga con 
		la dimensione 1, infatti la matrice di input ha dimensione data_length +1 (per le intestazioni)
		
		In seguito, il campione destro e quello sinistro, si convenzionano come segue: 
		il campione sinistro ha come prima riga la 3 e l'ultima uguale al data_length - 3
		Il campione destro ha come prima riga il data_length - 3 e l'ultima uguale al 3
		(quindi la riga 0 per la dimensione)
		*/
		public AutoSampleSizeOutput CalculateAutoSampleSize(DataInput input, DataOutput trimmingOutput)
		{
			// For each split dimRetta from 3 to DataLenght-3 it reduces the trimmed means chart
			// above and below the split to per-row maxima and nonzero minima, gets an r2 from four
			// line fits and picks the first split whose summed r2 rises over the one before. It
			// then adds the four lines as extra columns, marks the chosen row with a ladder and
			// summarizes it as the manual method does. A failure, including no rise in the sums,
			// sets ErrorDescription and returns without setting AutomaticSampleSizeSucceded to
			// true.
			AutoSampleSizeOutput result = new AutoSampleSizeOutput();
			try {
				
				double r2 = 0;
				double varianza = 0;
				double[] intercettaDS_Sinistra = new double[3];
				double[] intercettaDS_Destra = new double[3];
				double[] intercettaAst_Sinistra = new double[3];
				double[] intercettaAst_Destra = new double[3];

				double[][] retteDS = null; //Errori standard delle rette
				// Row dimRetta-2, from 1 to DataLenght-5, takes the four r2 values in columns 1 to
				// 4; column 0 and row 0 stay zero.
				retteDS = JMath.InitializeMatrix(input.DataLenght, 5);				

			    for (int dimRetta = 3; dimRetta <= input.DataLenght-3; dimRetta++){ //Procedura che equivale a due cicli for
					double[][] sinistra =JMath.InitializeMatrix(dimRetta + 1, input.UpperLimit + 1);
					double[][] destra =JMath.InitializeMatrix(input.DataLenght - dimRetta + 1, input.UpperLimit + 1);
					
					// sinistra gets chart rows 0 to dimRetta; destra gets rows dimRetta to
					// DataLenght-1 in its rows from 0, so its last row stays zero.
					JMath.CopyMatrix(trimmingOutput.DataGraphMedie, sinistra, dimRetta + 1, input.UpperLimit + 1);
					JMath.CopyMatrix(trimmingOutput.DataGraphMedie, destra, input.DataLenght, input.UpperLimit + 1, dimRetta);
					
					//Per la retta del campiomento sinistro dei DS
					double[] rettaDS_Sinistra = DetectRepliches(input, dimRetta, sinistra, true ,true);
					// Each left fit runs before its right partner because the line
					// intercettaDS_Sinistra[1] + intercettaDS_Sinistra[2] * dimRetta, read after
					// this call, is handed to the right fit below.
					ScatterLine(rettaDS_Sinistra, 2, intercettaDS_Sinistra, varianza, ref r2,true, dimRetta, 0);
					retteDS[dimRetta-2][1] = r2;
					
					//Per la retta del campiomento sinistro degli AST
					double[] retta_ast_sinistra = DetectRepliches(input, dimRetta, sinistra, false ,true);
					ScatterLine(retta_ast_sinistra, 2, intercettaAst_Sinistra, varianza, ref r2,true, dimRetta, 0);
					retteDS[dimRetta-2][2] = r2;
					
					//Per la retta del campiomento destro dei DS
					double[] retta_ds_destra = DetectRepliches(input, dimRetta, destra, true ,false);
					ScatterLine(retta_ds_destra, 2, intercettaDS_Destra, varianza, ref r2,false, dimRetta, intercettaDS_Sinistra[1] + intercettaDS_Sinistra[2]*dimRetta);
					retteDS[dimRetta-2][3] = r2;
					
					//Per la retta del campiomento destro degli AST
					double[] retta_ast_destra= DetectRepliches(input, dimRetta ,destra, false, false);
					ScatterLine(retta_ast_destra, 2, intercettaAst_Destra, varianza, ref r2,false, dimRetta, intercettaAst_Sinistra[1] + intercettaAst_Sinistra[2]*dimRetta);
					retteDS[dimRetta-2][4] = r2;
			    }  

				double[] coefficientiRette = new double[5];
				
			// sommaGlobale[k] holds the summed r2 for dimRetta = k+2, filled from slot 1;
			// coefficientiRette[0] is never written, so each sum covers just the four fits.
			double[] sommaGlobale = new double[input.DataLenght-4];
			
			int k = 1;

			for (int dimRetta = 3; dimRetta <= input.DataLenght - 3; dimRetta++){
				for (int j = 1; j <= 4; j++){
					coefficientiRette[j] = retteDS[dimRetta-2][j];
				}
				sommaGlobale[k++] = _math.Sum(coefficientiRette);
			}
			
			
			int numSamp = 0;
			k = 0;

			//Seleziona la diemnsione del campione
			for (int i = 2; i <= sommaGlobale.Length-1; i++){
				if (sommaGlobale[i] > sommaGlobale[i-1]){
					k = i+2;
					break;
				}
			}
			//Questa operazione deve essere fatta dopo esseri
			//resi conto che il dataLenght non e in grado di fare 
			//uscire dal for la variabile K
			if (k > input.DataLenght)k = 0;
			
			
			if(k == 0){
				result.ErrorDescription = "The automatic procedure cannot succed";
				return result;
			}
			else{
				numSamp = k;
			}
			
			//Apparteneva al postprocedure
			double[] retta1_DS = new double[input.DataLenght];
			double[] retta1_ast = new double[input.DataLenght];
			double[] retta2_DS = new double[input.DataLenght];
			double[] retta2_ast = new double[input.DataLenght];
			double[][] tempmat =JMath.InitializeMatrix (input.DataLenght, input.UpperLimit + 4);
			double[][] tempdevmat = JMath.InitializeMatrix (input.DataLenght,input.UpperLimit + 4);
			
			// Copies chart columns 0 to UpperLimit-1 of every row; the four columns after them
			// stay free for the lines.
			JMath.CopyMatrix(trimmingOutput.DataGraphMedie, tempmat, input.DataLenght, input.UpperLimit, 0);
			JMath.CopyMatrix(trimmingOutput.DataGraphDeviazioneStandard, tempdevmat, input.DataLenght, input.UpperLimit, 0);

			// The intercept arrays are reused on every loop pass, so these lines come from the
			// last pass that wrote them; A_D and B_D are the left lines evaluated at numSamp.
			double A_D = intercettaDS_Sinistra[1] + intercettaDS_Sinistra[2]*numSamp;
			double B_D = intercettaAst_Sinistra[1] + intercettaAst_Sinistra[2] * numSamp;

			for (int i = 1; i <= input.DataLenght-1; i++){
				retta1_DS[i] = intercettaDS_Sinistra[1]+intercettaDS_Sinistra[2]*i;
				retta2_DS[i] = intercettaAst_Sinistra[1]+intercettaAst_Sinistra[2]*i;
				retta1_ast[i] = A_D;
				retta2_ast[i] = B_D;
			}
			_statistics.IntAS = intercettaDS_Sinistra[1];
			_statistics.SloAS = intercettaDS_Sinistra[2];
			_statistics.IntBS = intercettaAst_Sinistra[1];
			_statistics.SloBS = intercettaAst_Sinistra[2];
			// retta1_ast and retta2_ast are constant from index 1, so index 3 reads A_D and B_D
			// back.
			_statistics.AD = retta1_ast[3];
			_statistics.BD = retta2_ast[3];
			
			
			//Assegnazione alla quinta, sesta, settima e ottava colonna della matrice
			for (int i = 1; i <= input.DataLenght-1; i++){
				// Row i-1 takes the line values at x = i, in the four columns right after the
				// chart columns.
				tempmat[i-1][input.UpperLimit] = retta1_DS[i];
				tempmat[i-1][input.UpperLimit+1] = retta2_DS[i];
				tempmat[i-1][input.UpperLimit+2] = retta1_ast[i];
				tempmat[i-1][input.UpperLimit+3] = retta2_ast[i];
			}


			// Width UpperLimit+20 holds the chart columns, the four line columns from UpperLimit
			// and the 16 ladder columns UpperLimit+4 to UpperLimit+19.
			double[][] copiaDati = JMath.InitializeMatrix (input.DataLenght, input.UpperLimit + 4+15+1);
			double[][] deviazione = JMath.InitializeMatrix (input.DataLenght, input.UpperLimit + 4+15+1);                          

									
			JMath.CopyMatrix(tempmat, copiaDati, input.DataLenght, input.UpperLimit + 4);
			JMath.CopyMatrix(tempdevmat, deviazione, input.DataLenght, input.UpperLimit + 4);
			
			
			
			//Initialize values
			
			for (int i = 1; i <= input.DataLenght-1; i++){
				copiaDati[i-1][input.UpperLimit+4] = 0;
				deviazione[i-1][input.UpperLimit+4] = 0;
			}
			
			
			double step1 = (_statistics.MaxToGraphAverage - _statistics.MintToGrahAverage)/15;
			double step2 = (_statistics.MaxToGraphDevStd - _statistics.MinToGraphDevStd)/15;
			
			//Variabili di lettura e scrittura sui sample
			double[] medie = new double[16];
			double[] deviazioni = new double[16];
			
			medie[1] = _statistics.MintToGrahAverage;
			deviazioni[1] = _statistics.MinToGraphDevStd;
			for (int i = 2; i <= 15; i++){
				medie[i] = medie[i-1] + step1;
				deviazioni[i] = deviazioni[i-1] + step2;
			}

			// Only row numSamp-1 gets the ladder, which marks the chosen size; ladder slot 0 is 0.
			for (int i = input.UpperLimit+4; i <= input.UpperLimit+4+15; i++){
				copiaDati[numSamp-1][i] = medie[i-(input.UpperLimit+4)];
				deviazione[numSamp-1][i] = deviazioni[i-(input.UpperLimit+4)];
			}
			
			double[] vMedie = new double[input.UpperLimit+1];
			double[] vMedieIntero = new double[vMedie.Length];
			double[] vDevStd = new double[vMedie.Length];
			
			for (int i = 0; i <= input.UpperLimit-1; i++){
				vMedie[i] = copiaDati[k-1][i];
			}
			
			// Slots 1 to UpperLimit take the virtual samples, chart columns 0 to UpperLimit-1.
			for (int i = 1; i <= vMedie.Length-1; i++){
				vMedieIntero[i] = copiaDati[k-1][i-1];
				vDevStd[i] = deviazione[k-1][i-1];
			}
			
			// Zero is excluded from the minimum so slot 0 does not count; the mean covers slots 1
			// to UpperLimit, the whole chart row.
			double minValue = _math.FindMinValue(vDevStd, true, 0);
			double maxValue = _math.FindMaxValue(vDevStd);
			double meanValue = _math.Average(vMedieIntero, 1);
			result.LowMean = minValue/meanValue * 100;
			result.HighMean = maxValue/meanValue * 100;

			// The marked row k-1 stands for size k+1.
			result.AutoSampleSize = k+1;

			_statistics.AutomaticDetails.MeanAverage = meanValue;
			_statistics.AutomaticDetails.MeanMax = _math.FindMaxValue(vMedieIntero);
			_statistics.AutomaticDetails.MeanMin = _math.FindMinValue(vMedieIntero, true, 0);
			_statistics.AutomaticDetails.StandardDeviationAverage = _math.Average(vDevStd, 1);
			_statistics.AutomaticDetails.StandardDeviationMax = maxValue;
			_statistics.AutomaticDetails.StandardDeviationMin = minValue;
			_statistics.AutomaticDetails.SampleSize = k+1;
			
		    result.MeansCharData = copiaDati;
			result.StandardDeviationCharData = deviazione;
			result.AutomaticSampleSizeSucceded = true;
		}catch(Exception ex){
			  result.ErrorDescription = ex.Message;
		}
	  return result;
	}
		
		/// <summary>
		/// Builds x, y and sig from retta and hands them to RegPol, with sig left at zero. Only the
		/// left branch calls LFIT, which receives a; r2 goes by ref to ANOVARegPol, and the caller
		/// stores whatever it leaves there. The right branch puts x from numCamp on and passes the
		/// left line's value at numCamp as mioValoreRetta.
		/// </summary>
		private void ScatterLine(double[] retta, int ma,double[] a, double numRep, ref double r2, bool left, int numCamp, double mioValoreRetta){
			double chisq = 0; 
			double[]x = new double[retta.Length];
			double[]y = new double[retta.Length]; 
			double[]sig = new double[retta.Length];
			ValletorMath.RegPol regressione = new ValletorMath.RegPol();

			if (left){
				// Left points use x = t for every slot, including slot 0, which DetectRepliches
				// leaves at 0.
				for (int t = 0; t < retta.Length; t++){
					x[t] = t;
					y[t] = retta[t];
				}

				regressione.LFIT(x, y, sig, retta.Length, a, ma, ma, ref chisq);
			}
			else{
				//Periodo in cui si cambia la variabile D
				for (int t = 0; t < (retta.Length-2); t++){
					x[t] = t + numCamp;
					y[t] = retta[t];
				}
				
				//Stiamo facendo uno swap tra i vettori per infilare la seconda dimensione nella prima pozione
				double[] appoggio1 = new double[retta.Length];
				double[] appoggio2 = new double[retta.Length];
				double[] appoggio3 = new double[retta.Length];
				// Shifts slots 0 to Length-3 up by one while slot 0 keeps its own value: with
				// Length 5 and numCamp 3, x goes from 3, 4, 5, 0, 0 to 3, 3, 4, 5, 0.
				for (int t = 1; t <= retta.Length-2; t++){
					appoggio1[t] = y[t-1];
					appoggio2[t] = sig[t-1];
					appoggio3[t] = x[t-1];
				}
				for (int t = 1; t <= retta.Length-2; t++){
				  y[t] = appoggio1[t];
				  sig[t] = appoggio2[t];
				  x[t] = appoggio3[t];
				}
			}
			string sign = "";
			double F = 0;
			
			double devianzaStimati = 0;
			double prf = 0;
			double errore = 0;
			
			regressione.ANOVARegPol(x, y, ma, a, ref sign, ref r2, ref F, ref prf, ref devianzaStimati, ref errore, left,numCamp, mioValoreRetta);
		}
		
		/// <summary>
		/// Reduces each chart row to one value, its maximum when alte is true or its smallest
		/// nonzero value otherwise, read from columns 1 to UpperLimit; riga[0] stays 0, so a
		/// maximum is never below 0. Left fills slots 1 to numCamp from rows 1 to numCamp with slot
		/// 0 left at 0; right fills slots from 0 with rows 0 to DataLenght-numCamp-1, and its last
		/// slot stays 0.
		/// </summary>
		private double[] DetectRepliches(DataInput input, int numCamp, double[][] matIn, bool alte ,bool left)
		{
			double[] vett = null;
			double[] riga = new double[input.UpperLimit+1];

		
			if (left){
				vett = new double[numCamp+1];
				for (int i = 1; i <= numCamp; i++)
				{
					for (int j = 1; j <= input.UpperLimit; j++)
						riga[j] = matIn[i][j];
					if (alte)
					{									
						vett[i] = _math.FindMaxValue(riga);
					}
					else
					{
						vett[i] = _math.FindMinValue(riga, true, 0);
					}
				}
			}
			else{
				vett = new double[matIn.Length];
				for (int i = numCamp; i <= input.DataLenght-1; i++){
					for (int j = 1; j <= input.UpperLimit; j++){
						riga[j] = matIn[i-numCamp][j];
					}
					if (alte)
					{
						vett[i-numCamp] = _math.FindMaxValue(riga);
					}
					else
					{
						vett[i-numCamp] = _math.FindMinValue(riga, true, 0);
					}
				}
			}
		
			return vett;
		}
		#endregion
		
		/// <summary>
		/// Replaces each row's highest and lowest values with the row average, mytrim times, on a
		/// copy of inputDataGraph, then copies that into a fresh matrix including column
		/// UpperLimit.
		/// </summary>
		public double[][] Filter(int inputPercentage , DataInput input, double[][] inputDataGraph)
		{
			double[][] DataGraph1 = JMath.InitializeMatrix (input.DataLenght, input.UpperLimit + 1);
			double[][] DataGraph2 = JMath.InitializeMatrix (input.DataLenght, input.UpperLimit + 1);

			JMath.CopyMatrix(inputDataGraph, DataGraph1, input.DataLenght, input.UpperLimit + 1);
			
			int mytrim = (input.UpperLimit * inputPercentage / 100);
			int maxPos = 0;					
			int minPos = 0;
			
			double average = 0;
			// The working row holds the virtual samples, columns 0 to UpperLimit-1; column
			// UpperLimit is not filled and is left as it is.
			double[] rigaTroncamento = new double[input.UpperLimit];
			
			for (int i = 0; i < input.DataLenght; i++){
				maxPos = 0;
				minPos = 0;
				Array.Copy(DataGraph1[i], rigaTroncamento, input.UpperLimit);
				// The loop runs mytrim times, so 0 percent leaves the row as it is. With UpperLimit
				// 50 and 10 percent, mytrim is 5 and five pairs are replaced.
				for (int j = 0; j < mytrim; j++){
					// Positions are the first maximum and first minimum of the row as already
					// changed, and the average is retaken each pass, so every pass shifts the
					// next. On an all-equal row both positions are 0 and that cell keeps its
					// value.
					maxPos =  _math.FindMaxValuePosition(rigaTroncamento, 0);
					minPos = _math.FindMinValuePosition(rigaTroncamento, 0);
					average = _math.Average(rigaTroncamento, 0);
					rigaTroncamento[maxPos] = average;
					rigaTroncamento[minPos] = average;
					DataGraph1[i][maxPos] = average;
					DataGraph1[i][minPos] = average;
				}
			}
			
			for (int i = 0; i <= input.DataLenght-1; i++){
					for (int j = 0; j <= input.UpperLimit; j++){
					DataGraph2[i][j] = DataGraph1[i][j];	
				}
			}
			
			return DataGraph2;
		}
		
		/// <summary>
		/// Throws when Data is null or DataLenght is 0 or less. Otherwise it maps each permutation
		/// column to Data values, takes the mean and the n-1 standard deviation of every prefix of
		/// 2 to DataLenght values, and stores both charts and their ranges.
		/// </summary>
		public DataOutput Calculate(DataInput input)	{
			
			DataOutput result = new DataOutput();
			
			if((input.Data != null)&&(input.DataLenght>0))
			{
				double vsq = System.Math.Pow(_math.SquareSum(input.Data,1)/input.DataLenght,0.5);
				double vMedia = _math.Average(input.Data,1);
				double ventesimo = Errore(vsq, input.DataLenght);		
				
				// Each of the UpperLimit columns is a permutation of 0 to DataLenght-1; the offset
				// copy puts them in mat1 from row and column 1.
				double[][] rndmat = _math.BuildRandomMatrix(input.DataLenght, input.UpperLimit);
				double[][] mat1= JMath.InitializeMatrix (input.DataLenght + 1, input.UpperLimit + 1);
				
				JMath.CopyMatrix(rndmat, mat1, 0, input.DataLenght,0, input.UpperLimit, 1, 1);
				
				int row = input.DataLenght + 3;
				int column = input.UpperLimit;
				
				double[][] mat2 = JMath.InitializeMatrix (row, column+1);
				double[][] mat3 = JMath.InitializeMatrix (row+1, column+1);
				
				// Adding 1 maps permutation entry 0 to Data[1], so Data[0] is never read and every
				// column becomes a reordering of Data[1] to Data[DataLenght].
				for (int j = 1; j <= input.UpperLimit; j++)
					for (int i = 1; i <= input.DataLenght; i++) 
						mat1[i][j] = input.Data[(int)mat1[i][j]+1];
				
				// For column j and prefix size index, mat2 gets the mean of the first index values
				// and mat3 the square root of their squared deviations over index-1: values 2, 4,
				// 6 give mean 4 and deviation 2.
				for (int j = 1; j <= input.UpperLimit; j++){
					for (int index = 2; index <= input.DataLenght; index++){
						double[] vett = new double[index];
						for (int i = 1; i <= index; i++) 
							vett[i-1] = mat1[i][j];
						double res = _math.SquareSum(vett, 0);
						mat2[index][j] = _math.Average(vett);
						mat3[index][j] = System.Math.Pow(res / (vett.Length - 1), 0.5);
					}
				}
				
				double[][] dataGraph1 = new double[input.DataLenght][];
				double[][] dataGraph2 = new double[input.DataLenght][];
				for (int i = 0; i < input.DataLenght; i++)if (dataGraph1[i] ==null) dataGraph1[i] = new double[input.UpperLimit + 1];
				
				// The loop stops before i = DataLenght, so the full-length prefix is not charted
				// and the last two chart rows stay zero.
				for (int i = 2; i < input.DataLenght; i++){
					for (int j = 1; j <= input.UpperLimit; j++){
						// Chart row 0 holds the statistics of the first 2 resampled values, so row
						// r stands for size r+2; mat2 rows 0 and 1 are never copied.
						dataGraph1[i-2][j-1] = mat2[i][j];
					}
				}
				
				for (int i = 0; i < input.DataLenght; i++)if (dataGraph2[i] ==null) dataGraph2[i] = new double[input.UpperLimit + 1];
				
				for (int i = 2; i < input.DataLenght; i++){
					for (int j = 1; j <= input.UpperLimit; j++){
						dataGraph2[i-2][j-1] = mat3[i][j];
					}
				}
				
				// The average range is raised by 1 at the top and skips zeros at the bottom. The
				// deviation range is cut to whole numbers, and its minimum keeps zeros, so column
				// UpperLimit, which is never written, makes it 0 for finite data.
				_statistics.MaxToGraphAverage  = _math.FindMaxValue(dataGraph1) + 1;
				_statistics.MintToGrahAverage = _math.FindMinValue(dataGraph1, true, 0);
				_statistics.MaxToGraphDevStd = (int)_math.FindMaxValue(dataGraph2) + 1;
				_statistics.MinToGraphDevStd = (int)_math.FindMinValue(dataGraph2, false, 0);
				
				result.DataGraphMedie = dataGraph1;
				result.DataGraphDeviazioneStandard = dataGraph2;
			}
			else{
				throw new System.ArgumentException("No DataGraph1");
			}


			return result;
		}
		
		/// <summary>
		/// Finds the smallest n from 2 to 31 whose preSamplingStudent / sqrt(n) times
		/// GetTStudentValue(n, alphaStudent) is at most maxAcceptedError, then marks and summarizes
		/// the chart row for n in a copy of the automatic output. Invalid inputs, no such n, or an
		/// n above DataLenght-1 throw StudentException.
		/// </summary>
		public StudentSampleSizeOutput CalculateStudent(DataInput input, AutoSampleSizeOutput autoSampleSizeOutput, double preSamplingStudent, double maxAcceptedError, double alphaStudent)
		{
			int sampleSize = 0;

			StudentSampleSizeOutput result = new StudentSampleSizeOutput();
			
			// 9999 stands for no n found, and both checks below test it.
			sampleSize = 9999;
			if (preSamplingStudent < 0)
			{
				throw new ValletorExceptions.StudentException("The specified standard deviation is not valid");
			}
			if (maxAcceptedError <= 0)
			{
				throw new ValletorExceptions.StudentException("The specified maximum difference between sample and population means is not valid");
			}

			double erroreTollerato = 0;
			for (int n = 2; n <= 31; n++)
			{
				// With preSamplingStudent 10 and n 25 the factor is 10 / 5 = 2, so n 25 passes
				// when 2 times the t value is at most maxAcceptedError.
				erroreTollerato = preSamplingStudent / System.Math.Pow(n, 0.5) * Student.GetStudent().GetTStudentValue(n, alphaStudent);

				if (erroreTollerato <= maxAcceptedError)
				{
					sampleSize = n;
					break;
				}
			}
			// A size above the largest one the charts hold is rejected even though it met the error bound.
			if (sampleSize > input.DataLenght - 1 && sampleSize != 9999)
			{
				throw new ValletorExceptions.StudentException(string.Format("The sample size computed using the Student-t ({0}) is higher than the largest size the charts hold ({1})", sampleSize, input.DataLenght - 1));
			}
			if (sampleSize == 9999)
			{
				throw new ValletorExceptions.StudentException("The Max. accepted error is incoherent with the pre-sampling data. Try with a higher one");
			}

			// Row index-1, that is sampleSize-2, holds size sampleSize by the row r = size r+2
			// rule; sampleSize 6 uses row 4.
			int index = sampleSize - 1;
			
			// Width UpperLimit+35 keeps the automatic output's columns, its ladder at UpperLimit+4
			// included, and leaves UpperLimit+19 to UpperLimit+34 for this ladder.
			double[][] copiaDati = JMath.InitializeMatrix (input.DataLenght, input.UpperLimit + 35);
			double[][] deviazione = JMath.InitializeMatrix (input.DataLenght, input.UpperLimit + 35);
			
			//Copia svolta con il valore
			JMath.CopyMatrix(autoSampleSizeOutput.MeansCharData, copiaDati, 0, input.DataLenght - 1, 0, autoSampleSizeOutput.MeansCharData[0].Length,0,0);
			JMath.CopyMatrix(autoSampleSizeOutput.StandardDeviationCharData, deviazione, 0, input.DataLenght - 1, 0, autoSampleSizeOutput.StandardDeviationCharData[0].Length,0,0);

			double step1 = (_statistics.MaxToGraphAverage - _statistics.MintToGrahAverage) / 15;
			double step2 = (_statistics.MaxToGraphDevStd - _statistics.MinToGraphDevStd) / 15;

			for (int i = 1; i <= input.DataLenght-1; i++)
			{
				copiaDati[i-1][input.UpperLimit+4+15] = 0;
				deviazione[i-1][input.UpperLimit+4+15] = 0;
			}
			double[] y1 = new double[16];
			double[] x1 = new double[16];
			
			y1[1] = _statistics.MintToGrahAverage;
			x1[1] = _statistics.MinToGraphDevStd;
			for (int i = 2; i <= 15; i++)
			{
				y1[i] = y1[i-1] + step1;
				x1[i] = x1[i-1] + step2;
			}
			
			// Marks row index-1; column UpperLimit+19, zeroed above for rows 0 to DataLenght-2,
			// takes ladder slot 0.
			for (int k = input.UpperLimit+4+15; k <= input.UpperLimit+4+15+15; k++)
			{
				copiaDati[index-1][k] = y1[k-(input.UpperLimit+4+15)];
				deviazione[index-1][k] = x1[k-(input.UpperLimit+4+15)];
			}

			double[] vMedia=new double[input.UpperLimit+1];
			double[] devStd=new double[input.UpperLimit+1];
			
			// Slots 1 to UpperLimit take chart columns 0 to UpperLimit-1, as in the automatic
			// method.
			for (int i = 1; i <= input.UpperLimit; i++)
			{
		        vMedia[i] = copiaDati[index-1][i-1];
		        devStd[i] = deviazione[index-1][i-1];
		    }

			_statistics.StudentDetails.MeanAverage  = _math.Average(vMedia,1);
			_statistics.StudentDetails.MeanMax = _math.FindMaxValue(vMedia);
			_statistics.StudentDetails.MeanMin = _math.FindMinValue(vMedia, true, 0);
			_statistics.StudentDetails.StandardDeviationAverage = _math.Average(devStd, 1);
			_statistics.StudentDetails.StandardDeviationMax = _math.FindMaxValue(devStd);
			_statistics.StudentDetails.StandardDeviationMin = _math.FindMinValue(devStd, true, 0);
			
			_statistics.StudentAlpha = alphaStudent;
			_statistics.StudentDetails.SampleSize = sampleSize;
			_statistics.StudentMaxAcceptedError = maxAcceptedError;
			
			// Overwrites the stored average minimum with the smallest nonzero cell of copiaDati,
			// line and ladder columns included, so any later sample-size call builds its ladder
			// from this value.
			_statistics.MintToGrahAverage = (int)_math.FindMinValue(copiaDati, true, 0);

			result.MeansCharData = copiaDati;
			result.StandardDeviationCharData = deviazione;

			return result;
		}

	}
}
