/*
 * Holds what Valletor computes from: the value array Data, whose slot 0 is skipped, its count
 * DataLenght, and UpperLimit, which Valletor uses as the number of resampled columns in each
 * chart.
 */
namespace Valletor.Core{
	public class DataInput: IDataInput{

		private JMath _math = null;
		private string _inputFileName = "";
		private double[] _data = null;
		private int _dataLenght = 0;
		
	   
		public string InputFileName{get{return _inputFileName;}
			set{_inputFileName=value;}}
		
	    public double[] Data
    	{
        	get { return _data; }
	        set 
    	    { 
        	    _data = value;
            	// Setting Data also resets DataLenght to the values from index 1; setting it to null throws.
            	_dataLenght = value.Length - 1;
        	}
    	}
	    /// <summary>
	    /// DataLenght can be set apart from Data, but Valletor reads Data up to index DataLenght,
	    /// so it must not exceed Data.Length - 1.
	    /// </summary>
	    public int DataLenght{get{return _dataLenght;}set{_dataLenght = value;}}
    	
		

		private int _upperLimit = 0;
		public int UpperLimit{get{ return _upperLimit; } set{_upperLimit = value; } }

	    public DataInput()
        {
            _math = new JMath();
        }
	}
}
