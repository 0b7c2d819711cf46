/*
 * Holds two DateTime values, both initialized to 100 ticks.
 */
using System;

namespace Primitives
{
	internal class TimestampPair
	{
		private DateTime first = new DateTime(100L);
		private DateTime second = new DateTime(100L);
		public TimestampPair()
		{
		}
	}
}
