/*******************************************************************************/
/* Stand-in, not a driver: the simulated bench that the two driver stand-ins   */
/* share. It holds what is wired to each switch channel, read from a text      */
/* file, and which channels the switch has closed.                             */
/*******************************************************************************/
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

internal static class Bench
{
	// What each channel carries, quantity to value, in channel order
	internal static SortedDictionary<string, Dictionary<string, double>> Wiring = new(StringComparer.Ordinal);
	internal static HashSet<string> Closed = new();

	/// <summary>
	/// Checks an Initialize option string ("Key=value, ...") and returns QueryInstrStatus.
	/// No instrument can be reached here, so Simulate must be true.
	/// </summary>
	internal static bool Start(string options)
	{
		var set = options.Split(',').Select(o => o.Split('=')).ToDictionary(p => p[0].Trim(),
			p => p.Length > 1 && bool.TryParse(p[1].Trim(), out bool on) && on, StringComparer.OrdinalIgnoreCase);
		if (!set.GetValueOrDefault("Simulate"))
			throw new InvalidOperationException("No instrument can be reached here: Initialize needs Simulate=true");
		return set.GetValueOrDefault("QueryInstrStatus");
	}

	/// <summary>
	/// Reads the bench file that BENCH names, else bench.txt beside the program, with all channels open.
	/// </summary>
	internal static void Load()
	{
		string path = Environment.GetEnvironmentVariable("BENCH") ?? Path.Combine(AppContext.BaseDirectory, "bench.txt");
		var wiring = new SortedDictionary<string, Dictionary<string, double>>(StringComparer.Ordinal);
		foreach (string line in File.ReadAllLines(path))
		{
			string[] f = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (f.Length == 0 || f[0].StartsWith('#'))
				continue;
			var carries = new Dictionary<string, double>();
			for (int i = 1; i + 1 < f.Length; i += 2)
				carries[f[i]] = double.Parse(f[i + 1], CultureInfo.InvariantCulture);
			wiring[f[0]] = carries;
		}
		Wiring = wiring;
		Closed.Clear();
	}

	/// <summary>
	/// What the closed channels carry of a quantity; where several carry it (the source and sense
	/// leads of one resistor) the first gives it. Nothing wired gives null.
	/// </summary>
	internal static double? Carried(string quantity)
	{
		return Wiring.Where(w => Closed.Contains(w.Key) && w.Value.ContainsKey(quantity))
			.Select(w => (double?)w.Value[quantity]).FirstOrDefault();
	}

	internal static void Check(bool open)
	{
		if (!open)
			throw new InvalidOperationException("The driver session is not initialized");
	}
}
