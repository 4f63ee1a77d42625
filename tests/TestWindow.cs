using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using uBenchmark;

// The real window as a user meets it, and what the tests need to reach inside it.
internal static class TestWindow {
	internal const string registry_key = "HKEY_CURRENT_USER\\Software\\nortaTro\\Metro Exodus\\Benchmark";

	internal static benchmark_window open(bool load_last = false) {
		Registry.SetValue(registry_key, "LoadLast", load_last);
		Registry.SetValue(registry_key, "AutoSaveChanges", false);
		var w = new benchmark_window();
		w.Show();
		return w;
	}

	internal static T control<T>(this benchmark_window w, string name) where T : Control {
		return (T)w.Controls.Find(name, true)[0];
	}

	internal static ListBox presets(this benchmark_window w) {
		return w.control<ListBox>("lbPresets");
	}

	internal static bench_params selected(this benchmark_window w) {
		return (bench_params)w.presets().SelectedItem;
	}

	internal static void select(this benchmark_window w, string name) {
		w.presets().SelectedItem = w.presets().Items.Cast<bench_params>().First(p => p._name == name);
	}

	internal static object call(Type type, object target, string method, params object[] args) {
		try {
			return type.GetMethod(method, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance).Invoke(target, args);
		} catch (TargetInvocationException ex) {
			throw ex.InnerException;
		}
	}

	/// <summary>
	/// Clicks the button whose text is answer on every "Warning" box that opens while action runs,
	/// and returns how many there were.
	/// </summary>
	internal static int answering(string answer, Action action) {
		var asked = 0;
		using (var timer = new Timer { Interval = 200 }) {
			timer.Tick += (s, e) => {
				foreach (var box in Application.OpenForms.Cast<Form>().Where(f => f.Text == "Warning").ToList()) {
					asked++;
					box.Controls.OfType<Button>().First(b => b.Text.Replace("&", "") == answer).PerformClick();
				}
			};
			timer.Start();
			action();
		}
		return asked;
	}
}
