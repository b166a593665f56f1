/*
 * Represents a body temperature reading in degrees Celsius, stored in the inherited attribute
 * dictionary and charted as one value; a temperature that was never set reads as 0.
 */
using SQLite;
using Newtonsoft.Json;

namespace galratro.domain
{
	public class BodyTemperature : MeasureValue
	{
		public const string UNIT = "℃";

		public double temperature 
		{
			get{ return dbl("temperature");}
			set{dbl ("temperature", value);}
		}

		public override string type {
			get {
				return BODY_TEMPERATURE;
			}
		}

		public override string unit {
			get {
				return UNIT;
			}
		}

		protected override double[] rawValues(){
			return new double[]{temperature};
		} 
	}
}
