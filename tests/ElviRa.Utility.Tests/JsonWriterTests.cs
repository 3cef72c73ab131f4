/*
 * Checks that a UTC value at midnight is written with its time and a Z suffix, not as a bare date.
 */
using System;
using System.IO;
using Xunit;

namespace ElviRa.Utility.Tests {
	public class JsonWriterTests {
		[Fact]
		public void UtcMidnightKeepsItsTimeBeforeTheZone() {
			var output = new StringWriter();
			// Formatted and ExtensionsOn both stay false here, so the date is written as an ISO
			// string rather than a JavaScript constructor call.
			new JsonWriter(output).Write(new DateTime(2020, 1, 1, 0, 0, 0, DateTimeKind.Utc));
			Assert.Equal("\"2020-01-01T00:00:00.000Z\"", output.ToString());
		}
	}
}
