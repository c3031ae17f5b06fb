/*******************************************************************************/
/* Stand-in for the 34410A multimeter's IVI-COM driver, which cannot be had    */
/* here. It holds only what App.cs calls and simulates the instrument: every   */
/* reading is taken from what the closed switch channels carry on the Bench.   */
/*******************************************************************************/
using System;
using System.Linq;

namespace Agilent.Agilent34410.Interop
{
	public enum Agilent34410TriggerSourceEnum { Agilent34410TriggerSourceImmediate }

	public enum Agilent34410MeasurementFunctionEnum
	{
		Agilent34410MeasurementFunctionVoltageDC,
		Agilent34410MeasurementFunctionCurrentDC,
		Agilent34410MeasurementFunctionFrequency,
		Agilent34410MeasurementFunction2WireResistance,
		Agilent34410MeasurementFunction4WireResistance
	}

	public enum Agilent34410ThermistorTypeEnum { Agilent34410ThermistorType10kOhm }

	public enum Agilent34410ResolutionEnum { Agilent34410Resolution5_5 }

	public class Agilent34410Class
	{
		internal bool open;

		public Agilent34410Identity Identity { get; } = new Agilent34410Identity();
		public Agilent34410Trigger Trigger { get; } = new Agilent34410Trigger();
		public Agilent34410Measurement Measurement { get; }
		public Agilent34410Voltage Voltage { get; } = new Agilent34410Voltage();
		public Agilent34410Current Current { get; } = new Agilent34410Current();
		public Agilent34410Frequency Frequency { get; } = new Agilent34410Frequency();
		public Agilent34410Range Resistance { get; } = new Agilent34410Range();
		public Agilent34410Range FResistance { get; } = new Agilent34410Range();
		public Agilent34410Temperature Temperature { get; }

		public Agilent34410Class()
		{
			Measurement = new Agilent34410Measurement(this);
			Temperature = new Agilent34410Temperature(this);
		}

		/// <summary>
		/// This stub ignores resourceName, idQuery and reset and reaches no instrument, unlike the
		/// real driver, which opens a session to the named resource.
		/// </summary>
		public void Initialize(string resourceName, bool idQuery, bool reset, string optionString)
		{
			Bench.Start(optionString);
			open = true;
		}

		public void Close()
		{
			open = false;
		}
	}

	public class Agilent34410Identity
	{
		/// <summary>
		/// These identity values are fixed strings, where the real driver reports those of the
		/// connected instrument.
		/// </summary>
		public string Revision => "0.1";
		public string Vendor => "Simulated stand-in";
		public string Description => "Stand-in for the 34410A driver, simulating the instrument";
		public string InstrumentModel => "34410A";
		public string InstrumentFirmwareRevision => "none (simulated)";
	}

	public class Agilent34410Trigger
	{
		public Agilent34410TriggerSourceEnum TriggerSource { get; set; }
		public int TriggerCount { get; set; } = 1;
		public int SampleCount { get; set; } = 1;
	}

	public class Agilent34410Range
	{
		public double Range { get; set; }
	}

	public class Agilent34410DCVoltage : Agilent34410Range
	{
		public double NullValue { get; set; }
		public bool NullState { get; set; }
	}

	public class Agilent34410Voltage
	{
		public Agilent34410DCVoltage DCVoltage { get; } = new Agilent34410DCVoltage();
	}

	public class Agilent34410Current
	{
		public Agilent34410Range DCCurrent { get; } = new Agilent34410Range();
	}

	public class Agilent34410Frequency
	{
		public double Aperture { get; set; }
	}

	public class Agilent34410Measurement
	{
		readonly Agilent34410Class dmm;

		internal Agilent34410Measurement(Agilent34410Class dmm)
		{
			this.dmm = dmm;
		}

		public Agilent34410MeasurementFunctionEnum MeasurementFunction { get; set; }

		/// <summary>
		/// Takes TriggerCount x SampleCount readings of the selected function.
		/// </summary>
		public double[] Read()
		{
			Bench.Check(dmm.open);
			double reading;
			switch (MeasurementFunction)
			{
				case Agilent34410MeasurementFunctionEnum.Agilent34410MeasurementFunctionVoltageDC:
					var dcv = dmm.Voltage.DCVoltage;
					reading = (Bench.Carried("volts") ?? 0) - (dcv.NullState ? dcv.NullValue : 0);
					break;
				case Agilent34410MeasurementFunctionEnum.Agilent34410MeasurementFunctionCurrentDC:
					reading = Bench.Carried("amps") ?? 0;
					break;
				case Agilent34410MeasurementFunctionEnum.Agilent34410MeasurementFunctionFrequency:
					reading = Bench.Carried("hertz") ?? 0;
					break;
				default:
					reading = Agilent34410Temperature.Ohms();
					break;
			}
			// Every reading in the array is the same value, where a real instrument takes each
			// sample separately.
			return Enumerable.Repeat(reading, dmm.Trigger.TriggerCount * dmm.Trigger.SampleCount).ToArray();
		}
	}

	public class Agilent34410Temperature
	{
		public Agilent34410Thermistor Thermistor { get; }

		internal Agilent34410Temperature(Agilent34410Class dmm)
		{
			Thermistor = new Agilent34410Thermistor(dmm);
		}

		// An open circuit reads the overload value
		internal static double Ohms() => Bench.Carried("ohms") ?? 9.9E+37;
	}

	public class Agilent34410Thermistor
	{
		readonly Agilent34410Class dmm;
		Agilent34410ResolutionEnum resolution;

		internal Agilent34410Thermistor(Agilent34410Class dmm)
		{
			this.dmm = dmm;
		}

		/// <summary>
		/// Degrees C of a 10 kOhm thermistor (10 kOhm at 25 C, B = 3950 K) by the beta equation.
		/// </summary>
		public double Measure(Agilent34410ThermistorTypeEnum type, Agilent34410ResolutionEnum resolution)
		{
			Bench.Check(dmm.open);
			this.resolution = resolution;
			// Here the type and resolution arguments leave the result unchanged, and one fixed
			// beta model is always used.
			return 1 / (1 / 298.15 + Math.Log(Agilent34410Temperature.Ohms() / 10000) / 3950) - 273.15;
		}
	}
}
