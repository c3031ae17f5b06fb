/*******************************************************************************/
/* Stand-in for the 34980A switch mainframe's IVI-COM driver, which cannot be  */
/* had here. It holds only what App.cs calls and simulates the switch: it      */
/* opens and closes the channels of the Bench.                                 */
/*******************************************************************************/
using System;
using System.Linq;

namespace Agilent.Agilent34980A.Interop
{
	public class Agilent34980AClass
	{
		internal bool open;
		internal bool queryInstrStatus;

		public Agilent34980ARoute Route { get; }

		public Agilent34980AClass()
		{
			Route = new Agilent34980ARoute(this);
		}

		public void Initialize(string resourceName, bool idQuery, bool reset, string optionString)
		{
			queryInstrStatus = Bench.Start(optionString);
			Bench.Load();
			open = true;
		}

		public void Close()
		{
			open = false;
		}
	}

	public class Agilent34980ARoute
	{
		readonly Agilent34980AClass mux;

		internal Agilent34980ARoute(Agilent34980AClass mux)
		{
			this.mux = mux;
		}

		/// <summary>
		/// Closes each channel of a comma-separated list.
		/// </summary>
		public void Close(string channelList) => Switch(channelList, true);

		/// <summary>
		/// Opens each channel of a comma-separated list.
		/// </summary>
		public void Open(string channelList) => Switch(channelList, false);

		// A channel that the bench does not list is an instrument error, and the list is not switched
		void Switch(string channelList, bool close)
		{
			Bench.Check(mux.open);
			string[] channels = channelList.Split(',').Select(c => c.Trim()).ToArray();
			string missing = channels.FirstOrDefault(c => !Bench.Wiring.ContainsKey(c));
			if (missing != null)
			{
				if (mux.queryInstrStatus)
					throw new InvalidOperationException("Instrument error: channel " + missing + " is not on the bench");
				return;
			}
			foreach (string channel in channels)
			{
				if (close)
					Bench.Closed.Add(channel);
				else
					Bench.Closed.Remove(channel);
			}
		}
	}
}
