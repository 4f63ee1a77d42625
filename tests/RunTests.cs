using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using uBenchmark;
using Xunit;

public class RunTests {
	// a documents folder of the test's own, where the stand-in shell folder function points
	private static string documents() {
		// A new GUID folder each time keeps exactly one Benchmark Results subfolder per test,
		// which lets the tests use Single() on it.
		var dir = Path.Combine(Path.GetTempPath(), "documents " + Guid.NewGuid());
		Environment.SetEnvironmentVariable("XDG_DOCUMENTS_DIR", dir);
		return dir;
	}

	private static void keep_only(benchmark_window w, params string[] names) {
		// ToList copies the unwanted presets first, so Items is not changed while it is still
		// being enumerated.
		foreach (var p in w.presets().Items.Cast<bench_params>().Where(p => !names.Contains(p._name)).ToList())
			w.presets().Items.Remove(p);
		w.presets().SelectedIndex = 0;
	}

	private static float[] report_figures(string html, string preset) {
		// Searching from the preset's own heading makes the first FPS line after it that preset's;
		// the returned figures are average, minimum and maximum.
		var at = html.IndexOf("<big>" + preset + "</big>");
		Assert.True(at > 0, preset + " is not in the report");
		var m = Regex.Match(html.Substring(at), "Average FPS: ([0-9.]+); Minimum FPS: ([0-9.]+); Maximum FPS: ([0-9.]+)");
		Assert.True(m.Success);
		return new[] { 1, 2, 3 }.Select(g => float.Parse(m.Groups[g].Value, CultureInfo.InvariantCulture)).ToArray();
	}

	private static float[] csv_fps(string file) {
		// Skips the header line and takes the second column, the FPS.
		return File.ReadAllLines(file).Skip(1).Select(l => float.Parse(l.Split(',')[1], CultureInfo.InvariantCulture)).ToArray();
	}

	[Fact]
	public void Run_writes_csv_graph_and_report_of_the_selected_preset() {
		var docs = documents();
		using (var w = TestWindow.open()) {
			w.select("Low");
			w.control<Button>("btnRun").PerformClick();
			Assert.True(w.Enabled);
		}
		var results = Directory.GetDirectories(Path.Combine(docs, "Benchmark Results")).Single();
		Assert.Equal(new[] { "results_Low" }, Directory.GetDirectories(results).Select(Path.GetFileName));
		var csv = Path.Combine(results, "results_Low", "run_1", "res_csv.csv");
		Assert.Equal(300 - 50 + 1, File.ReadAllLines(csv).Length);
		Assert.Contains("traceFillGroupNode", File.ReadAllText(Path.Combine(results, "results_Low", "run_1", "res_svg.svg")));
		Assert.True(File.Exists(Path.Combine(results, "report_background.jpg")));
		var html = File.ReadAllText(Path.Combine(results, "report.html"));
		Assert.Contains("src=\"results_Low/run_1/res_svg.svg\"", html);
		var figures = report_figures(html, "Low");
		var fps = csv_fps(csv);
		Assert.InRange(figures[0], fps.Min(), fps.Max());
		Assert.True(figures[1] <= figures[0] && figures[0] <= figures[2]);
	}

	[Fact]
	public void Run_all_runs_every_listed_preset_and_one_alone_without_asking() {
		var docs = documents();
		using (var w = TestWindow.open()) {
			keep_only(w, "Normal", "Low");
			// The first remaining item is Normal, because the built-in order lists it before Low;
			// two runs make run_2 exist.
			w.presets().Items.Cast<bench_params>().First()._runs = 2;
			// Run all with two presets asks one Warning box, which is answered Yes.
			Assert.Equal(1, TestWindow.answering("Yes", () => w.control<Button>("btnRunAll").PerformClick()));
		}
		var results = Directory.GetDirectories(Path.Combine(docs, "Benchmark Results")).Single();
		Assert.True(File.Exists(Path.Combine(results, "results_Normal", "run_2", "res_svg.svg")));
		Assert.True(File.Exists(Path.Combine(results, "results_Low", "run_1", "res_csv.csv")));
		var html = File.ReadAllText(Path.Combine(results, "report.html"));
		report_figures(html, "Normal");
		report_figures(html, "Low");
		Assert.Contains("results_Normal/run_2/res_svg.svg", html);

		docs = documents();
		using (var w = TestWindow.open()) {
			keep_only(w, "Low");
			// With only Low listed, Run all is expected to run without any box, so no box is
			// answered.
			Assert.Equal(0, TestWindow.answering("No", () => w.control<Button>("btnRunAll").PerformClick()));
		}
		Assert.Single(Directory.GetDirectories(Path.Combine(docs, "Benchmark Results")));
	}

	// whether a game the stand-in started (mono bench_game.exe) is running
	private static bool game_running() {
		foreach (var process in Directory.GetDirectories("/proc")) {
			try {
				// A process may end or be unreadable between listing and reading; such entries are
				// skipped.
				if (File.ReadAllText(Path.Combine(process, "cmdline")).Contains("bench_game.exe"))
					return true;
			} catch (Exception) {
			}
		}
		return false;
	}

