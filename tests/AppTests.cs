/*******************************************************************************/
/* Runs App.Main as the program runs it, on the simulated bench of a file that */
/* each test writes, and checks what it prints.                               */
/*******************************************************************************/
using System;
using System.IO;
using Xunit;

public class AppTests
{
	const string Done = "Done - Press Enter to Exit";

	static string Run(string benchPath, string bench)
	{
		if (bench != null)
			File.WriteAllText(benchPath, bench);
		var output = new StringWriter();
		Console.SetOut(output);
		Console.SetIn(new StringReader(Environment.NewLine));
		Environment.SetEnvironmentVariable("BENCH", benchPath);
		App.Main(new string[0]);
		File.Delete(benchPath);
		return output.ToString().TrimEnd();
	}

	[Fact]
	public void Main_PrintsEveryMeasurementFromTheBench()
	{
		string output = Run(Path.GetTempFileName(),
			"# test bench\n3019 volts 1.25 hertz 50\n3041 amps 0.002\n3005 ohms 4700\n3025 ohms 4700\n3911\n3922\n3931\n");

		Assert.Contains("Model:       34410A", output);
		Assert.Contains($"Raw DC Volts measurement: {1.25} Volts", output);
		Assert.Contains("DC Volts measurement after Null operation: 0 Volts", output);
		Assert.Contains($"DC Current measurement: {0.002} Amps", output);
		Assert.Contains("Frequency measurement: 50 Hz", output);
		Assert.Contains("2-Wire Resistance measurement: 4700 Ohms", output);
		Assert.Contains("4-Wire Resistance measurement: 4700 Ohms", output);
		// 4.7 kOhm on a 10 kOhm thermistor with B = 3950 K is 43.02 degrees C
		string temperature = output.Split("Thermistor measurement: ")[1].Split(' ')[0];
		Assert.Equal(43.02, double.Parse(temperature), 2);
		Assert.EndsWith(Done, output);
		// No switch channel is left closed when the sequence ends
		Assert.Empty(Bench.Closed);
	}

	[Fact]
	public void Main_DriverErrorEndsTheSequenceAndBothSessionsStillClose()
	{
		// No channel 3041: routing the current is an instrument error
		string output = Run(Path.GetTempFileName(), "3019 volts 1\n3005 ohms 100\n3025 ohms 100\n3911\n3922\n3931\n");
		Assert.Contains("DC Volts measurement after Null operation: 0 Volts", output);
		Assert.Contains("channel 3041 is not on the bench", output);
		Assert.DoesNotContain("DC Current measurement", output);
		Assert.DoesNotContain("Thermistor measurement", output);
		Assert.EndsWith(Done, output);

		// A bench file that is not there fails Initialize
		string missing = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
		output = Run(missing, null);
		Assert.DoesNotContain("Driver Initialized", output);
		Assert.Contains(missing, output);
		Assert.EndsWith(Done, output);
	}
}
