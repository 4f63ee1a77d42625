// Stand-in for the game, which is not here: its benchmark mode only. It takes from its command line
// where to leave the two files and the preset (its .mbcfg lines); for each run it draws a few
// hundred frames of a CPU workload whose size follows the preset's resolution and quality, times
// every frame, then writes the frame times in microseconds (one line per run) and the parameters
// it ran with, and exits.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;

internal static class bench_game {
	private const int frames = 300;
	// what the frames computed, kept so that the work is done
	private static double picture;

	// bench_game.exe -benchmark <results file> <parameters file> <key=value>...
	private static int Main(string[] args) {
		if (args.Length < 3 || args[0] != "-benchmark")
			return 1;
		var preset = new Dictionary<string, string>();
		for (var i = 3; i < args.Length; i++) {
			var at = args[i].IndexOf('=');
			if (at > 0)
				preset[args[i].Substring(0, at)] = args[i].Substring(at + 1);
		}
		var size = preset["resolution"].Split(',');
		var pixels = long.Parse(size[0]) * long.Parse(size[1]) * (long.Parse(preset["quality"]) + 1) / 16;
		var results = new StringBuilder();
		var clock = new Stopwatch();
		for (var run = 0; run < int.Parse(preset["runs"]); run++) {
			for (var frame = 0; frame < frames; frame++) {
				clock.Restart();
				draw(pixels, frame);
				results.Append(Math.Max(1L, clock.ElapsedTicks * 1000000L / Stopwatch.Frequency));
				results.Append(frame + 1 < frames ? " " : "\n");
			}
		}
		write(args[2], string.Join("\n", args, 3, args.Length - 3) + "\n");
		write(args[1], results.ToString());
		return 0;
	}

	// shades each pixel of one frame
	private static void draw(long pixels, int frame) {
		for (var p = 0L; p < pixels; p++)
			picture += Math.Sqrt((p ^ frame) & 1023);
	}

	// written beside and moved in place, so that the launcher never reads half a file
	private static void write(string path, string text) {
		File.WriteAllText(path + ".tmp", text);
		File.Delete(path);
		File.Move(path + ".tmp", path);
	}
}
