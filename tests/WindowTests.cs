/*
 * Opens the real window through TestWindow and checks how its preset list and option lists behave.
 * Covered are creating, cloning, editing, deleting, saving and opening presets, restoring
 * remembered presets at start-up, and fitting a loaded preset to this machine's DirectX and
 * display modes. Registry values set by TestWindow.open carry over between windows and tests. One
 * test resets them in its finally block.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using uBenchmark;
using Xunit;

public class WindowTests {
	[Fact]
	public void Load_shows_builtin_presets_and_fills_lists() {
		using (var w = TestWindow.open()) {
			// Built-in presets in their fixed order, with the first one selected.
			Assert.Equal(new[] { "RTX", "Extreme", "Ultra", "High", "Normal", "Low" }, w.presets().Items.Cast<object>().Select(p => p.ToString()));
			Assert.Equal(0, w.presets().SelectedIndex);
			Assert.Equal(new[] { "DirectX 11", "DirectX 12" }, w.control<ComboBox>("cbDirectX").Items.Cast<object>().Select(p => p.ToString()));
			var modes = w.control<ComboBox>("cbResolution").Items.Cast<params_resolution>().ToList();
			// The list is expected to hold eight display modes, ordered by area, with 1920 x 1080
			// selected.
			Assert.Equal(8, modes.Count);
			Assert.Equal(modes.OrderBy(m => m._res_val).Select(m => m.ToString()), modes.Select(m => m.ToString()));
			Assert.Equal("1920 x 1080", w.control<ComboBox>("cbResolution").SelectedItem.ToString());
			Assert.Equal(6, w.control<ComboBox>("cbSSAA").Items.Count);
			// RTX, the selected preset, shows ray tracing at High.
			Assert.Equal("High", w.control<ComboBox>("cbRtx").SelectedItem.ToString());
			Assert.Equal(3, w.control<ComboBox>("cbVSync").Items.Count);
			Assert.Single(w.control<ComboBox>("cbScene").Items);
		}
	}

	[Fact]
	public void New_and_clone_add_selected_unsaved_presets_that_can_be_deleted() {
		using (var w = TestWindow.open()) {
			w.control<Button>("btnNewPreset").PerformClick();
			// The six built-in presets plus the new one.
			Assert.Equal(7, w.presets().Items.Count);
			var made = w.selected();
			Assert.False(made.is_default());
			Assert.False(made._saved);
			Assert.True(w.control<Button>("btnSavePreset").Enabled);
			w.select("Ultra");
			var ultra = w.selected();
			w.control<Button>("btnClonePreset").PerformClick();
			var copy = w.selected();
			Assert.NotSame(ultra, copy);
			Assert.NotEqual(ultra._name, copy._name);
			// Skip(1) drops the name= line, so the clone matches Ultra in every other value.
			Assert.Equal(ultra.mbcfg_lines().Skip(1), copy.mbcfg_lines().Skip(1));
			Assert.True(w.control<Button>("btnDeletePreset").Enabled);
			w.control<Button>("btnDeletePreset").PerformClick();
			Assert.DoesNotContain(copy, w.presets().Items.Cast<bench_params>());
			// Deleting the copy selects the new preset, which is listed just before it.
			Assert.Same(made, w.selected());
		}
	}

	[Fact]
	public void Edit_marks_only_a_non_default_preset_unsaved() {
		var file = Path.GetTempFileName();
		using (var w = TestWindow.open()) {
			w.select("RTX");
			// Switching the RTX preset to DirectX 11 is expected to set DLSS and ray tracing to
			// Off and disable both.
			w.control<ComboBox>("cbDirectX").SelectedIndex = 0;
			foreach (var off in new[] { w.control<ComboBox>("cbDlss"), w.control<ComboBox>("cbRtx") }) {
				Assert.Equal("Off", off.SelectedItem.ToString());
				Assert.False(off.Enabled);
			}
			w.select("Extreme");
			// A built-in preset can be neither saved nor deleted, and editing it does not enable
			// Save.
			Assert.False(w.control<Button>("btnSavePreset").Enabled);
			Assert.False(w.control<Button>("btnDeletePreset").Enabled);
			w.control<ComboBox>("cbQuality").SelectedIndex = 0;
			Assert.False(w.control<Button>("btnSavePreset").Enabled);
			// Ultra had the same SSAA as Extreme, and keeps it
			w.control<ComboBox>("cbSSAA").SelectedIndex = 0;
			w.select("Ultra");
			Assert.Equal("4x", w.control<ComboBox>("cbSSAA").SelectedItem.ToString());
			w.select("Extreme");
			Assert.Equal("Off", w.control<ComboBox>("cbSSAA").SelectedItem.ToString());

			w.control<Button>("btnClonePreset").PerformClick();
			var copy = w.selected();
			// save marks the copy saved, and reselecting it refreshes the Save button to disabled.
			Assert.True(copy.save(file));
			w.select("Low");
			w.select(copy._name);
			Assert.False(w.control<Button>("btnSavePreset").Enabled);
			// Changing the runs is written through to the preset, which clears _saved and enables
			// Save.
			w.control<NumericUpDown>("numRuns").Value = 5;
			Assert.False(copy._saved);
			Assert.Equal(5u, copy._runs);
			Assert.True(w.control<Button>("btnSavePreset").Enabled);
		}
	}

	[Fact]
	public void Save_writes_an_edited_preset_to_the_chosen_file() {
		// A GUID name gives a path that doesn't exist yet.
		var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".mbcfg");
		using (var w = TestWindow.open()) {
			w.control<Button>("btnNewPreset").PerformClick();
			w.control<NumericUpDown>("numRuns").Value = 4;
			// Types the path into the Save As dialog's name box and clicks Save.
			Assert.Equal(1, TestWindow.answering("Save", () => w.control<Button>("btnSavePreset").PerformClick(), "Save As", file));
			var written = new bench_params();
			Assert.True(written.load(file));
			Assert.NotEqual(0, written.op_Equality(w.selected()));
			Assert.Equal(4u, written._runs);
			Assert.False(w.control<Button>("btnSavePreset").Enabled);
		}
	}

	[Fact]
	public void Open_warns_of_an_equal_preset_replaces_one_of_the_same_name_and_adds_a_new_one() {
		var file = Path.GetTempFileName();
		using (var w = TestWindow.open()) {
			w.select("Ultra");
			w.control<Button>("btnClonePreset").PerformClick();
			var listed = w.selected();
			Assert.True(listed.save(file));
			// the file chosen in the Open dialog, and how many warnings were answered with answer
			Func<string, int> open = answer => TestWindow.answering(answer, () => TestWindow.answering("Open", () => w.control<Button>("btnOpenPreset").PerformClick(), "Open", file));
			var other = new bench_params();
			other.load(file);
			// other differs from the listed copy only in its runs; the file itself still holds the
			// copy.
			other._runs = 7;

			// The file equals a listed preset, so a warning answered OK adds nothing and leaves
			// the listed copy unchanged.
			Assert.Equal(1, open("OK"));
			Assert.Equal(7, w.presets().Items.Count);
			Assert.Equal(1u, listed._runs);

			// the copy shares Ultra's resolution until the replace gives it the file's
			var smallest = (params_resolution)w.control<ComboBox>("cbResolution").Items[0];
			other._resolution = new params_resolution(smallest._res_width, smallest._res_height, 0);
			Assert.True(other.save(file));
			// Same name but different values: Yes replaces the listed copy's values with the
			// file's, and the count stays at seven.
			Assert.Equal(1, open("Yes"));
			Assert.Equal(7, w.presets().Items.Count);
			Assert.NotEqual(0, listed.op_Equality(other));
			w.select("Ultra");
			Assert.Equal("1920 x 1080", w.control<ComboBox>("cbResolution").SelectedItem.ToString());

			other._name = "Opened";
			Assert.True(other.save(file));
			// A new name is added without any box and becomes the selected preset.
			Assert.Equal(0, open("Yes"));
			Assert.Equal(8, w.presets().Items.Count);
			Assert.Equal("Opened", w.selected()._name);
			Assert.Equal(7u, w.selected()._runs);
		}
	}

	[Fact]
	public void Remembered_presets_come_back_at_the_next_start() {
		var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".mbcfg");
		// An empty remembered list, so only this test's preset comes back.
		Microsoft.Win32.Registry.SetValue(TestWindow.registry_key, "Presets", new string[0]);
		try {
			using (var w = TestWindow.open(load_last: true)) {
				w.control<Button>("btnNewPreset").PerformClick();
				w.selected()._quality = 3;
				Assert.True(w.selected().save(file));
				// Closing the first window is what lets the second one find the new preset among
				// the remembered ones.
				w.Close();
			}
			using (var w = TestWindow.open(load_last: true)) {
				Assert.True(w.control<CheckBox>("chkLoadLast").Checked);
				var back = w.presets().Items.Cast<bench_params>().Last();
				Assert.Equal(file, back.file_name());
				Assert.Equal(3u, back._quality);
			}
			File.Delete(file);
			using (var w = TestWindow.open(load_last: true))
				Assert.Equal(6, w.presets().Items.Count);
		} finally {
			// Reopening with the defaults turns LoadLast off again for later tests.
			TestWindow.open().Dispose();
		}
	}

	[Fact]
	public void Loaded_preset_is_fitted_to_this_machine() {
		using (var w = TestWindow.open()) {
			// DirectX value 4 is fitted to 3, DirectX 12.
			var b = new bench_params("Far", new params_base { _res_val = 4, _res_index = 2 });
			b._resolution = new params_resolution(1280, 720, 7);
			b._saved = true;
			TestWindow.call(typeof(benchmark_window), w, "check_supported_api_and_resolutions", b);
			Assert.Equal(3u, b._dx_api._res_val);
			// 1280 x 720 keeps its size but takes index 2, its place in this machine's list; the
			// fitted preset counts as unsaved.
			Assert.Equal(2u, b._resolution._res_index);
			Assert.False(b._saved);

			b._resolution = new params_resolution(1234, 567, 0);
			TestWindow.call(typeof(benchmark_window), w, "check_supported_api_and_resolutions", b);
			// A mode not in the list is replaced by 2560 x 1440, the last of the eight modes at
			// index 7.
			Assert.Equal("2560 x 1440", b._resolution.ToString());
			Assert.Equal(7u, b._resolution._res_index);
		}
	}
}
