/*******************************************************************************/
/* This example demonstrates using the Agilent 34410A attached to a 34980A      */
/* multimeter switch mainframe to measure DC Volts, DC Current,  Frequency,    */
/* 2-Wire Ohms, 4-Wire Ohms and Temperature. Measurements are made sequentially*/
/* in the order shown in Main. The 34980A closes switch channels to            */
/* drive the function generator into the 34410A.                               */
/*                                                                             */
/* This example also demonstrates the Null feature of the 34410A.              */
/* The Null feature subtracts a null value from the reading, and displays the  */
/* result. This is useful for making relative measurements on circuits.        */
/*                                                                             */
/* The Query Instrument Status feature is also used in this example.           */
/* The feature checks the instrument for errors after reads or writes  to the  */
/* instrument. Turning the feature on can slow the performance of the driver.  */
/*                                                                             */
/* To run this example the resource strings passed to Initialize must refer    */
/* to the physical resources for the devices.                                  */
/*                                                                             */
/*******************************************************************************/
using System;
using Agilent.Agilent34410.Interop;
using Agilent.Agilent34980A.Interop;

public class App
{
	/// <summary>
	/// IVI-COM drivers are COM objects, so the main thread is marked single-threaded apartment.
	/// </summary>
	[STAThread]
	public static void Main(string[] args)
	{
		// Simulate=true runs both drivers without hardware. QueryInstrStatus=true makes the driver
		// check the instrument for errors after each read or write, which can slow it down.
		string options = "Cache=true, InterchangeCheck=false, QueryInstrStatus=" +
		"true, RangeCheck=true, RecordCoercions=false, Simulate=true";

		//
		//Create driver instances
		//
		Agilent34410Class DMM   = new Agilent34410Class();
		Agilent34980AClass MUX  = new Agilent34980AClass();

		//////////////
		// Initialize
		//////////////
		try
		{
			DMM.Initialize("TCPIP0::dmm1.lab.example::inst0::INSTR",   false, false, options);
			MUX.Initialize("TCPIP0::203.0.113.206::inst0::INSTR", false, false, options);
			Console.WriteLine("  Driver Initialized");

			//Make Instrument Identification Queries
			string driverRevision        = DMM.Identity.Revision;
			string  driverVendor         = DMM.Identity.Vendor;
			string  driverDescription    = DMM.Identity.Description;
			string  instrumentModel      = DMM.Identity.InstrumentModel;
			string  instrumentFWRevision = DMM.Identity.InstrumentFirmwareRevision;

			Console.WriteLine("Revision:    {0}",   driverRevision);
			Console.WriteLine("Vendor:      {0}",   driverVendor);
			Console.WriteLine("Description: {0}",   driverDescription);
			Console.WriteLine("Model:       {0}",   instrumentModel);
			Console.WriteLine("FirmwareRev: {0}\n", instrumentFWRevision);
			
			//Set Trigger Parameters
			DMM.Trigger.TriggerSource = Agilent34410TriggerSourceEnum.Agilent34410TriggerSourceImmediate;
			// One trigger with one sample means each Read returns a single reading. That is why
			// only reading[0] is used after every read.
			DMM.Trigger.TriggerCount  = 1;
			DMM.Trigger.SampleCount   = 1;

			//
			//Close channels on MUX to route Function Generator signal to 34410A
			//
			MUX.Route.Close("3019,3911");


			///////////////////////////////
			//Configure and Read DC Volts
			/////////////////////////////////
			//Set Measurement Function
			DMM.Measurement.MeasurementFunction = Agilent34410MeasurementFunctionEnum.Agilent34410MeasurementFunctionVoltageDC;
    
			//Set Range
			DMM.Voltage.DCVoltage.Range=10;
    
			//Read
			double[] reading = DMM.Measurement.Read();
    
			double measurement;
			// Read returns an array of readings, and with SampleCount of 1 only the first element
			// is present.
			measurement = reading[0];
			Console.WriteLine("Raw DC Volts measurement: " + measurement + " Volts");

			//////////////////////////////
			// Use Null Operation 
			//////////////////////////////
			//Set NullValue & NullState
			DMM.Voltage.DCVoltage.NullValue=measurement;
			// NullValue must be set before NullState is enabled, so the second read is taken
			// relative to the first reading. With a stable source it should come back near zero,
			// for example a raw 2.500 V followed by a nulled 0.001 V.
			DMM.Voltage.DCVoltage.NullState=true;

			//Read again
			double[] reading2 = DMM.Measurement.Read();

			double measurement2;
			measurement2 = reading2[0];			
			Console.WriteLine("DC Volts measurement after Null operation: " + measurement2 + " Volts");
			double error;
			// This holds the size of the leftover offset after nulling. Its sign is dropped, so a
			// nulled reading of -0.001 V gives 0.001.
			error = Math.Abs(measurement2);
			
			//Stop using Null
			DMM.Voltage.DCVoltage.NullState=false;
		
			//
			//Close channels on MUX to route Function Generator signal to 34410A
			//
			MUX.Route.Open("3019,3911");
			// The previous route is opened before the next one is closed. That way the generator
			// is never connected to two paths on the DMM at once.
			MUX.Route.Close("3041,3931");
		
			////////////////////////////////////
			//Configure and Read DC Current
			////////////////////////////////////
			//Set Measurement Function
			DMM.Measurement.MeasurementFunction = Agilent34410MeasurementFunctionEnum.Agilent34410MeasurementFunctionCurrentDC;
    
			//Set Range
			DMM.Current.DCCurrent.Range=0.1;
    
			//Read
			reading = DMM.Measurement.Read();
			Console.WriteLine("DC Current measurement: " + reading[0] + " Amps");
			
			//
			//Close channels on MUX to route Function Generator signal to 34410A
			//
			MUX.Route.Open("3041,3931");
			MUX.Route.Close("3019,3911");

			/////////////////////////////////
			//Configure and Read Frequency
			/////////////////////////////////
			//Set Measurement Function
			DMM.Measurement.MeasurementFunction = Agilent34410MeasurementFunctionEnum.Agilent34410MeasurementFunctionFrequency;
    
			//Leave Range set to default
			//Set Aperture
			DMM.Frequency.Aperture = 0.100;
    
			//Read
			reading = DMM.Measurement.Read();
			Console.WriteLine("Frequency measurement: " + reading[0] + " Hz");

			//
			//Close channels on MUX to route Function Generator signal to 34410A
			//
			MUX.Route.Open("3019,3911");
			MUX.Route.Close("3005,3911");

			/////////////////////////////////
			//Configure and Read 2-Wire Ohms
			/////////////////////////////////
			//Set Measurement Function
			DMM.Measurement.MeasurementFunction = Agilent34410MeasurementFunctionEnum.Agilent34410MeasurementFunction2WireResistance;
    
			//Set Range
			DMM.Resistance.Range=10000;
    
			//Read
			reading = DMM.Measurement.Read();
			Console.WriteLine("2-Wire Resistance measurement: " + reading[0] + " Ohms");

			//
			//Close channels on MUX for 4 Wire Ohms
			//
			MUX.Route.Open("3005,3911");
			// Four-wire resistance needs a second pair of channels for the sense leads, so two
			// channels per bank are closed here instead of the single pair used for two-wire.
			MUX.Route.Close("3005,3025,3911,3922");

			/////////////////////////////////
			//Configure and Read 4-Wire Ohms
			/////////////////////////////////
			//Set Measurement Function
			DMM.Measurement.MeasurementFunction = Agilent34410MeasurementFunctionEnum.Agilent34410MeasurementFunction4WireResistance;

			//Set Range
			DMM.FResistance.Range=10000;
    
			//Read
			reading = DMM.Measurement.Read();
			Console.WriteLine("4-Wire Resistance measurement: " + reading[0] + " Ohms");

			//
			//Open channels related to ohms measurements to properly disconnect the
			//Function Generator signal from the 34410A
			//
			MUX.Route.Open("3005,3025,3911,3922");
			// Closing 3005,3911 again leaves the two-wire path to the DMM in place for the
			// thermistor reading, and it is opened once that reading is done.
			MUX.Route.Close("3005,3911");

			//////////////////////////
			//Read Temperature
			//////////////////////////
			double temperature = DMM.Temperature.Thermistor.Measure(
				Agilent34410ThermistorTypeEnum.Agilent34410ThermistorType10kOhm,
				Agilent34410ResolutionEnum.Agilent34410Resolution5_5);

			Console.WriteLine("10 KOhm Thermistor measurement: {0} degrees C",
				temperature);
			// The last route is opened so that no channel is left closed when the routine ends.
			MUX.Route.Open("3005,3911");
		}
      
		catch(Exception ex)
		{
			// Any driver or instrument error ends the whole sequence here, so the measurements
			// after the failing step are skipped. Cleanup still runs afterwards.
			Console.WriteLine(ex.Message);
		}

		//////////////
		// Cleanup
		/////////////
		DMM.Close();
		// Both sessions are closed even after an error. Close runs outside the try block, though,
		// so an Initialize failure still reaches it.
		MUX.Close();

		Console.WriteLine ("Done - Press Enter to Exit");
		Console.ReadLine ();
	}
}
