using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using uBenchmark;

// The real window as a user meets it, and what the tests need to reach inside it.
internal static class TestWindow {
	internal static readonly string registry_key = (string)typeof(benchmark_window).GetField("registry_key", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);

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
	/// Clicks the button whose text is answer on every box or file dialog titled title that opens
	/// while action runs, after typing file into a file dialog's name box, and returns how many
	/// boxes were answered (one may be clicked again until it closes). A box without that button is
	/// closed unanswered.
	/// </summary>
	internal static int answering(string answer, Action action, string title = "Warning", string file = null) {
		var open_before = Application.OpenForms.Cast<Form>().ToList();
		var asked = new HashSet<Form>();
		using (var timer = new Timer { Interval = 200 }) {
			timer.Tick += (s, e) => {
				foreach (var box in Application.OpenForms.Cast<Form>().Where(f => f.Text == title && !open_before.Contains(f)).ToList()) {
					if (file != null)
						box.Controls.OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = file;
					var button = box.Controls.OfType<Button>().FirstOrDefault(b => b.Text.Replace("&", "") == answer);
					if (button == null) {
						box.Close();
						continue;
					}
					asked.Add(box);
					button.PerformClick();
				}
			};
			timer.Start();
			action();
		}
		return asked.Count;
	}
}
