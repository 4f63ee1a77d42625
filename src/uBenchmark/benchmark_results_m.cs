namespace uBenchmark {
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;

/// <summary>
/// The frame times the game leaves in its results file: one line per run, the time of each frame
/// in microseconds, separated by spaces.
/// </summary>
public class benchmark_results_m {
	private List<uint[]> _runs = new List<uint[]>();

	/// <summary>
	/// False when the file is missing or holds no run, a run without frames or a value that is not
	/// a frame time.
	/// </summary>
	public bool load(string path) {
		try {
			var runs = new List<uint[]>();
			foreach (var line in System.IO.File.ReadAllLines(path))
				runs.Add(Array.ConvertAll(line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries), uint.Parse));
			this._runs = runs;
			return runs.Count > 0 && runs.TrueForAll(r => r.Length > 0);
		} catch (Exception ex) {
			Debug.WriteLine(ex.ToString());
			return false;
		}
	}

	/// <summary>
	/// Fills results with the loaded runs in one block of native memory (see benchmarks_results).
	/// </summary>
	unsafe public bool ToBenchmarksResults(benchmarks_results* results) {
		var frames = 0L;
		foreach (var run in this._runs)
			frames += run.Length;
		results->_runs = (benchmark_result*)Marshal.AllocHGlobal((IntPtr)(sizeof(benchmark_result) * this._runs.Count + sizeof(uint) * frames));
		results->_count = (ulong)this._runs.Count;
		var timing = (uint*)(results->_runs + this._runs.Count);
		for (var r = 0; r < this._runs.Count; r++) {
			results->_runs[r]._size = (ulong)this._runs[r].Length;
			results->_runs[r]._offset_of_timing = timing;
			foreach (var time in this._runs[r])
				*timing++ = time;
		}
		return true;
	}
}

/// <summary>
/// The frame times of one run in microseconds and the limits and average that
/// benchmark_window.prepare_res_percentile takes from them.
/// </summary>
public struct percentile_helper {
	public List<uint> _res_vec;
	public uint _time_max;
	public uint _time_min;
	public uint _time_avg;
}

/// <summary>
/// What Module1.thread_wait_for_exe waits with: the started game, the run's request to stop it,
/// and _is_finished, set to 1 once the game has ended.
/// </summary>
unsafe internal class thread_helper {
	public _PROCESS_INFORMATION* _proc_info;
	public bool* _is_stopped;
	public volatile int _is_finished;
}
}
