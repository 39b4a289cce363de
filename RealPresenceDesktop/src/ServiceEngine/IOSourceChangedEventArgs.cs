/*
 * Event data carrying a sources string array, stored by reference exactly as the constructor
 * receives it.
 */
using System;

namespace RealPresenceDesktop.ServiceEngine
{
	public class IOSourceChangedEventArgs : EventArgs
	{
		private string[] newSources;

		public IOSourceChangedEventArgs(string[] sources)
		{
			NewSources = sources;
		}

		public string[] NewSources
		{
			get
			{
				return newSources;
			}

			// Only the constructor assigns this, though receivers can still change the array's
			// elements.
			private set
			{
				newSources = value;
			}
		}
	}
}