	[Fact]
	public void Ok_in_the_wait_box_ends_the_game_and_the_rest_of_the_list() {
		var docs = documents();
		using (var w = TestWindow.open()) {
			keep_only(w, "Normal", "Low");
			// Twenty runs keep the game busy long enough for the wait box to appear.
			w.presets().Items.Cast<bench_params>().First()._runs = 20;
			// The outer answering clicks OK on the wait box, and the inner one answers the Run all
			// warning with Yes; one wait box answered means Low never started.
			var stops = TestWindow.answering("OK", () => Assert.Equal(1, TestWindow.answering("Yes", () => w.control<Button>("btnRunAll").PerformClick())), "Benchmark. Please Wait");
			Assert.Equal(1, stops);
		}
		Assert.False(game_running());
		// the game was ended before it could leave its results
		Assert.False(File.Exists(Path.Combine(Path.GetTempPath(), "benchmark_results.txt")));
		Assert.False(Directory.Exists(Path.Combine(docs, "Benchmark Results")));
	}

	[Fact]
	public void Percentile_clamps_to_1_and_99_percent_and_averages_the_trimmed_samples() {
		var res = new percentile_helper { _res_vec = Enumerable.Range(1, 100).Reverse().Select(v => (uint)v).ToList() };
		// Invoke writes a by-reference argument back into args, which is where the filled struct
		// is read from.
		var args = new object[] { res };
		TestWindow.call(typeof(benchmark_window), null, "prepare_res_percentile", args);
		res = (percentile_helper)args[0];
		Assert.Equal(2u, res._time_min);
		Assert.Equal(100u, res._time_max);
		Assert.Equal(50u, res._time_avg);
		// too few samples to trim: all of them are averaged
		args = new object[] { new percentile_helper { _res_vec = Enumerable.Range(1, 50).Select(v => (uint)v).ToList() } };
		TestWindow.call(typeof(benchmark_window), null, "prepare_res_percentile", args);
		Assert.Equal(25u, ((percentile_helper)args[0])._time_avg);
		// An empty list is expected to throw; call rethrows the inner exception so Assert.Throws
		// sees its real type.
		Assert.Throws<ArgumentOutOfRangeException>(() => TestWindow.call(typeof(benchmark_window), null, "prepare_res_percentile", new object[] { new percentile_helper { _res_vec = new List<uint>() } }));
	}

	private static unsafe string[] svg_and_csv(int frames, string dir) {
		var file = Path.GetTempFileName();
		// Every frame takes 10000 µs, so each frame is 100 FPS, all on one line, which gives one
		// run.
		File.WriteAllText(file, string.Join(" ", Enumerable.Repeat("10000", frames)));
		var m = new benchmark_results_m();
		Assert.True(m.load(file));
		benchmarks_results br;
		// br lives on the stack, but ToBenchmarksResults allocates one native block for its runs,
		// which is freed right after the call.
		Assert.True(m.ToBenchmarksResults(&br));
		// frames / 100 is the run's length in seconds at 10 ms per frame; 200 is the top of the
		// FPS scale.
		TestWindow.call(typeof(benchmark_window), null, "create_svg_and_csv", new bench_params(), (IntPtr)(&br), dir, 200u, frames / 100.0f, 0u);
		System.Runtime.InteropServices.Marshal.FreeHGlobal((IntPtr)br._runs);
		var svg = new System.Xml.XmlDocument();
		svg.Load(Path.Combine(dir, "res_svg.svg"));
		// Returns the CSV text and the path data of the first child of the trace group.
		return new[] { File.ReadAllText(Path.Combine(dir, "res_csv.csv")), svg.SelectSingleNode("//*[@id='traceGroupNode']/*").Attributes["d"].Value };
	}

	[Fact]
	public void Svg_and_csv_have_a_trace_only_past_75_frames_on_one_height_scale() {
		var dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
		Directory.CreateDirectory(dir);
		// 75 frames leave a header-only CSV and an empty path.
		var shortRun = svg_and_csv(75, dir);
		Assert.Equal("frame, fps, time\n", shortRun[0]);
		Assert.Equal(string.Empty, shortRun[1]);

		var longRun = svg_and_csv(100, dir);
		// 100 frames give the header, 50 rows, and the empty piece after the final newline: 52
		// pieces.
		Assert.Equal(52, longRun[0].Split('\n').Length);
		Assert.StartsWith("frame, fps, time\n0, 100, 0\n1, 100, 0.01\n", longRun[0]);
		// 100 FPS on a 200 FPS scale is half way up the 2260 high plot, whose bottom is 2720
		Assert.StartsWith(" M 400 1590 L ", longRun[1]);
		// Substring(14) skips " M 400 1590 L ", so a later point must also sit at height 1590,
		// which is a flat line for a constant frame time.
		Assert.Contains(" 1590 ", longRun[1].Substring(14));
	}

	[Fact]
	public void Broken_results_file_does_not_load() {
		var m = new benchmark_results_m();
		var file = Path.GetTempFileName();
		// A new temporary file is empty, so no run is read.
		Assert.False(m.load(file));
		File.WriteAllText(file, "100 200 300\n");
		Assert.True(m.load(file));
		File.WriteAllText(file, "100 2x0 300\n");
		Assert.False(m.load(file));
		// The blank line is a run without frames.
		File.WriteAllText(file, "100 200\n\n300\n");
		Assert.False(m.load(file));
		Assert.False(m.load(file + ".gone"));
	}
}
