/*
 * Keeps a list of benchmark presets, lets the user edit the selected one, runs presets in the
 * game's benchmark mode and turns each run's frame times into a CSV file, an SVG graph and an HTML
 * report. Load fills the option lists from what the machine reports, adds the built-in presets and
 * may reload preset files named in the registry. Selecting a preset pushes its values into the
 * controls; each control's change handler writes the new value back and marks the preset unsaved
 * once _form_loaded is set. run_benchmark_list starts the game once per preset and waits on two
 * worker threads and a message-box thread that share the _is_wait_wnd_finished flag, then reads
 * the game's temporary files and builds the report. Closing saves or prompts for unsaved user
 * presets and stores their file names in the registry.
 */
namespace uBenchmark {
using System;
using System.Drawing;
using System.Diagnostics;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.Win32;
public partial class benchmark_window : Form {
	// <summary>
	// Variable needed for the Windows Forms designer.
	// </summary>
	private IContainer components;
	/// <summary>
	/// Disposes the designer's component container if it was created; Dispose(true) calls this
	/// before the base form is disposed.
	/// </summary>
	private void release_components() {
		var aa = components;
		if (!(aa is null))
			aa.Dispose();
	}

	/// <summary>
	/// The LoadLast, AutoSaveChanges and Presets values are read and written under this
	/// current-user key.
	/// </summary>
	private const string registry_key = "HKEY_CURRENT_USER\\Software\\nortaTro\\Metro Exodus\\Benchmark";

	// boolean whether to load the last presets on program startup
	private bool _load_last_preset;
	// boolean whether preset files should be saved automatically when unsaved changes exist
	private bool _save_changes_on_exit;
	/// <summary>
	/// Set only at the end of Load, so the control changes made while lists are filled and the
	/// first preset is shown do not mark presets unsaved.
	/// </summary>
	private bool _form_loaded;
	// boolean whether the window still needs to wait for the running process to finish
	private bool _is_wait_wnd_finished;
	// minimum and maximum api that we support
	private uint _top_api;
	/// <summary>
	/// Index into dx_names; Load sets it to 2, so DirectX 11 is the first entry of cbDirectX and
	/// update_params_access raises older values to it.
	/// </summary>
	private uint _min_api;
	private uint _is_rtx_warning_shown;
	// paths to temporary results and benchmark parameters
	private string _path_tmp_b_res;
	/// <summary>
	/// Both paths are set by run_benchmark_list before each launch and polled by
	/// is_results_files_exists.
	/// </summary>
	private string _path_tmp_b_param;

	// the game's benchmark mode, started from the launcher's folder
	private const string game_exe = "bench_game.exe";
	// the wait box's thread; one box serves every preset of a run while it is open
	private System.Threading.Thread _wait_box;

	/// <summary>
	/// Name tables for fill_list: an entry's position is the value stored in params_base._res_val,
	/// so dx_names[3] is the value 3 that _top_api and the DirectX handler compare against.
	/// </summary>
	private static string[] vsync_names = new string[] { "Off", "Half", "Full" };
	private static string[] rtx_names = new string[] { "Off", "High", "Ultra" };
	private static string[] dx_names = new string[] { "DirectX 9", "DirectX 10", "DirectX 11", "DirectX 12" };
	private static string[] shading_rate_names = new string[] { "Low", "Normal", "High", "Very High", "Extreme" };
	private static string[] ssaa_names = new string[] { "Off", "Auto", "0.5x", "2x", "3x", "4x" };
	private static string[] motion_blur = new string[] { "Disabled", "Disabled", "Camera", "Camera + objects (DX10+)" };
	private static string[] skin_shading = new string[] { "Disabled", "Disabled", "Simple", "Sub-scattering" };
	private static string[] bump_mapping = new string[] { "Coarse", "Coarse", "Precise", "Precise" };
	private static string[] soft_particles = new string[] { "Disabled", "Disabled", "Enabled", "Enabled" };
	private static string[] shadow_resolution = new string[] { "2.35 Mpix", "4.19 Mpix", "6.55 Mpix", "9.43 Mpix" };
	private static string[] light_material_interaction = new string[] { "Normal", "Normal", "Normal", "Full" };
	private static string[] geometric_detail = new string[] { "Low", "Normal", "High", "Very high", "Extreme" };
	private static string[] detail_texturing = new string[] { "Disabled", "Enabled", "Enabled", "Enabled" };
	private static string[] ambient_occlusion = new string[] { "Approximate", "Approximate", "Precomputed + SSAO", "Precomputed + SSAO" };
	private static string[] image_post_processing = new string[] { "Normal", "Normal", "Full", "Full" };
	private static string[] parallax_mapping = new string[] { "Disabled", "Disabled", "Enabled", "Enabled with occlusion" };
	private static string[] shadow_filtering = new string[] { "Fast", "Normal", "Hi-quality", "Hi-quality" };
	private static string[] analytical_antialiasing = new string[] { "Disabled", "Disabled", "Disabled", "Enabled" };
	private static string[] volumetric_texturing = new string[] { "Disabled", "Disabled", "Low precision, disabled for sun", "Full quality, including sun" };

	/// <summary>
	/// Designer controls. cbDirectX, cbResolution, cbSSAA, cbRtx and cbVSync hold params_base
	/// objects built in Load; the other combo boxes hold designer strings whose selected index is
	/// the value a preset stores.
	/// </summary>
	private Button btnClose;
	private Button btnRunAll;
	private GroupBox grpPresets;
	private GroupBox grpParams;
	private OpenFileDialog openFileDialog;
	private ListBox lbPresets;
	private Button btnNewPreset;
	private Button btnOpenPreset;
	private Button btnDeletePreset;
	private Button btnClonePreset;
	private Button btnSavePreset;
	private SaveFileDialog saveFileDialog;
	private Label lblResolution;
	private ComboBox cbQuality;
	private Label lblQuality;
	private ComboBox cbResolution;
	private ComboBox cbTextureFiltering;
	private Label lblTextureFiltering;
	private ComboBox cbDirectX;
	private Label lblDirectX;
	private PictureBox pbBenchLogo;
	private CheckBox chkSaveOnExit;
	private CheckBox chkLoadLast;
	private ComboBox cbScene;
	private Label lblScene;
	private NumericUpDown numRuns;
	private PictureBox pbReportBackground;
	private ToolTip ttButtons;
	private Label lblRuns;
	private ComboBox cbMotionBlur;
	private Label lblMotionBlur;
	private ComboBox cbTesselation;
	private Label lblTesselation;
	private Button btnRun;
	private Label lblPhysX;
	private ComboBox cbPhysX;
	private Label lbSSAA;
	private ComboBox cbSSAA;
	private Label lbShadingRate;
	private GroupBox grpBench;
	private Label lblVSync;
	private ComboBox cbVSync;
	private Label lblDlss;
	private ComboBox cbDlss;
	private Label lblRtx;
	private ComboBox cbRtx;
	private ComboBox cbFur;
	private Label lbFur;
	private NumericUpDown numShadingRate;

	/// <summary>
	/// If InitializeComponent or update_params_access throws, the finally block disposes the
	/// half-built form before the exception leaves the constructor.
	/// </summary>
	public benchmark_window() {
		bool initialized = false;
		try {
			this.InitializeComponent();
			// With an empty preset list this disables Run, Run All, the Graphics group and the
			// delete, clone and save buttons.
			this.update_params_access();
			initialized = true;
		} finally {
			if (!initialized)
				base.Dispose(true);
		}
	}

	/// <summary>
	/// Enables controls from the current selection and can change the selected preset: an API value
	/// below _min_api is replaced by the first cbDirectX entry, e.g. a loaded preset with value 1
	/// (DirectX 10) becomes value 2 (DirectX 11). Default presets can never be deleted or saved.
	/// </summary>
	private void update_params_access() {
		var is_default = false;
		if (this.lbPresets.SelectedIndex != -1)
			is_default = ((bench_params)this.lbPresets.Items[this.lbPresets.SelectedIndex]).is_default();
		this.btnRunAll.Enabled = this.lbPresets.Items.Count > 0;
		var selected = this.lbPresets.SelectedIndex >= 0;
		this.btnRun.Enabled = selected;
		this.grpParams.Enabled = selected;
		this.btnDeletePreset.Enabled = selected;
		this.btnClonePreset.Enabled = selected;
		this.btnSavePreset.Enabled = selected;
		if (selected) {
			var bp = (bench_params)this.lbPresets.Items[this.lbPresets.SelectedIndex];
			// Before Load fills cbDirectX the list is empty and a fresh params_base stands in.
			params_base first_dx = this.cbDirectX.Items is object && this.cbDirectX.Items.Count > 0 ? (params_base)this.cbDirectX.Items[0] : new params_base();
			if (bp._dx_api._res_val < this._min_api)
				bp._dx_api = first_dx;
			// Tessellation is selectable only from API value 2 (DirectX 11) upward.
			this.cbTesselation.Enabled = bp._dx_api._res_val >= 2U;
			// Save is offered only while the preset has unsaved changes; the default check below
			// overrides this.
			this.btnSavePreset.Enabled = !bp._saved;
		}

		if (is_default) {
			this.btnDeletePreset.Enabled = false;
			this.btnSavePreset.Enabled = false;
		}
	}

	/// <summary>
	/// Fills the lists with what this machine supports: DirectX from _min_api (DirectX 11) to the
	/// newest the GPU answers, the display's modes once each by ascending area, the benchmark's one
	/// scene. Then the built-in presets and, when "Load last presets on start" is on, the preset
	/// files remembered at the last close (one that no longer loads is skipped). Edits mark presets
	/// unsaved only from here on.
	/// </summary>
	unsafe private void benchmark_window_Load(object sender, EventArgs e) {
		// Filled by check_d3d_api and read back through get_d3d_api; the result is used directly
		// as the last index into dx_names, so it must be at most 3.
		d3d_api_checker dac;
		this._min_api = 2U;
		this._top_api = Module1.get_d3d_api(Module1.check_d3d_api(&dac));
		// With _top_api 3 this adds DirectX 11 (value 2, index 0) and DirectX 12 (value 3, index
		// 1).
		fill_list(this.cbDirectX, dx_names, this._min_api, this._top_api);
		fill_list(this.cbSSAA, ssaa_names, 0, (uint)ssaa_names.Length - 1);
		fill_list(this.cbRtx, rtx_names, 0, (uint)rtx_names.Length - 1);
		fill_list(this.cbVSync, vsync_names, 0, (uint)vsync_names.Length - 1);
		this.cbScene.Items.Add("Benchmark");
		var modes = new List<params_resolution>();
		var mode = new _devicemodeW();
		// EnumDisplaySettingsW requires dmSize to hold the structure size before the call.
		mode.dmSize = (ushort)sizeof(_devicemodeW);
		// Mode numbers are tried from 0 upward on the current display (null device) until the call
		// returns 0.
		for (uint x = 0; Module1.EnumDisplaySettingsW(null, x, &mode) != 0; x++) {
			uint width = mode.dmPelsWidth, height = mode.dmPelsHeight;
			// Modes that differ only in refresh rate or colour depth share width and height and
			// are kept once.
			if (!modes.Exists(m => m._res_width == width && m._res_height == height))
				modes.Add(new params_resolution(width, height, 0));
		}
		// Sorted by _res_val before indexes are assigned, so _res_index is the position in the
		// final list.
		modes.Sort((a, b) => a._res_val.CompareTo(b._res_val));
		for (int x = 0; x < modes.Count; x++) {
			// Presets select their resolution by this index, so it must match the list position.
			modes[x]._res_index = (uint)x;
			this.cbResolution.Items.Add(modes[x]);
		}
		// The built-in presets pick items from the lists filled above, so this must come after
		// them.
		this.load_default_presets();
		// A missing value yields the default false and a missing key yields null, which
		// Convert.ToBoolean also turns into false. Checking the box fires
		// chkLoadLast_CheckedChanged, which sets _load_last_preset before the test below reads it.
		this.chkLoadLast.Checked = Convert.ToBoolean(Registry.GetValue(registry_key, "LoadLast", false));
		this.chkSaveOnExit.Checked = Convert.ToBoolean(Registry.GetValue(registry_key, "AutoSaveChanges", false));
		// Only a multi-string value is read; a missing value or one of another type loads nothing.
		if (this._load_last_preset && Registry.GetValue(registry_key, "Presets", null) is string[] files) {
			foreach (var file in files) {
				var b = new bench_params();
				if (!b.load(file))
					continue;
				// Aligns the loaded preset with this machine's API and modes, marking it unsaved
				// if anything changed.
				this.check_supported_api_and_resolutions(b);
				this.lbPresets.Items.Add(b);
			}
		}
		// Shows the first preset; the resulting control changes happen before _form_loaded is set
		// and so leave _saved alone.
		this.lbPresets.SelectedIndex = 0;
		this._form_loaded = true;
	}

	/// <summary>
	/// Adds one entry per name from first to last: its value is the name's index, _res_index its
	/// place in the list.
	/// </summary>
	private static void fill_list(ComboBox cb, string[] names, uint first, uint last) {
		// Example: first 2, last 3 with dx_names gives values 2 and 3 at indices 0 and 1.
		for (var v = first; v <= last; v++)
			cb.Items.Add(new params_base { _res_val = v, _res_index = v - first, _res_name = names[v] });
	}

	/// <summary>
	/// Returns 1 only when both the results file and the parameter file exist, 0 otherwise.
	/// </summary>
	private int is_results_files_exists() {
		if (!System.IO.File.Exists(this._path_tmp_b_res))
			return 0;
		return Convert.ToInt32(System.IO.File.Exists(this._path_tmp_b_param));
	}

	/// <summary>
	/// Runs on its own thread during one preset's run and ends when both result files exist or
	/// another thread sets _is_wait_wnd_finished.
	/// </summary>
	private void thread_wait_for_results() {
		try {
			while(true) {
				if (this.is_results_files_exists() == 0) {
					Module1.Sleep(50);
					// The flag is checked after each 50 ms sleep, so a stop request is seen within
					// about one sleep.
					if (this._is_wait_wnd_finished)
						break;
				} else {
					break;
				}
			}

			// The flag ends up true on either exit path; run_benchmark_list resets it before the
			// next preset.
			this._is_wait_wnd_finished = true;
		} catch (Exception ex) {
			// An exception ends the thread; the run loop then treats it as a finished wait.
			System.Diagnostics.Debug.WriteLine(ex.ToString());
		}
	}

	/// <summary>
	/// Shows a blocking message box on its own thread so the UI thread can keep pumping messages;
	/// pressing OK raises the stop flag, which ends the results thread.
	/// </summary>
	private void thread_wait_for_lock_ui() {
		try {
			// show wait form
			if (MessageBox.Show("The benchmark process is running...\n\nPress \"OK\" button to stop it.", "Benchmark. Please Wait", MessageBoxButtons.OK,
				MessageBoxIcon.Asterisk) == DialogResult.OK) {
				// user closed the form
				this._is_wait_wnd_finished = true;
			}
		} catch (Exception ex) {
			System.Diagnostics.Debug.WriteLine(ex.ToString());
		}
	}

	/// <summary>
	/// State 0 disables the whole window, any other value enables it.
	/// </summary>
	private void ui_state_change(int state) {
		this.Enabled = state != 0;
	}

	/// <summary>
	/// Moves a preset onto what this machine offers: an API above _top_api becomes the newest
	/// cbDirectX entry, and a resolution is matched by width and height to a listed mode, falling
	/// back to the last (largest) mode. Example: 2560x1440 when the list ends at 1920x1080 becomes
	/// 1920x1080 with index Count-1. The preset is marked unsaved only when something changed.
	/// </summary>
	private void check_supported_api_and_resolutions(bench_params bp) {
		// A copy of the resolution before changes, compared at the end and disposed in the finally
		// block.
		var backResolution = new params_resolution(bp._resolution._res_width, bp._resolution._res_height, bp._resolution._res_index);
		try {
			var back_dx_item = bp._dx_api._res_val;
			// load lists from gui
			var last_dx = this.cbDirectX.Items is object && this.cbDirectX.Items.Count > 0 ? (params_base)this.cbDirectX.Items[this.cbDirectX.Items.Count - 1] : new params_base();
			// check api
			if (bp._dx_api._res_val > _top_api)
				bp._dx_api = last_dx;
			// check resolution
			for (int x = 0; x < this.cbResolution.Items.Count; x++) {
				var res_item = (params_resolution)this.cbResolution.Items[x];
				// On a match only the index is updated, since width and height already agree.
				if (bp._resolution._res_width == res_item._res_width && bp._resolution._res_height == res_item._res_height) {
					bp._resolution._res_index = (uint)x;
					break;
				}

				// Reached only on the last entry when no earlier entry matched; with an empty list
				// the loop never runs and the resolution is kept.
				if (x ==this.cbResolution.Items.Count - 1) {
					bp._resolution._res_width = res_item._res_width;
					bp._resolution._res_height = res_item._res_height;
					bp._resolution._res_index = (uint)x;
				}
			}

			// An index that differs while width and height agree also counts as a change.
			if (backResolution._res_width == bp._resolution._res_width && backResolution._res_height == bp._resolution._res_height && backResolution._res_index == bp._resolution._res_index && back_dx_item == bp._dx_api._res_val) {
				return;
			}

			bp._saved = false;
		} finally { backResolution.Dispose(); }
	}

	/// <summary>
	/// Sets _saved of the preset at index to the selected preset's default flag, so built-in
	/// presets stay saved while user presets become unsaved. Every caller passes the selected
	/// index.
	/// </summary>
	private void mark_preset_unsaved(uint index) {
		// Return If no presets loaded
		if (!this._form_loaded)
			return;
		var is_default = false;
		if (this.lbPresets.SelectedIndex != -1)
			is_default = ((bench_params)this.lbPresets.Items[this.lbPresets.SelectedIndex]).is_default();
		((bench_params)this.lbPresets.Items[(int)index])._saved = is_default;
		this.update_params_access();
	}

	private void update_quality_descriptions() {
	}

	/// <summary>
	/// Copies the selected preset into the controls. Each stored list index beyond the list is
	/// clamped to the last entry, and every SelectedIndex or Value set fires that control's
	/// handler, which writes back only if the value differs.
	/// </summary>
	private void update_selected_preset() {
		this.update_params_access();
		if (this.lbPresets.SelectedIndex >= 0) {
			var bp = (bench_params)this.lbPresets.Items[this.lbPresets.SelectedIndex];
			var dx_index = bp._dx_api._res_index;
			// Example: stored index 1 with only one DirectX entry selects index 0, and the
			// cbDirectX handler then stores that entry in the preset.
			if (this.cbDirectX.Items.Count > dx_index)
				this.cbDirectX.SelectedIndex = (int)dx_index;
			else
				this.cbDirectX.SelectedIndex = this.cbDirectX.Items.Count - 1;
			var res_index = bp._resolution._res_index;
			if (this.cbResolution.Items.Count > res_index)
				this.cbResolution.SelectedIndex = (int)res_index;
			else
				this.cbResolution.SelectedIndex = this.cbResolution.Items.Count - 1;
			var ssaa_index = bp._ssaa._res_index;
			if (this.cbSSAA.Items.Count > ssaa_index)
				this.cbSSAA.SelectedIndex = (int)ssaa_index;
			else
				this.cbSSAA.SelectedIndex = this.cbSSAA.Items.Count - 1;
			var rtx_index = bp._rtx._res_index;
			if (this.cbRtx.Items.Count > rtx_index)
				this.cbRtx.SelectedIndex = (int)rtx_index;
			else
				this.cbRtx.SelectedIndex = this.cbRtx.Items.Count - 1;
			var vsync_index = bp._vsync._res_index;
			if (this.cbVSync.Items.Count > vsync_index)
				this.cbVSync.SelectedIndex = (int)vsync_index;
			else
				this.cbVSync.SelectedIndex = this.cbVSync.Items.Count - 1;
			// Width and height are taken from the entry actually selected, so a clamped index
			// leaves the preset at a listed size.
			var selected_res = (params_resolution)this.cbResolution.Items[this.cbResolution.SelectedIndex];
			bp._resolution._res_width = selected_res._res_width;
			bp._resolution._res_height = selected_res._res_height;
			// These stored values are used directly as indexes into the designer lists.
			this.cbQuality.SelectedIndex = (int)bp._quality;
			this.cbTextureFiltering.SelectedIndex = (int)bp._texture_filtering;
			this.cbMotionBlur.SelectedIndex = (int)bp._blur_level;
			// Any nonzero stored value shows as the second entry ("On").
			this.cbPhysX.SelectedIndex = bp._physx == 0U ? 0 : 1;
			this.cbDlss.SelectedIndex = bp._dlss == 0U ? 0 : 1;
			this.cbFur.SelectedIndex = bp._fur == 0U ? 0 : 1;
			this.cbTesselation.SelectedIndex = (int)bp._tesselation;
			// With the single scene entry any stored scene of 1 or more is reset to 0.
			if (this.cbScene.Items is object && Convert.ToUInt32(this.cbScene.Items.Count) <= bp._scene)
				bp._scene = Convert.ToUInt32(this.cbScene.Items.Count) - 1U;
			this.cbScene.SelectedIndex = (int)bp._scene;
			// NumericUpDown.Value throws for values outside its range, which InitializeComponent
			// sets to 1..99 for runs and 50..400 for shading rate.
			this.numRuns.Value = bp._runs;
			this.numShadingRate.Value = bp._shading_rate;
		}
	}

	/// <summary>
	/// Builds the built-in presets, each marked default, at the mode nearest 1920x1080 and the
	/// newest API; the arguments are name, resolution, SSAA, API, ray tracing, vsync, quality,
	/// texture filtering, tessellation, _physx, _dlss, blur level, _fur, shading rate, scene 0 and
	/// 1 run. List order is RTX (when added), Extreme, Ultra, High, Normal, Low.
	/// </summary>
	private void load_default_presets() {
		var upscale_res = 2;
		var max_shading_rate = 4;
		// Ray tracing takes Items[Count-2] ("High"), quality Count-2 (index 3, "Ultra"), _dlss 1
		// and shading rate 100.
		var rtx = new bench_params("RTX", (params_resolution)this.cbResolution.Items[Module1.GetIndexOfNearestResolution(this.cbResolution, 1920, 1080)], (params_base)this.cbSSAA.Items[this.cbSSAA.Items.Count - 1], (params_base)this.cbDirectX.Items[this.cbDirectX.Items.Count - 1], (params_base)this.cbRtx.Items[this.cbRtx.Items.Count - 2], (params_base)this.cbVSync.Items[0], (uint)(this.cbQuality.Items.Count - 2), (uint)(this.cbTextureFiltering.Items.Count - 1), (uint)(this.cbTesselation.Items.Count - 1), (uint)(this.cbPhysX.Items.Count - 1), (uint)(this.cbDlss.Items.Count - 1), (uint)(this.cbMotionBlur.Items.Count - 2), (uint)(this.cbFur.Items.Count - 1), 100, 0, 1);
		// The RTX preset is listed only when DirectX 12 (value 3) is the newest API found.
		if (this._top_api == 3U) {
			rtx.is_default(true);
			this.lbPresets.Items.Add(rtx);
		}
		// 400 / 2 gives a shading rate of 200 for Extreme.
		var new_val = this.numShadingRate.Maximum / upscale_res;
		// Extreme uses the top quality (index 4) and the last SSAA entry ("4x") with ray tracing
		// off.
		var extreme = new bench_params("Extreme", (params_resolution)this.cbResolution.Items[Module1.GetIndexOfNearestResolution(this.cbResolution, 1920, 1080)], (params_base)this.cbSSAA.Items[this.cbSSAA.Items.Count - 1], (params_base)this.cbDirectX.Items[this.cbDirectX.Items.Count - 1], (params_base)this.cbRtx.Items[0], (params_base)this.cbVSync.Items[0], (uint)(this.cbQuality.Items.Count - 1), (uint)(this.cbTextureFiltering.Items.Count - 1), (uint)(this.cbTesselation.Items.Count - 1), (uint)(this.cbPhysX.Items.Count - 1), 0, (uint)(this.cbMotionBlur.Items.Count - 2), (uint)(this.cbFur.Items.Count - 1), Convert.ToUInt32(new_val), 0, 1);
		extreme.is_default(true);
		this.lbPresets.Items.Add(extreme);
		// 400 / 4 gives 100 for Ultra, High and Normal.
		new_val = this.numShadingRate.Maximum / max_shading_rate;
		var ultra = new bench_params("Ultra", (params_resolution)this.cbResolution.Items[Module1.GetIndexOfNearestResolution(this.cbResolution, 1920, 1080)], (params_base)this.cbSSAA.Items[this.cbSSAA.Items.Count - 1], (params_base)this.cbDirectX.Items[this.cbDirectX.Items.Count - 1], (params_base)this.cbRtx.Items[0], (params_base)this.cbVSync.Items[0], (uint)(this.cbQuality.Items.Count - 2), (uint)(this.cbTextureFiltering.Items.Count - 1), (uint)(this.cbTesselation.Items.Count - 1), (uint)(this.cbPhysX.Items.Count - 1), 0, (uint)(this.cbMotionBlur.Items.Count - 2), (uint)(this.cbFur.Items.Count - 1), Convert.ToUInt32(new_val), 0, 1);
		ultra.is_default(true);
		this.lbPresets.Items.Add(ultra);
		new_val = this.numShadingRate.Maximum / max_shading_rate;
		// High steps down to SSAA "3x", quality index 2 and blur level 0.
		var high = new bench_params("High", (params_resolution)this.cbResolution.Items[Module1.GetIndexOfNearestResolution(this.cbResolution, 1920, 1080)], (params_base)this.cbSSAA.Items[this.cbSSAA.Items.Count - 2], (params_base)this.cbDirectX.Items[this.cbDirectX.Items.Count - 1], (params_base)this.cbRtx.Items[0], (params_base)this.cbVSync.Items[0], (uint)(this.cbQuality.Items.Count - 3), (uint)(this.cbTextureFiltering.Items.Count - 1), (uint)(this.cbTesselation.Items.Count - 1), (uint)(this.cbPhysX.Items.Count - 1), 0, 0, (uint)(this.cbFur.Items.Count - 1), Convert.ToUInt32(new_val), 0, 1);
		high.is_default(true);
		this.lbPresets.Items.Add(high);
		new_val = this.numShadingRate.Maximum / max_shading_rate;
		// Normal uses SSAA "2x", quality index 1, and 0 for texture filtering and _fur.
		var normal = new bench_params("Normal", (params_resolution)this.cbResolution.Items[Module1.GetIndexOfNearestResolution(this.cbResolution, 1920, 1080)], (params_base)this.cbSSAA.Items[this.cbSSAA.Items.Count - 3], (params_base)this.cbDirectX.Items[this.cbDirectX.Items.Count - 1], (params_base)this.cbRtx.Items[0], (params_base)this.cbVSync.Items[0], (uint)(this.cbQuality.Items.Count - 4), 0, (uint)(this.cbTesselation.Items.Count - 1), (uint)(this.cbPhysX.Items.Count - 1), 0, 0, 0, Convert.ToUInt32(new_val), 0, 1);
		normal.is_default(true);
		this.lbPresets.Items.Add(normal);
		// Low uses the minimum shading rate, 50, with every other numeric option at 0.
		new_val = this.numShadingRate.Minimum;
		var low = new bench_params("Low", (params_resolution)this.cbResolution.Items[Module1.GetIndexOfNearestResolution(this.cbResolution, 1920, 1080)], (params_base)this.cbSSAA.Items[this.cbSSAA.Items.Count - 3], (params_base)this.cbDirectX.Items[this.cbDirectX.Items.Count - 1], (params_base)this.cbRtx.Items[0], (params_base)this.cbVSync.Items[0], 0, 0, 0, 0, 0, 0, 0, Convert.ToUInt32(new_val), 0, 1);
		low.is_default(true);
		this.lbPresets.Items.Add(low);
	}

	/// <summary>
	/// Replaces bp_src with a new preset loaded from the parameter file the game wrote, then loads
	/// the results file and converts it into b. Each temporary file is deleted only after it loads,
	/// so the next run's polling does not see it; on a load failure false is returned and that file
	/// stays. bp_src is replaced even when loading fails.
	/// </summary>
	unsafe private bool deserialize_engine_res(ref bench_params bp_src, benchmarks_results* b) {
		var bp = new bench_params();
		bp_src = bp;
		if (!bp.load(this._path_tmp_b_param))
			return false;
		System.IO.File.Delete(this._path_tmp_b_param);
		var br_m = new benchmark_results_m();
		if (!br_m.load(this._path_tmp_b_res))
			return false;
		System.IO.File.Delete(this._path_tmp_b_res);
		// save results
		return br_m.ToBenchmarksResults(b);
	}

	/// <summary>
	/// Runs the selected preset (selected_only) or every listed preset in order in the game's
	/// benchmark mode, with the window disabled. Each run waits for the game's two result files or
	/// for OK in the wait box, which stops the game and the rest of the list. A preset's results go
	/// to the folder Module1.save_bench_results names; the report of all presets run is written to
	/// the results folder under the user's documents and opened. The last three arguments are not
	/// used (the buttons pass null, false and an empty string).
	/// </summary>
	unsafe private void run_benchmark_list(bool selected_only, object reserved, bool reserved_flag, string reserved_text) {
		// In single mode the selected item is matched by reference.
		var presets = new List<bench_params>();
		foreach (bench_params b in this.lbPresets.Items)
			if (!selected_only || ReferenceEquals(b, this.lbPresets.SelectedItem))
				presets.Add(b);
		// The game is expected next to the launcher's executable.
		var game = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, game_exe);
		// The same temporary names serve every preset, so each run's files must be deleted before
		// the next launch.
		this._path_tmp_b_res = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "benchmark_results.txt");
		this._path_tmp_b_param = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "benchmark_params.mbcfg");
		// A 260-character buffer; the string constructor below reads up to the first zero
		// character.
		var documents = stackalloc char[260];
		Module1.SHGetSpecialFolderPathW(null, documents, 5, 1); // CSIDL_PERSONAL
		// A new folder per session, named from the local time as
		// year-month-day_hour-minute-second.
		var results_dir = new string(documents) + "\\Benchmark Results\\" + DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss");
		// each preset's folder is this path, "_" and its name (Module1.save_bench_results)
		var results_path = results_dir + "\\results";
		var report_file = results_dir + "\\report.html";
		var report = string.Empty;
		// The window stays disabled for the whole list; the finally block re-enables it on return,
		// break or exception.
		this.ui_state_change(0);
		try {
			foreach (var preset in presets) {
				var bp = preset;
				// Cleared per preset so a stop from the previous run does not end this one at
				// once.
				this._is_wait_wnd_finished = false;
				var stopped = false;
				var pi = new _PROCESS_INFORMATION();
				var si = new _STARTUPINFOA();
				si.cb = (uint)sizeof(_STARTUPINFOA);
				// Example: mbcfg_lines() of ["a=1", "b=2"] gives "game" -benchmark "results"
				// "params" "a=1" "b=2".
				var command = "\"" + game + "\" -benchmark \"" + this._path_tmp_b_res + "\" \"" + this._path_tmp_b_param + "\" \"" + string.Join("\" \"", bp.mbcfg_lines()) + "\"";
				// Both strings are pinned ANSI copies for CreateProcessA; a failed launch skips
				// the remaining presets, and the report covers those already finished.
				fixed (byte* app = ansi(game), line = ansi(command))
					if (Module1.CreateProcessA((sbyte*)app, (sbyte*)line, null, null, 0, 0, null, null, &si, &pi) == 0)
						break;
				// helper holds pointers into this method's locals pi and stopped, so the exe
				// thread must have ended before the iteration finishes; the second wait loop below
				// ensures it.
				var helper = new thread_helper { _proc_info = &pi, _is_stopped = &stopped };
				// The helper is passed in, and afterwards _is_finished is read; 0 ends the list.
				var exe = new System.Threading.Thread(Module1.thread_wait_for_exe);
				exe.Start(helper);
				var results = new System.Threading.Thread(this.thread_wait_for_results);
				results.Start();
				// A wait box still open from an earlier preset is reused rather than opening a
				// second one.
				if (this._wait_box == null || !this._wait_box.IsAlive) {
					this._wait_box = new System.Threading.Thread(this.thread_wait_for_lock_ui) { IsBackground = true };
					this._wait_box.Start();
				}
				// Keeps the window's messages processed until the results thread or the exe thread
				// ends.
				while (results.IsAlive && exe.IsAlive)
					pump_events();
				// No result files now means OK was pressed or the game ended without them.
				stopped = this.is_results_files_exists() == 0;
				// Ends the results thread's polling if the exe thread finished first.
				this._is_wait_wnd_finished = true;
				// stopped was set above while the exe thread can still read it through helper.
				while (exe.IsAlive)
					pump_events();
				// Both handles returned by CreateProcessA are closed once the exe thread is done.
				Module1.CloseHandle(pi.hProcess);
				Module1.CloseHandle(pi.hThread);
				benchmarks_results br;
				// Short-circuit order matters: br is filled only when deserialize_engine_res is
				// reached and succeeds.
				if (stopped || helper._is_finished == 0 || !this.deserialize_engine_res(ref bp, &br))
					break;
				// The native struct carries _res_val values and the width and height, not the list
				// positions.
				var native = new benchmark_params { _dx_api = bp._dx_api._res_val, _res_width = bp._resolution._res_width, _res_height = bp._resolution._res_height, _ssaa = bp._ssaa._res_val, _rtx = bp._rtx._res_val, _vsync = bp._vsync._res_val, _quality = bp._quality, _texture_filtering = bp._texture_filtering, _tesselation = bp._tesselation, _physx = bp._physx, _dlss = bp._dlss, _blur_level = bp._blur_level, _fur = bp._fur, _shading_rate = bp._shading_rate };
				// native._name points into the pinned string, so it is valid only inside these
				// fixed blocks.
				fixed (char* name = bp._name)
				fixed (byte* folder = ansi(results_path)) {
					native._name = name;
					Module1.save_bench_results(bp._runs, &br, &native, (sbyte*)folder);
				}
				// Each preset adds its own complete body section, closed here, to the report.
				report += this.create_html_preset_report(bp, &br, results_path + "_" + bp._name) + "</table></div></div></body>";
				// The run buffer is released only after the report has read it; br must not be
				// used afterwards.
				System.Runtime.InteropServices.Marshal.FreeHGlobal((IntPtr)br._runs);
			}
			// If no preset finished, no report is written and nothing is opened.
			if (report.Length == 0)
				return;
			// The report's style sheet refers to report_background.jpg by a relative path, so the
			// image is written beside report.html.
			using (var background = System.IO.File.Create(results_dir + "\\report_background.jpg"))
				this.pbReportBackground.Image.Save(background, System.Drawing.Imaging.ImageFormat.Jpeg);
			System.IO.File.WriteAllText(report_file, this.create_html_header() + report + "</html>");
			// "open" with show mode 1 opens the report in the file type's default program.
			fixed (byte* open = ansi("open"), file = ansi(report_file))
				Module1.ShellExecuteA(null, (sbyte*)open, (sbyte*)file, null, null, 1);
		} finally {
			this.ui_state_change(1);
		}
	}

	/// <summary>
	/// Processes waiting window messages, then sleeps 50 ms so the wait loops do not spin.
	/// </summary>
	private static void pump_events() {
		Application.DoEvents();
		Module1.Sleep(50);
	}

	// a zero-terminated copy of text in the system's code page, for Windows' "A" functions
	private static byte[] ansi(string text) {
		// The appended "\0" becomes the single terminating zero byte.
		return System.Text.Encoding.Default.GetBytes(text + "\0");
	}

	/// <summary>
	/// Returns the document head and style sheet; the body's background is the image
	/// run_benchmark_list writes beside the report.
	/// </summary>
	private string create_html_header() {
		return "<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.0 Transitional//EN\" \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd\">" + "<html xmlns=\"http://www.w3.org/1999/xhtml\">" + "<head>" + "<meta http-equiv=\"Content-Type\" content=\"text/html; charset=utf-8\" />" + "<title>Metro Exodus Benchmark Results</title>" + "<style type=\"text/css\">" + "body {font: 100% Verdana, Arial, Helvetica, sans-serif; background: url(report_background.jpg) #000000 no-repeat center top; margin: 0; padding: 0; text-align: center; color: #FFF; }" + ".centeredcolumn #container {width: 1004px; margin: 0 auto; padding-top: 140px; text-align: left; }" + ".centeredcolumn #content {padding-top: 10px; padding-right: 100px; padding-bottom: 0; padding-left: 20px; }" + "table.sample {border-width: 0px; border-spacing:; border-style: none; border-color: black; border-collapse: collapse; background-color: black; margin-left:auto; margin-right:auto; text-align:center; }" + "table.sample th {border-width: 2px; padding: 7px; border-style: solid; border-color: black; background-color: white; -moz-border-radius:; }" + "table.sample td {border-width: 2px; padding: 7px; border-style: solid; border-color: black; background-color: white; -moz-border-radius:; text-align:left; }" + "</style>" + "</head>";
	}

	/// <summary>
	/// Builds one preset's report section: a title cell with the date, preset name and options,
	/// followed by the per-run rows. DirectX and resolution names come from
	/// Module1.GetTargetListIndex when the stored index is within the list, otherwise from the last
	/// entry.
	/// </summary>
	unsafe private string create_html_preset_report(bench_params bp, benchmarks_results* br, string dir) {
		string sep = "; ";
		var back_dx_item = bp._dx_api;
		var selected_dx = cbDirectX.Items.Count > back_dx_item._res_index ? (cbDirectX.Items[Module1.GetTargetListIndex(cbDirectX, back_dx_item)]).ToString() : (cbDirectX.Items[cbDirectX.Items.Count - 1]).ToString();
		var back_resolution_item = bp._resolution;
		var selected_res = cbResolution.Items.Count > back_resolution_item._res_index ? (cbResolution.Items[Module1.GetTargetListIndex(cbResolution, back_resolution_item)]).ToString() : (cbResolution.Items[cbResolution.Items.Count - 1]).ToString();
		// The other option names are read from the designer lists using the preset's stored values
		// as indexes.
		return "<body class=\"centeredcolumn\">" + "<div id=\"container\">" + "<div id=\"content\">" + "<table class=\"sample\">" + "<tr style=\"color: White;\">" + "<td style=\"width: 100%; background-color: #121212;\" id=\"benchmarkRunTableTitle\" colspan=\"2\" rowspan=\"1\"><big>METRO EXODUS BENCHMARK RESULTS</big><br /><big>" + DateTime.Now + "</big><br /><big>" + bp._name +
		"</big><br />" + "<small>" + "<hr style=\"width: 100%; height: 2px;\" />" + "<span style=\"font-style: italic;\" id=\"benchmarkRunTableSettings\"><span style=\"font-weight: bold; font-style: italic;\">Options: </span>" + "Resolution: " + selected_res + sep + "DirectX: " + selected_dx + sep + "Quality: " + cbQuality.Items[(int)bp._quality].ToString() + "; " + "Texture filtering: " + cbTextureFiltering.Items[(int)bp._texture_filtering].ToString() + "; " + "Motion Blur: " + cbMotionBlur.Items[(int)bp._blur_level].ToString() + "; " + "Tesselation: " + cbTesselation.Items[(int)bp._tesselation].ToString() + "; " + "Advanced PhysX: " + cbPhysX.Items[(int)bp._physx].ToString() + "; " +
		"Ray Trace: " + cbRtx.Items[Module1.GetTargetListIndex(cbRtx, bp._rtx)].ToString() + "; " + "DLSS: " + cbDlss.Items[(int)bp._dlss].ToString() + "; " + "Hairworks: " + cbFur.Items[(int)bp._fur].ToString() + sep + "Shading Rate: " + bp._shading_rate + sep + "</span>" + "</small></td>" + "</tr>" + create_html_run_report(bp, br, dir);
	}

	/// <summary>
	/// Sorts a run's frame times ascending and sets _time_max to the element at 99% of the count,
	/// _time_min to the one at 1%, and _time_avg. Example: 200 samples give indexes 198 and 2, and
	/// the average covers indexes 25 to 174, 150 values. An empty list throws at the first index.
	/// </summary>
	private static void prepare_res_percentile(ref percentile_helper res) {
		res._res_vec.Sort();
		// calculate average and exclude 99th percentil and 1th percentile
		var index_max = (int)(res._res_vec.Count * 0.99f);
		// With fewer than 100 samples the 1% index is 0, so _time_min is the smallest time.
		res._time_max = res._res_vec[index_max];
		var index_min = (int)(res._res_vec.Count * 0.01f);
		res._time_min = res._res_vec[index_min];
		uint time_sum = 0;
		// With more than 50 samples the first and last 25 are skipped, the same trim the chart uses;
		// with 50 or fewer all are kept. Values inside that range are clamped to the 1%/99% limits
		// before being summed, and the sum is divided by their number.
		var trim = res._res_vec.Count > 50 ? 25 : 0;
		for (var f = trim; f < res._res_vec.Count - trim; f++) {
			if (res._res_vec[f] > res._time_max)
				res._res_vec[f] = res._time_max;
			if (res._res_vec[f] < res._time_min)
				res._res_vec[f] = res._time_min;
			time_sum += res._res_vec[f];
		}
		// Integer division; the average is truncated to a whole time unit.
		res._time_avg = time_sum / (uint)(res._res_vec.Count - 2 * trim);
	}

	/// <summary>
	/// Creates the folder and its run folders, then writes each run's CSV and graph; the HTML rows
	/// that create_html_run_report returns are not kept.
	/// </summary>
	unsafe public static void SaveAllRes(bench_params bp_src, benchmarks_results* b, string folder_path) {
		if (!System.IO.Directory.Exists(folder_path))
			System.IO.Directory.CreateDirectory(folder_path);
		// save all results
		save_res_for_graph(b, folder_path);
		// save report
		create_html_run_report(bp_src, b, folder_path);
	}

	/// <summary>
	/// Makes each run's folder (path\run_N) for its graph and CSV.
	/// </summary>
	unsafe private static void save_res_for_graph(benchmarks_results* b, string path) {
		// Folder numbers start at 1: run_1 to run_N.
		for (uint run = 0; run < b->size(); run++)
			System.IO.Directory.CreateDirectory(path + "\\run_" + (run + 1));
	}

	/// <summary>
	/// Writes each run's CSV and graph into dir\run_N (create_svg_and_csv; the graph's top is the
	/// fastest frame's FPS, its length the run's time) and returns the report rows of the runs:
	/// average, minimum and maximum FPS from prepare_res_percentile, and the graph.
	/// </summary>
	unsafe private static string create_html_run_report(bench_params bp, benchmarks_results* br, string dir) {
		// The en-US culture keeps a dot as the decimal separator in the report.
		var ci = new System.Globalization.CultureInfo("en-US");
		var rows = string.Empty;
		for (uint run = 0; run < br->size(); run++) {
			var res = new percentile_helper { _res_vec = new List<uint>() };
			var bench_time = 0.0f;
			for (var f = 0UL; f < br->at(run)->_size; f++) {
				res._res_vec.Add(br->at(run)->_offset_of_timing[(int)f]);
				// Dividing by 1,000,000 turns each timing into the seconds shown on the graph; the
				// total includes the frames the averages skip.
				bench_time += (float)(br->at(run)->_offset_of_timing[(int)f] / 1000000.0);
			}
			prepare_res_percentile(ref res);
			// res._res_vec[0] is the smallest frame time after sorting, so this is the fastest
			// frame's FPS rounded up, used as the graph's top.
			var max_fps = (uint)Math.Ceiling(Module1.fps_float(1, res._res_vec[0]));
			create_svg_and_csv(bp, br, dir + "\\run_" + (run + 1), max_fps, bench_time, run);
			// Minimum FPS comes from the slow 99% time and maximum FPS from the fast 1% time. The
			// image path is relative to report.html: with dir ending in results_Name, the source
			// is results_Name/run_1/res_svg.svg.
			rows += "<tr style=\"color: Black;\"><td>Run " + (run + 1) + "</td><td>Average FPS: " + Module1.fps_float(1, res._time_avg).ToString("0.0", ci) + "; Minimum FPS: " + Module1.fps_float(1, res._time_max).ToString("0.0", ci) + "; Maximum FPS: " + Module1.fps_float(1, res._time_min).ToString("0.0", ci) + "<br /><img src=\"" + System.IO.Path.GetFileName(dir) + "/run_" + (run + 1) + "/res_svg.svg\" width=\"720\" alt=\"Run " + (run + 1) + "\" /></td></tr>";
		}
		return rows;
	}

	/// <summary>
	/// Draws a run on a 4320x3240 canvas whose plot area spans x 400 to 4100 (3700 wide) and y 460
	/// to 2720 (2260 high), with zero FPS at y 2720, and writes the same frames to res_csv.csv.
	/// Elements are appended in drawing order, so later ones paint over earlier ones.
	/// </summary>
	unsafe private static void create_svg_and_csv(bench_params bp, benchmarks_results* br, string path, uint max_fps, float bench_time, uint run) {
		Debug.Assert(!ReferenceEquals(bp, null) && br != null);
		var ci = new System.Globalization.CultureInfo("en-US");
		var xml_doc = new System.Xml.XmlDocument();
		xml_doc.AppendChild(xml_doc.CreateDocumentType("svg", null, null, string.Empty));
		var root_node = xml_doc.CreateElement("svg");
		root_node.SetAttribute("viewBox", "0 0 " + Convert.ToString(4320, ci) + " " + Convert.ToString(3240, ci));
		root_node.SetAttribute("version", "1.1");
		root_node.SetAttribute("xmlns", "http://www.w3.org/2000/svg");
		xml_doc.AppendChild(root_node);
		// there must be always defs node
		xml_doc.DocumentElement.AppendChild(xml_doc.CreateElement("defs"));
		// A vertical gradient, red at the bottom to green at the top, used to fill the area under
		// the trace.
		var grad = xml_doc.CreateElement("linearGradient");
		grad.SetAttribute("id", "GradientRedGreen");
		grad.SetAttribute("x1", "0.0");
		grad.SetAttribute("y1", "1.0");
		grad.SetAttribute("x2", "0.0");
		grad.SetAttribute("y2", "0.0");
		var stop1 = xml_doc.CreateElement("stop");
		stop1.SetAttribute("offset", "0");
		stop1.SetAttribute("stop-color", "#DD0000");
		stop1.SetAttribute("stop-opacity", "0.9");
		grad.AppendChild(stop1);
		var stop2 = xml_doc.CreateElement("stop");
		stop2.SetAttribute("offset", "1");
		stop2.SetAttribute("stop-color", "#00DD00");
		stop2.SetAttribute("stop-opacity", "0.5");
		grad.AppendChild(stop2);
		// At this point the last child is the defs element, so the gradient lands inside it.
		xml_doc.DocumentElement.LastChild.AppendChild(grad);
		// drawing area
		// own graphics group
		var graphWhiteRectangleGroupNode = xml_doc.CreateElement("g");
		graphWhiteRectangleGroupNode.SetAttribute("stroke", "black");
		graphWhiteRectangleGroupNode.SetAttribute("stroke-width", "0");
		graphWhiteRectangleGroupNode.SetAttribute("fill", "#FFFFFF");
		graphWhiteRectangleGroupNode.SetAttribute("shape-rendering", "crispEdges");
		// graph area
		var graphWhiteRectangleNode = xml_doc.CreateElement("rect");
		graphWhiteRectangleNode.SetAttribute("id", "graphWhiteRectangleNode");
		graphWhiteRectangleNode.SetAttribute("x", "0");
		graphWhiteRectangleNode.SetAttribute("y", "0");
		graphWhiteRectangleNode.SetAttribute("width", Convert.ToString(4320, ci));
		graphWhiteRectangleNode.SetAttribute("height", Convert.ToString(3240, ci));
		graphWhiteRectangleGroupNode.AppendChild(graphWhiteRectangleNode);
		xml_doc.DocumentElement.AppendChild(graphWhiteRectangleGroupNode);
		// trace
		var traceFillGroupNode = xml_doc.CreateElement("g");
		string pathString = string.Empty;
		// save res
		// create necessary directory
		var res_curr_dir = System.IO.Path.GetDirectoryName(path);
		if (!System.IO.Directory.Exists(res_curr_dir))
			System.IO.Directory.CreateDirectory(res_curr_dir);
		// save results in txt
		var csv = System.IO.File.CreateText(path + "\\res_csv.csv");
		csv.Write("frame, fps, time\n");

		// create svg
		if (br->size() > run && br->at(run)->_size > 75UL) {
			traceFillGroupNode.SetAttribute("id", "traceFillGroupNode");
			traceFillGroupNode.SetAttribute("stroke", "#000080");
			traceFillGroupNode.SetAttribute("fill", "url(#GradientRedGreen)");
			traceFillGroupNode.SetAttribute("stroke-width", "1");
			var pathData = xml_doc.CreateElement("path");
			var elapsed_time = 0.0f;
			// setup time stretch
			// this will be used to determine number of instances in graph
			var xConvertFactor = (float)(3700.0 / bench_time);
			// set y scale
			// this will be used to set height of each time instance in graph
			var yConvertFactor = (float)(2260.0 / max_fps);
			// Counts from the first kept frame, so the CSV frame column starts at 0.
			var i = 25U;
			// save res to txt
			for (var index = 25UL; index < br->at(run)->_size - 25UL; index++) {
				var time = (float)(br->at(run)->_offset_of_timing[(int)index] / 1000000.0);
				var fps = (float)(1.0 / time);
				// the first point starts the line at the left edge, at the same height scale as the others
				if (i == 25U) {
					pathString = " M " + Convert.ToString(400, ci) + " " + Convert.ToString(2720.0f - fps * yConvertFactor, ci) + " L ";
				} else {
					elapsed_time += time;
					pathString += Convert.ToString(elapsed_time * xConvertFactor + 400, ci) + " " + Convert.ToString(2720.0f - fps * yConvertFactor, ci) + " ";
				}

				csv.Write(Convert.ToString(i - 25U, ci) + ", " + Convert.ToString(fps, ci) + ", " + Convert.ToString(elapsed_time, ci) + "\n");
				i++;
			}

			// return fill path to original
			pathString += Convert.ToString(4100, ci) + " " + Convert.ToString(2720, ci) + " " + Convert.ToString(400, ci) + " " + Convert.ToString(2720, ci) + " z ";
			pathData.SetAttribute("d", pathString);
			pathData.SetAttribute("fill", "url(#GradientRedGreen)");
			traceFillGroupNode.AppendChild(pathData);
		}

		// save results and close file
		csv.Flush();
		csv.Close();
		var x_font_size = 80;
		// Runs longer than 99 s get smaller x labels so the more numerous labels fit.
		if (bench_time > 99f)
			x_font_size = 50;
		var xGridPath = string.Empty;
		var xPinsPath = string.Empty;
		// left margin
		var last_x_index = 400.0f;
		// One tick per 5 seconds: example, 60 s gives 3700 / 12 ≈ 308.3 units between ticks.
		var x_axis_chunks = (float)(3700.0 / (bench_time / 5.0));
		// create x group
		var xAxisNumbersGroupNode = xml_doc.CreateElement("g");
		xAxisNumbersGroupNode.SetAttribute("id", "xAxisNumbersGroupNode");
		xAxisNumbersGroupNode.SetAttribute("font-family", "Times New Roman");
		xAxisNumbersGroupNode.SetAttribute("font-size", Convert.ToString(x_font_size, ci));
		xAxisNumbersGroupNode.SetAttribute("text-anchor", "middle");

		uint x_axis_val = 0;
		// A do-while, so the 0 label and its grid line appear even for a very long run.
		do {
			var xAxisTextNode = xml_doc.CreateElement("text");
			xAxisTextNode.SetAttribute("x", Convert.ToString(last_x_index, ci));
			xAxisTextNode.SetAttribute("y", Convert.ToString(2853, ci));
			xAxisTextNode.AppendChild(xml_doc.CreateTextNode(Convert.ToString(x_axis_val, ci)));
			xAxisNumbersGroupNode.AppendChild(xAxisTextNode);
			// add grid path
			xGridPath += Module1.create_svg_line(last_x_index, 460.0f, last_x_index, 2720.0f);
			// add axis pin path
			xPinsPath += Module1.create_svg_line(last_x_index, 2770.0f, last_x_index, 2720.0f);
			// calcualte new chunk position
			last_x_index = last_x_index + x_axis_chunks;
			x_axis_val += 5U;
		} while (last_x_index < 4100.0f);

		// create grid path
		var xGridPathNode = xml_doc.CreateElement("path");
		xGridPathNode.SetAttribute("id", "xGridLinesPathNode");
		xGridPathNode.SetAttribute("fill", "none");
		xGridPathNode.SetAttribute("stroke", "#C0C0FF");
		xGridPathNode.SetAttribute("stroke-width", "5");
		xGridPathNode.SetAttribute("d", xGridPath);
		xml_doc.DocumentElement.AppendChild(xGridPathNode);
		// add axis path
		var xAxisPathNode = xml_doc.CreateElement("path");
		xAxisPathNode.SetAttribute("id", "xAxisPinsPathNode");
		xAxisPathNode.SetAttribute("fill", "none");
		xAxisPathNode.SetAttribute("stroke", "#000000");
		xAxisPathNode.SetAttribute("stroke-width", "7");
		xAxisPathNode.SetAttribute("d", xPinsPath);
		xml_doc.DocumentElement.AppendChild(xAxisPathNode);
		xml_doc.DocumentElement.AppendChild(xAxisNumbersGroupNode);
		// setup FPS numbering
		// here FPS chunks MUST be divided by 10
		var y_axis_chunks = (float)(-2260.0 / (max_fps / 10.0));
		var last_y_index = 2720.0f;
		string yGridPath = string.Empty;
		string yPinsPath = string.Empty;
		var yAxisNumbersGroupNode = xml_doc.CreateElement("g");
		yAxisNumbersGroupNode.SetAttribute("id", "yAxisNumbersGroupNode");
		yAxisNumbersGroupNode.SetAttribute("font-family", "Times New Roman");
		yAxisNumbersGroupNode.SetAttribute("font-size", "80");
		yAxisNumbersGroupNode.SetAttribute("text-anchor", "end");

		uint yVal = 0;
		do {
			var yAxisTextNode = xml_doc.CreateElement("text");
			yAxisTextNode.SetAttribute("x", Convert.ToString(335, ci));
			// The 15-unit offset lowers each label to sit level with its grid line.
			yAxisTextNode.SetAttribute("y", Convert.ToString(last_y_index + 15.0f, ci));
			yAxisTextNode.AppendChild(xml_doc.CreateTextNode(Convert.ToString(yVal, ci)));
			yAxisNumbersGroupNode.AppendChild(yAxisTextNode);
			yGridPath += Module1.create_svg_line(400.0f, last_y_index, 4100.0f, last_y_index);
			yPinsPath += Module1.create_svg_line(400.0f, last_y_index, 350.0f, last_y_index);
			last_y_index = last_y_index + y_axis_chunks;
			yVal += 10U;
		} while (last_y_index > 460.0f);

		// add path for grid
		var yGridPathNode = xml_doc.CreateElement("path");
		yGridPathNode.SetAttribute("id", "yGridLinesPathNode");
		yGridPathNode.SetAttribute("fill", "none");
		yGridPathNode.SetAttribute("stroke", "#C0C0FF");
		yGridPathNode.SetAttribute("stroke-width", "5");
		yGridPathNode.SetAttribute("d", yGridPath);
		xml_doc.DocumentElement.AppendChild(yGridPathNode);
		var yAxisPinsPathNode = xml_doc.CreateElement("path");
		yAxisPinsPathNode.SetAttribute("id", "yAxisPinsPathNode");
		yAxisPinsPathNode.SetAttribute("fill", "none");
		yAxisPinsPathNode.SetAttribute("stroke", "#000000");
		yAxisPinsPathNode.SetAttribute("stroke-width", "7");
		yAxisPinsPathNode.SetAttribute("d", yPinsPath);
		xml_doc.DocumentElement.AppendChild(yAxisPinsPathNode);
		xml_doc.DocumentElement.AppendChild(yAxisNumbersGroupNode);
		// create graph title
		var titleTextGroup = xml_doc.CreateElement("g");
		titleTextGroup.SetAttribute("fill", "#000080");
		titleTextGroup.SetAttribute("font-family", "Arial");
		titleTextGroup.SetAttribute("font-weight", "bold");
		titleTextGroup.SetAttribute("font-size", "120");
		titleTextGroup.SetAttribute("text-anchor", "middle");
		var titleTextNode = xml_doc.CreateElement("text");
		titleTextNode.SetAttribute("id", "titleTextNode");
		titleTextNode.SetAttribute("x", "2160");
		titleTextNode.SetAttribute("y", "256");
		titleTextNode.SetAttribute("text-decoration", "underline");
		// create graph title
		titleTextNode.AppendChild(xml_doc.CreateTextNode("METRO EXODUS FRAMERATE (" + "Benchmark" + ", Run " + Convert.ToString(run, ci) + ")"));
		titleTextGroup.AppendChild(titleTextNode);
		xml_doc.DocumentElement.AppendChild(titleTextGroup);
		// create x label group
		var xAxisLabelTextGroup = xml_doc.CreateElement("g");
		// label text
		xAxisLabelTextGroup.SetAttribute("fill", "#000080");
		xAxisLabelTextGroup.SetAttribute("font-family", "Arial");
		xAxisLabelTextGroup.SetAttribute("font-weight", "bold");
		xAxisLabelTextGroup.SetAttribute("font-size", "100");
		xAxisLabelTextGroup.SetAttribute("text-anchor", "middle");
		var xAxisLabelTextNode = xml_doc.CreateElement("text");
		xAxisLabelTextNode.SetAttribute("id", "xAxisLabelTextNode");
		xAxisLabelTextNode.SetAttribute("x", "2160");
		xAxisLabelTextNode.SetAttribute("y", "2993");
		xAxisLabelTextNode.SetAttribute("text-decoration", "underline");
		xAxisLabelTextNode.AppendChild(xml_doc.CreateTextNode("Time (sec)"));
		xAxisLabelTextGroup.AppendChild(xAxisLabelTextNode);
		xml_doc.DocumentElement.AppendChild(xAxisLabelTextGroup);
		// create y label group
		var yAxisLabelTextGroup = xml_doc.CreateElement("g");
		// label text
		yAxisLabelTextGroup.SetAttribute("fill", "#000080");
		yAxisLabelTextGroup.SetAttribute("font-family", "Arial");
		yAxisLabelTextGroup.SetAttribute("font-weight", "bold");
		yAxisLabelTextGroup.SetAttribute("font-size", "100");
		yAxisLabelTextGroup.SetAttribute("text-anchor", "middle");
		var yAxisLabelTextNode = xml_doc.CreateElement("text");
		yAxisLabelTextNode.SetAttribute("id", "yAxisLabelTextNode");
		yAxisLabelTextNode.SetAttribute("x", "175");
		yAxisLabelTextNode.SetAttribute("y", "1620");
		yAxisLabelTextNode.SetAttribute("text-decoration", "underline");
		// Rotates the label 90 degrees counter-clockwise about its own anchor so it reads along
		// the y axis.
		yAxisLabelTextNode.SetAttribute("transform", "rotate(-90,175,1620)");
		yAxisLabelTextNode.AppendChild(xml_doc.CreateTextNode("FPS"));
		yAxisLabelTextGroup.AppendChild(yAxisLabelTextNode);
		xml_doc.DocumentElement.AppendChild(yAxisLabelTextGroup);
		// The filled trace is added after the grid and labels, so it covers them.
		xml_doc.DocumentElement.AppendChild(traceFillGroupNode);
		var traceGroupNode = xml_doc.CreateElement("g");
		traceGroupNode.SetAttribute("id", "traceGroupNode");
		traceGroupNode.SetAttribute("stroke", "#000000");
		traceGroupNode.SetAttribute("stroke-width", "3");
		traceGroupNode.SetAttribute("stroke-linejoin", "round");
		traceGroupNode.SetAttribute("stroke-linecap", "round");
		traceGroupNode.SetAttribute("fill", "none");
		var tracePathNode = xml_doc.CreateElement("path");
		// The outline reuses the fill's path, closing edges included.
		tracePathNode.SetAttribute("d", pathString);
		tracePathNode.SetAttribute("stroke", "#000000");
		traceGroupNode.AppendChild(tracePathNode);
		xml_doc.DocumentElement.AppendChild(traceGroupNode);
		// create legend group
		var legendGroupNode = xml_doc.CreateElement("g");
		legendGroupNode.SetAttribute("id", "legendGroupNode");
		legendGroupNode.SetAttribute("fill", "#000000");
		legendGroupNode.SetAttribute("font-family", "Arial");
		legendGroupNode.SetAttribute("font-weight", "bold");
		legendGroupNode.SetAttribute("font-size", "100");
		legendGroupNode.SetAttribute("text-anchor", "left");
		legendGroupNode.SetAttribute("stroke-width", "40");
		xml_doc.DocumentElement.AppendChild(legendGroupNode);
		var axesPathNode = xml_doc.CreateElement("path");
		axesPathNode.SetAttribute("shape-rendering", "crispEdges");
		axesPathNode.SetAttribute("fill", "none");
		axesPathNode.SetAttribute("stroke", "#000000");
		axesPathNode.SetAttribute("stroke-width", "12");
		// The y axis runs from 405 to 2775 at x 400 and the x axis from 345 to 4155 at y 2720,
		// each 55 units past the plot area; added last, they are drawn on top.
		axesPathNode.SetAttribute("d", Module1.create_svg_line(400.0f, 405.0f, 400.0f, 2775.0f) + Module1.create_svg_line(345.0f, 2720.0f, 4155.0f, 2720.0f));
		xml_doc.DocumentElement.AppendChild(axesPathNode);
		xml_doc.Save(path + "\\res_svg.svg");
	}

	/// <summary>
	/// Designer setup: creates the controls, fills the fixed option lists, sets runs to 1..99
	/// (default 3) and shading rate to 50..400 (default 50), and wires the event handlers. The
	/// vsync, SSAA and scene controls are hidden and disabled, so those preset values change only
	/// through code; the hidden pbReportBackground holds the image saved beside each report.
	/// </summary>
	private void InitializeComponent() {
		this.components = new Container();
		var resources = new ComponentResourceManager(typeof(benchmark_window));
		this.btnClose = new Button();
		this.btnRunAll = new Button();
		this.grpPresets = new GroupBox();
		this.chkSaveOnExit = new CheckBox();
		this.chkLoadLast = new CheckBox();
		this.btnDeletePreset = new Button();
		this.btnClonePreset = new Button();
		this.btnSavePreset = new Button();
		this.btnOpenPreset = new Button();
		this.btnNewPreset = new Button();
		this.lbPresets = new ListBox();
		this.pbReportBackground = new PictureBox();
		this.grpParams = new GroupBox();
		this.numShadingRate = new NumericUpDown();
		this.cbFur = new ComboBox();
		this.lbFur = new Label();
		this.lblDlss = new Label();
		this.cbDlss = new ComboBox();
		this.lblRtx = new Label();
		this.lblDirectX = new Label();
		this.cbDirectX = new ComboBox();
		this.cbRtx = new ComboBox();
		this.lbShadingRate = new Label();
		this.lblPhysX = new Label();
		this.cbPhysX = new ComboBox();
		this.cbTesselation = new ComboBox();
		this.lblTesselation = new Label();
		this.cbMotionBlur = new ComboBox();
		this.lblMotionBlur = new Label();
		this.lblResolution = new Label();
		this.cbResolution = new ComboBox();
		this.cbQuality = new ComboBox();
		this.lblTextureFiltering = new Label();
		this.lblQuality = new Label();
		this.cbTextureFiltering = new ComboBox();
		this.lblVSync = new Label();
		this.cbVSync = new ComboBox();
		this.lbSSAA = new Label();
		this.cbSSAA = new ComboBox();
		this.numRuns = new NumericUpDown();
		this.cbScene = new ComboBox();
		this.lblRuns = new Label();
		this.lblScene = new Label();
		this.openFileDialog = new OpenFileDialog();
		this.saveFileDialog = new SaveFileDialog();
		this.pbBenchLogo = new PictureBox();
		this.ttButtons = new ToolTip(this.components);
		this.btnRun = new Button();
		this.grpBench = new GroupBox();
		this.grpPresets.SuspendLayout();
		((ISupportInitialize)this.pbReportBackground).BeginInit();
		this.grpParams.SuspendLayout();
		((ISupportInitialize)this.numShadingRate).BeginInit();
		((ISupportInitialize)this.numRuns).BeginInit();
		((ISupportInitialize)this.pbBenchLogo).BeginInit();
		this.grpBench.SuspendLayout();
		this.SuspendLayout();
		// btnClose
		this.btnClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
		this.btnClose.DialogResult = DialogResult.Cancel;
		this.btnClose.Location = new Point(500, 381);
		this.btnClose.Name = "btnClose";
		this.btnClose.Size = new Size(81, 29);
		this.btnClose.TabIndex = 5;
		this.btnClose.Text = "Close";
		this.btnClose.UseVisualStyleBackColor = true;
		this.btnClose.Click += new EventHandler(this.btnClose_Click);
		// btnRunAll
		this.btnRunAll.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
		this.btnRunAll.Location = new Point(332, 381);
		this.btnRunAll.Name = "btnRunAll";
		this.btnRunAll.Size = new Size(81, 29);
		this.btnRunAll.TabIndex = 3;
		this.btnRunAll.Text = "Run All";
		this.btnRunAll.UseVisualStyleBackColor = true;
		this.btnRunAll.Click += new EventHandler(this.btnRunBenchmark_Click);
		// grpPresets
		this.grpPresets.Controls.Add(this.chkSaveOnExit);
		this.grpPresets.Controls.Add(this.chkLoadLast);
		this.grpPresets.Controls.Add(this.btnDeletePreset);
		this.grpPresets.Controls.Add(this.btnClonePreset);
		this.grpPresets.Controls.Add(this.btnSavePreset);
		this.grpPresets.Controls.Add(this.btnOpenPreset);
		this.grpPresets.Controls.Add(this.btnNewPreset);
		this.grpPresets.Controls.Add(this.lbPresets);
		this.grpPresets.Location = new Point(130, 12);
		this.grpPresets.Name = "grpPresets";
		this.grpPresets.Size = new Size(196, 398);
		this.grpPresets.TabIndex = 0;
		this.grpPresets.TabStop = false;
		this.grpPresets.Text = "Presets";
		// chkSaveOnExit
		this.chkSaveOnExit.AutoSize = true;
		this.chkSaveOnExit.Dock = DockStyle.Bottom;
		this.chkSaveOnExit.Location = new Point(3, 361);
		this.chkSaveOnExit.Name = "chkSaveOnExit";
		this.chkSaveOnExit.Size = new Size(190, 17);
		this.chkSaveOnExit.TabIndex = 7;
		this.chkSaveOnExit.Text = "Auto-save changed preset on exit";
		this.chkSaveOnExit.UseVisualStyleBackColor = true;
		this.chkSaveOnExit.CheckedChanged += new EventHandler(this.chkSaveOnExit_CheckedChanged);
		// chkLoadLast
		this.chkLoadLast.AutoSize = true;
		this.chkLoadLast.Dock = DockStyle.Bottom;
		this.chkLoadLast.Location = new Point(3, 378);
		this.chkLoadLast.Name = "chkLoadLast";
		this.chkLoadLast.Size = new Size(190, 17);
		this.chkLoadLast.TabIndex = 6;
		this.chkLoadLast.Text = "Load last presets on start";
		this.chkLoadLast.UseVisualStyleBackColor = true;
		this.chkLoadLast.CheckedChanged += new EventHandler(this.chkLoadLast_CheckedChanged);
		// btnDeletePreset
		this.btnDeletePreset.Image = (Image)resources.GetObject("btnDeletePreset.Image");
		this.btnDeletePreset.Location = new Point(158, 19);
		this.btnDeletePreset.Name = "btnDeletePreset";
		this.btnDeletePreset.Size = new Size(32, 32);
		this.btnDeletePreset.TabIndex = 4;
		this.ttButtons.SetToolTip(this.btnDeletePreset, "Delete selected preset");
		this.btnDeletePreset.UseVisualStyleBackColor = true;
		this.btnDeletePreset.Click += new EventHandler(this.btnDeletePreset_Click);
		// btnClonePreset
		this.btnClonePreset.Image = (Image)resources.GetObject("btnClonePreset.Image");
		this.btnClonePreset.Location = new Point(120, 19);
		this.btnClonePreset.Name = "btnClonePreset";
		this.btnClonePreset.Size = new Size(32, 32);
		this.btnClonePreset.TabIndex = 3;
		this.ttButtons.SetToolTip(this.btnClonePreset, "Clone selected preset");
		this.btnClonePreset.UseVisualStyleBackColor = true;
		this.btnClonePreset.Click += new EventHandler(this.btnClonePreset_Click);
		// btnSavePreset
		this.btnSavePreset.Image = (Image)resources.GetObject("btnSavePreset.Image");
		this.btnSavePreset.Location = new Point(82, 19);
		this.btnSavePreset.Name = "btnSavePreset";
		this.btnSavePreset.Size = new Size(32, 32);
		this.btnSavePreset.TabIndex = 2;
		this.ttButtons.SetToolTip(this.btnSavePreset, "Save selected preset");
		this.btnSavePreset.UseVisualStyleBackColor = true;
		this.btnSavePreset.Click += new EventHandler(this.btnSavePreset_Click);
		// btnOpenPreset
		this.btnOpenPreset.Image = (Image)resources.GetObject("btnOpenPreset.Image");
		this.btnOpenPreset.Location = new Point(44, 19);
		this.btnOpenPreset.Name = "btnOpenPreset";
		this.btnOpenPreset.Size = new Size(32, 32);
		this.btnOpenPreset.TabIndex = 1;
		this.ttButtons.SetToolTip(this.btnOpenPreset, "Open saved preset");
		this.btnOpenPreset.UseVisualStyleBackColor = true;
		this.btnOpenPreset.Click += new EventHandler(this.btnOpenPreset_Click);
		// btnNewPreset
		this.btnNewPreset.Image = (Image)resources.GetObject("btnNewPreset.Image");
		this.btnNewPreset.Location = new Point(6, 19);
		this.btnNewPreset.Name = "btnNewPreset";
		this.btnNewPreset.Size = new Size(32, 32);
		this.btnNewPreset.TabIndex = 0;
		this.ttButtons.SetToolTip(this.btnNewPreset, "Create new preset");
		this.btnNewPreset.UseVisualStyleBackColor = true;
		this.btnNewPreset.Click += new EventHandler(this.btnNewPreset_Click);
		// lbPresets
		this.lbPresets.FormattingEnabled = true;
		this.lbPresets.Location = new Point(6, 58);
		this.lbPresets.Name = "lbPresets";
		this.lbPresets.Size = new Size(184, 290);
		this.lbPresets.TabIndex = 5;
		this.lbPresets.SelectedIndexChanged += new EventHandler(this.lbPresets_SelectedIndexChanged);
		// pbReportBackground
		this.pbReportBackground.Image = (Image)resources.GetObject("pbReportBackground.Image");
		this.pbReportBackground.InitialImage = (Image)resources.GetObject("pbReportBackground.InitialImage");
		this.pbReportBackground.Location = new Point(31, 317);
		this.pbReportBackground.Name = "pbReportBackground";
		this.pbReportBackground.Size = new Size(9, 9);
		this.pbReportBackground.TabIndex = 8;
		this.pbReportBackground.TabStop = false;
		this.pbReportBackground.Visible = false;
		// grpParams
		this.grpParams.Controls.Add(this.numShadingRate);
		this.grpParams.Controls.Add(this.cbFur);
		this.grpParams.Controls.Add(this.lbFur);
		this.grpParams.Controls.Add(this.lblDlss);
		this.grpParams.Controls.Add(this.cbDlss);
		this.grpParams.Controls.Add(this.lblRtx);
		this.grpParams.Controls.Add(this.lblDirectX);
		this.grpParams.Controls.Add(this.cbDirectX);
		this.grpParams.Controls.Add(this.cbRtx);
		this.grpParams.Controls.Add(this.lbShadingRate);
		this.grpParams.Controls.Add(this.lblPhysX);
		this.grpParams.Controls.Add(this.cbPhysX);
		this.grpParams.Controls.Add(this.cbTesselation);
		this.grpParams.Controls.Add(this.lblTesselation);
		this.grpParams.Controls.Add(this.cbMotionBlur);
		this.grpParams.Controls.Add(this.lblMotionBlur);
		this.grpParams.Controls.Add(this.lblResolution);
		this.grpParams.Controls.Add(this.cbResolution);
		this.grpParams.Controls.Add(this.cbQuality);
		this.grpParams.Controls.Add(this.lblTextureFiltering);
		this.grpParams.Controls.Add(this.lblQuality);
		this.grpParams.Controls.Add(this.cbTextureFiltering);
		this.grpParams.Location = new Point(332, 12);
		this.grpParams.Name = "grpParams";
		this.grpParams.Size = new Size(249, 314);
		this.grpParams.TabIndex = 1;
		this.grpParams.TabStop = false;
		this.grpParams.Text = "Graphics";
		// numShadingRate
		this.numShadingRate.Location = new Point(110, 289);
		this.numShadingRate.Maximum = new decimal(new int[] { 400, 0, 0, 0 });
		this.numShadingRate.Minimum = new decimal(new int[] { 50, 0, 0, 0 });
		this.numShadingRate.Name = "numShadingRate";
		this.numShadingRate.Size = new Size(133, 20);
		this.numShadingRate.TabIndex = 2;
		this.numShadingRate.TextAlign = HorizontalAlignment.Right;
		this.numShadingRate.Value = new decimal(new int[] { 50, 0, 0, 0 });
		this.numShadingRate.ValueChanged += new EventHandler(this.numShadingRate_ValueChanged);
		// cbFur
		this.cbFur.DropDownStyle = ComboBoxStyle.DropDownList;
		this.cbFur.FormattingEnabled = true;
		this.cbFur.Items.AddRange(new object[] { "Off", "On" });
		this.cbFur.Location = new Point(110, 208);
		this.cbFur.Name = "cbFur";
		this.cbFur.Size = new Size(133, 21);
		this.cbFur.TabIndex = 33;
		this.cbFur.SelectedIndexChanged += new EventHandler(this.cbFur_SelectedIndexChanged);
		// lbFur
		this.lbFur.AutoSize = true;
		this.lbFur.Location = new Point(6, 211);
		this.lbFur.Name = "lbFur";
		this.lbFur.Size = new Size(54, 13);
		this.lbFur.TabIndex = 32;
		this.lbFur.Text = "Hairworks";
		// lblDlss
		this.lblDlss.AutoSize = true;
		this.lblDlss.Location = new Point(6, 265);
		this.lblDlss.Name = "lblDlss";
		this.lblDlss.Size = new Size(35, 13);
		this.lblDlss.TabIndex = 31;
		this.lblDlss.Text = "DLSS";
		// cbDlss
		this.cbDlss.DropDownStyle = ComboBoxStyle.DropDownList;
		this.cbDlss.FormattingEnabled = true;
		this.cbDlss.Items.AddRange(new object[] { "Off", "On" });
		this.cbDlss.Location = new Point(110, 262);
		this.cbDlss.Name = "cbDlss";
		this.cbDlss.Size = new Size(133, 21);
		this.cbDlss.TabIndex = 30;
		this.cbDlss.SelectedIndexChanged += new EventHandler(this.cbDlss_SelectedIndexChanged);
		// lblRtx
		this.lblRtx.AutoSize = true;
		this.lblRtx.Location = new Point(6, 238);
		this.lblRtx.Name = "lblRtx";
		this.lblRtx.Size = new Size(57, 13);
		this.lblRtx.TabIndex = 29;
		this.lblRtx.Text = "Ray Trace";
		// lblDirectX
		this.lblDirectX.AutoSize = true;
		this.lblDirectX.Location = new Point(6, 22);
		this.lblDirectX.Name = "lblDirectX";
		this.lblDirectX.Size = new Size(42, 13);
		this.lblDirectX.TabIndex = 10;
		this.lblDirectX.Text = "DirectX";
		// cbDirectX
		this.cbDirectX.DropDownStyle = ComboBoxStyle.DropDownList;
		this.cbDirectX.FormattingEnabled = true;
		this.cbDirectX.Location = new Point(110, 19);
		this.cbDirectX.Name = "cbDirectX";
		this.cbDirectX.Size = new Size(133, 21);
		this.cbDirectX.TabIndex = 0;
		this.cbDirectX.TabStop = false;
		this.cbDirectX.SelectedIndexChanged += new EventHandler(this.cbDirectX_SelectedIndexChanged);
		// cbRtx
		this.cbRtx.DropDownStyle = ComboBoxStyle.DropDownList;
		this.cbRtx.FormattingEnabled = true;
		this.cbRtx.Location = new Point(110, 235);
		this.cbRtx.Name = "cbRtx";
		this.cbRtx.Size = new Size(133, 21);
		this.cbRtx.TabIndex = 26;
		this.cbRtx.SelectedIndexChanged += new EventHandler(this.cbRtx_SelectedIndexChanged);
		// lbShadingRate
		this.lbShadingRate.AutoSize = true;
		this.lbShadingRate.Location = new Point(6, 291);
		this.lbShadingRate.Name = "lbShadingRate";
		this.lbShadingRate.Size = new Size(86, 13);
		this.lbShadingRate.TabIndex = 14;
		this.lbShadingRate.Text = "Shading Rate, %";
		// lblPhysX
		this.lblPhysX.AutoSize = true;
		this.lblPhysX.Location = new Point(6, 184);
		this.lblPhysX.Name = "lblPhysX";
		this.lblPhysX.Size = new Size(89, 13);
		this.lblPhysX.TabIndex = 24;
		this.lblPhysX.Text = "Advanced PhysX";
		// cbPhysX
		this.cbPhysX.DropDownStyle = ComboBoxStyle.DropDownList;
		this.cbPhysX.FormattingEnabled = true;
		this.cbPhysX.Items.AddRange(new object[] { "Off", "On" });
		this.cbPhysX.Location = new Point(110, 181);
		this.cbPhysX.Name = "cbPhysX";
		this.cbPhysX.Size = new Size(133, 21);
		this.cbPhysX.TabIndex = 7;
		this.cbPhysX.SelectedIndexChanged += new EventHandler(this.cbPhysX_SelectedIndexChanged);
		// cbTesselation
		this.cbTesselation.DropDownStyle = ComboBoxStyle.DropDownList;
		this.cbTesselation.FormattingEnabled = true;
		this.cbTesselation.Items.AddRange(new object[] { "Off", "Full" });
		this.cbTesselation.Location = new Point(110, 154);
		this.cbTesselation.Name = "cbTesselation";
		this.cbTesselation.Size = new Size(133, 21);
		this.cbTesselation.TabIndex = 5;
		this.cbTesselation.SelectedIndexChanged += new EventHandler(this.cbTesselation_SelectedIndexChanged);
		// lblTesselation
		this.lblTesselation.AutoSize = true;
		this.lblTesselation.Location = new Point(6, 157);
		this.lblTesselation.Name = "lblTesselation";
		this.lblTesselation.Size = new Size(61, 13);
		this.lblTesselation.TabIndex = 22;
		this.lblTesselation.Text = "Tesselation";
		// cbMotionBlur
		this.cbMotionBlur.DropDownStyle = ComboBoxStyle.DropDownList;
		this.cbMotionBlur.FormattingEnabled = true;
		this.cbMotionBlur.Items.AddRange(new object[] { "Low", "Normal", "High" });
		this.cbMotionBlur.Location = new Point(110, 127);
		this.cbMotionBlur.Name = "cbMotionBlur";
		this.cbMotionBlur.Size = new Size(133, 21);
		this.cbMotionBlur.TabIndex = 4;
		this.cbMotionBlur.SelectedIndexChanged += new EventHandler(this.cbMotionBlur_SelectedIndexChanged);
		// lblMotionBlur
		this.lblMotionBlur.AutoSize = true;
		this.lblMotionBlur.Location = new Point(6, 130);
		this.lblMotionBlur.Name = "lblMotionBlur";
		this.lblMotionBlur.Size = new Size(60, 13);
		this.lblMotionBlur.TabIndex = 20;
		this.lblMotionBlur.Text = "Motion Blur";
		// lblResolution
		this.lblResolution.AutoSize = true;
		this.lblResolution.Location = new Point(6, 49);
		this.lblResolution.Name = "lblResolution";
		this.lblResolution.Size = new Size(57, 13);
		this.lblResolution.TabIndex = 16;
		this.lblResolution.Text = "Resolution";
		// cbResolution
		this.cbResolution.DropDownStyle = ComboBoxStyle.DropDownList;
		this.cbResolution.FormattingEnabled = true;
		this.cbResolution.Location = new Point(110, 46);
		this.cbResolution.Name = "cbResolution";
		this.cbResolution.Size = new Size(133, 21);
		this.cbResolution.TabIndex = 0;
		this.cbResolution.SelectedIndexChanged += new EventHandler(this.cbResolution_SelectedIndexChanged);
		// cbQuality
		this.cbQuality.DropDownStyle = ComboBoxStyle.DropDownList;
		this.cbQuality.FormattingEnabled = true;
		this.cbQuality.Items.AddRange(new object[] { "Low", "Medium", "High", "Ultra", "Extreme" });
		this.cbQuality.Location = new Point(110, 73);
		this.cbQuality.Name = "cbQuality";
		this.cbQuality.Size = new Size(133, 21);
		this.cbQuality.TabIndex = 1;
		this.cbQuality.SelectedIndexChanged += new EventHandler(this.cbQuality_SelectedIndexChanged);
		// lblTextureFiltering
		this.lblTextureFiltering.AutoSize = true;
		this.lblTextureFiltering.Location = new Point(6, 103);
		this.lblTextureFiltering.Name = "lblTextureFiltering";
		this.lblTextureFiltering.Size = new Size(82, 13);
		this.lblTextureFiltering.TabIndex = 14;
		this.lblTextureFiltering.Text = "Texture Filtering";
		// lblQuality
		this.lblQuality.AutoSize = true;
		this.lblQuality.Location = new Point(6, 76);
		this.lblQuality.Name = "lblQuality";
		this.lblQuality.Size = new Size(39, 13);
		this.lblQuality.TabIndex = 13;
		this.lblQuality.Text = "Quality";
		// cbTextureFiltering
		this.cbTextureFiltering.DropDownStyle = ComboBoxStyle.DropDownList;
		this.cbTextureFiltering.FormattingEnabled = true;
		this.cbTextureFiltering.Items.AddRange(new object[] { "AF 4X", "AF 16X" });
		this.cbTextureFiltering.Location = new Point(110, 100);
		this.cbTextureFiltering.Name = "cbTextureFiltering";
		this.cbTextureFiltering.Size = new Size(133, 21);
		this.cbTextureFiltering.TabIndex = 3;
		this.cbTextureFiltering.SelectedIndexChanged += new EventHandler(this.cbTextureFiltering_SelectedIndexChanged);
		// lblVSync
		this.lblVSync.AutoSize = true;
		this.lblVSync.Enabled = false;
		this.lblVSync.Location = new Point(15, 285);
		this.lblVSync.Name = "lblVSync";
		this.lblVSync.Size = new Size(38, 13);
		this.lblVSync.TabIndex = 27;
		this.lblVSync.Text = "VSync";
		this.lblVSync.Visible = false;
		// cbVSync
		this.cbVSync.DropDownStyle = ComboBoxStyle.DropDownList;
		this.cbVSync.Enabled = false;
		this.cbVSync.FormattingEnabled = true;
		this.cbVSync.Location = new Point(59, 276);
		this.cbVSync.Name = "cbVSync";
		this.cbVSync.Size = new Size(55, 21);
		this.cbVSync.TabIndex = 6;
		this.cbVSync.Visible = false;
		this.cbVSync.SelectedIndexChanged += new EventHandler(this.cbVSync_SelectedIndexChanged);
		// lbSSAA
		this.lbSSAA.AutoSize = true;
		this.lbSSAA.Enabled = false;
		this.lbSSAA.Location = new Point(22, 333);
		this.lbSSAA.Name = "lbSSAA";
		this.lbSSAA.Size = new Size(35, 13);
		this.lbSSAA.TabIndex = 14;
		this.lbSSAA.Text = "SSAA";
		this.lbSSAA.Visible = false;
		// cbSSAA
		this.cbSSAA.DropDownStyle = ComboBoxStyle.DropDownList;
		this.cbSSAA.Enabled = false;
		this.cbSSAA.FormattingEnabled = true;
		this.cbSSAA.Location = new Point(56, 322);
		this.cbSSAA.Name = "cbSSAA";
		this.cbSSAA.Size = new Size(70, 21);
		this.cbSSAA.TabIndex = 2;
		this.cbSSAA.Visible = false;
		this.cbSSAA.SelectedIndexChanged += new EventHandler(this.cbSSAA_SelectedIndexChanged);
		// numRuns
		this.numRuns.Location = new Point(110, 20);
		this.numRuns.Maximum = new decimal(new int[] { 99, 0, 0, 0 });
		this.numRuns.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
		this.numRuns.Name = "numRuns";
		this.numRuns.Size = new Size(133, 20);
		this.numRuns.TabIndex = 1;
		this.numRuns.TextAlign = HorizontalAlignment.Right;
		this.numRuns.Value = new decimal(new int[] { 3, 0, 0, 0 });
		this.numRuns.ValueChanged += new EventHandler(this.numRuns_ValueChanged);
		// cbScene
		this.cbScene.DropDownStyle = ComboBoxStyle.DropDownList;
		this.cbScene.Enabled = false;
		this.cbScene.Location = new Point(54, 353);
		this.cbScene.Name = "cbScene";
		this.cbScene.Size = new Size(66, 21);
		this.cbScene.TabIndex = 0;
		this.cbScene.Visible = false;
		this.cbScene.SelectedIndexChanged += new EventHandler(this.cbScene_SelectedIndexChanged);
		// lblRuns
		this.lblRuns.AutoSize = true;
		this.lblRuns.Location = new Point(6, 22);
		this.lblRuns.Name = "lblRuns";
		this.lblRuns.Size = new Size(32, 13);
		this.lblRuns.TabIndex = 0;
		this.lblRuns.Text = "Runs";
		// lblScene
		this.lblScene.AutoSize = true;
		this.lblScene.Enabled = false;
		this.lblScene.Location = new Point(19, 354);
		this.lblScene.Name = "lblScene";
		this.lblScene.Size = new Size(38, 13);
		this.lblScene.TabIndex = 0;
		this.lblScene.Text = "Scene";
		this.lblScene.Visible = false;
		// pbBenchLogo
		this.pbBenchLogo.Image = (Image)resources.GetObject("pbBenchLogo.Image");
		this.pbBenchLogo.InitialImage = (Image)resources.GetObject("pbBenchLogo.InitialImage");
		this.pbBenchLogo.Location = new Point(7, 12);
		this.pbBenchLogo.Name = "pbBenchLogo";
		this.pbBenchLogo.Size = new Size(117, 398);
		this.pbBenchLogo.TabIndex = 7;
		this.pbBenchLogo.TabStop = false;
		// btnRun
		this.btnRun.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
		this.btnRun.Location = new Point(416, 381);
		this.btnRun.Name = "btnRun";
		this.btnRun.Size = new Size(81, 29);
		this.btnRun.TabIndex = 4;
		this.btnRun.Text = "Run";
		this.btnRun.UseVisualStyleBackColor = true;
		this.btnRun.Click += new EventHandler(this.btnRun_Click);
		// grpBench
		this.grpBench.Controls.Add(this.lblRuns);
		this.grpBench.Controls.Add(this.numRuns);
		this.grpBench.Location = new Point(332, 332);
		this.grpBench.Name = "grpBench";
		this.grpBench.Size = new Size(249, 45);
		this.grpBench.TabIndex = 2;
		this.grpBench.TabStop = false;
		this.grpBench.Text = "Benchmark";
		// benchmark_window
		this.AutoScaleDimensions = new SizeF(6f, 13f);
		this.AutoScaleMode = AutoScaleMode.Font;
		this.ClientSize = new Size(587, 422);
		this.Controls.Add(this.cbVSync);
		this.Controls.Add(this.lblVSync);
		this.Controls.Add(this.lblScene);
		this.Controls.Add(this.cbScene);
		this.Controls.Add(this.lbSSAA);
		this.Controls.Add(this.cbSSAA);
		this.Controls.Add(this.grpBench);
		this.Controls.Add(this.btnRun);
		this.Controls.Add(this.pbReportBackground);
		this.Controls.Add(this.pbBenchLogo);
		this.Controls.Add(this.grpParams);
		this.Controls.Add(this.grpPresets);
		this.Controls.Add(this.btnClose);
		this.Controls.Add(this.btnRunAll);
		this.FormBorderStyle = FormBorderStyle.FixedSingle;
		this.Icon = (Icon)resources.GetObject("$this.Icon");
		this.MaximizeBox = false;
		this.Name = "benchmark_window";
		this.SizeGripStyle = SizeGripStyle.Hide;
		this.StartPosition = FormStartPosition.CenterScreen;
		this.Text = "Metro Exodus Benchmark [v0.00 x64]";
		this.FormClosing += new FormClosingEventHandler(this.benchmark_window_FormClosing);
		this.Load += new EventHandler(this.benchmark_window_Load);
		this.grpPresets.ResumeLayout(false);
		this.grpPresets.PerformLayout();
		((ISupportInitialize)this.pbReportBackground).EndInit();
		this.grpParams.ResumeLayout(false);
		this.grpParams.PerformLayout();
		((ISupportInitialize)this.numShadingRate).EndInit();
		((ISupportInitialize)this.numRuns).EndInit();
		((ISupportInitialize)this.pbBenchLogo).EndInit();
		this.grpBench.ResumeLayout(false);
		this.grpBench.PerformLayout();
		this.ResumeLayout(false);
		this.PerformLayout();
	}

	private void btnClose_Click(object sender, EventArgs e) {
		// Closing raises FormClosing, where unsaved presets are handled.
		this.Close();
	}

	private void btnRunBenchmark_Click(object sender, EventArgs e) {
		// The confirmation is skipped only when exactly one preset is listed.
		if (this.lbPresets.Items.Count == 1 || MessageBox.Show("You have selected multiple presets to run in sequence and this might take a while.\nDo you really want to start?", "Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk) == DialogResult.Yes)
			this.run_benchmark_list(false, null, false, string.Empty);
	}

	private void btnOpenPreset_Click(object sender, EventArgs e) {
		// An empty filter shows every file.
		this.openFileDialog.Filter = "";
		if (this.openFileDialog.ShowDialog() != DialogResult.OK)
			return;
		// Named after the chosen file and started on the newest API before the file is loaded into
		// it.
		var b = new bench_params(this.openFileDialog.SafeFileName, (params_base)this.cbDirectX.Items[this.cbDirectX.Items.Count - 1]);
		if (!b.load(this.openFileDialog.FileName)) {
			((IDisposable)b).Dispose();
			return;
		}
		// Aligns the loaded preset with this machine before it is compared with the listed ones.
		this.check_supported_api_and_resolutions(b);
		for (int x = 0; x < this.lbPresets.Items.Count; x++) {
			var h = (bench_params)this.lbPresets.Items[x];
			// Only a preset with the same name is a candidate for replacement.
			if (h._name != b._name)
				continue;
			// A nonzero result means an identical preset is already listed, so nothing is added.
			if (h.op_Equality(b) != 0) {
				MessageBox.Show("Preset [" + h._name + "] already exist!", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}
			if (MessageBox.Show("Replace old preset [" + h._name + "]?", "Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
				return;
			// Values are copied into the listed object so the entry keeps its place in the list.
			h._dx_api = b._dx_api;
			h._resolution = b._resolution;
			h._quality = b._quality;
			h._texture_filtering = b._texture_filtering;
			h._physx = b._physx;
			h._rtx = b._rtx;
			h._dlss = b._dlss;
			h._fur = b._fur;
			h._tesselation = b._tesselation;
			h._ssaa = b._ssaa;
			h._blur_level = b._blur_level;
			h._vsync = b._vsync;
			h._shading_rate = b._shading_rate;
			h._scene = b._scene;
			h._runs = b._runs;
			this.update_selected_preset();
			return;
		}
		// A preset with a new name is appended and selected, which loads it into the controls.
		this.lbPresets.Items.Add(b);
		this.lbPresets.SelectedIndex = this.lbPresets.Items.Count - 1;
	}

	/// <summary>
	/// Adds an unsaved preset with a new preset's defaults on this machine's newest API and
	/// resolution, and selects it.
	/// </summary>
	private void btnNewPreset_Click(object sender, EventArgs e) {
		// The number is the list size plus one, e.g. "New preset 7" with six presets listed.
		var b = new bench_params("New preset " + (this.lbPresets.Items.Count + 1), (params_base)this.cbDirectX.Items[this.cbDirectX.Items.Count - 1]);
		this.check_supported_api_and_resolutions(b);
		this.lbPresets.Items.Add(b);
		this.lbPresets.SelectedIndex = this.lbPresets.Items.Count - 1;
	}

	/// <summary>
	/// Adds an unsaved copy of the selected preset, named after it, and selects it.
	/// </summary>
	private void btnClonePreset_Click(object sender, EventArgs e) {
		var a = (bench_params)this.lbPresets.Items[this.lbPresets.SelectedIndex];
		// Arguments follow the constructor order used by load_default_presets.
		var b = new bench_params(a._name + " copy", a._resolution, a._ssaa, a._dx_api, a._rtx, a._vsync, a._quality, a._texture_filtering, a._tesselation, a._physx, a._dlss, a._blur_level, a._fur, a._shading_rate, a._scene, a._runs);
		this.lbPresets.Items.Add(b);
		this.lbPresets.SelectedIndex = this.lbPresets.Items.Count - 1;
	}

	/// <summary>
	/// Offers a save dialog with name.mbcfg as the default file name.
	/// </summary>
	private void btnSavePreset_Click(object sender, EventArgs e) {
		var b = (bench_params)this.lbPresets.Items[this.lbPresets.SelectedIndex];
		this.saveFileDialog.FileName = b._name + ".mbcfg";
		this.saveFileDialog.Filter = "";
		// The dialog opens only for an unsaved preset; the buttons are refreshed after a
		// successful save.
		if (!b._saved && this.saveFileDialog.ShowDialog() == DialogResult.OK && b.save(this.saveFileDialog.FileName))
			this.update_params_access();
	}

	private void btnDeletePreset_Click(object sender, EventArgs e) {
		// Selects the entry before the deleted one, or the new first entry when the first was
		// deleted: deleting index 3 selects 2, deleting index 0 selects 0.
		var next = this.lbPresets.SelectedIndex == 0 ? 0 : this.lbPresets.SelectedIndex - 1;
		this.lbPresets.Items.Remove(this.lbPresets.SelectedItem);
		// An empty list leaves nothing selected.
		this.lbPresets.SelectedIndex = this.lbPresets.Items.Count != 0 ? next : -1;
	}

	/// <summary>
	/// Builds the list of preset files for the next start. Default presets are skipped; an unsaved
	/// preset is written to its own file when auto-save is on and it has one, otherwise a save
	/// dialog is shown. A failed or cancelled save leaves that preset out, and closing is never
	/// cancelled.
	/// </summary>
	private void benchmark_window_FormClosing(object sender, FormClosingEventArgs e) {
		var presets = new string[0];
		for (int x = 0; x < this.lbPresets.Items.Count; x++) {
			var b = (bench_params)this.lbPresets.Items[x];
			if (b.is_default())
				continue;
			if (!b._saved) {
				if (this._save_changes_on_exit && !string.IsNullOrEmpty(b.file_name())) {
					if (!b.save(b.file_name()))
						continue;
				} else {
					this.saveFileDialog.FileName = b._name + ".mbcfg";
					this.saveFileDialog.Filter = "";
					if (this.saveFileDialog.ShowDialog() != DialogResult.OK || !b.save(this.saveFileDialog.FileName))
						continue;
				}
			}
			// The array grows by one entry per kept preset.
			Array.Resize(ref presets, presets.Length + 1);
			presets[presets.Length - 1] = b.file_name();
		}
		// A string array is stored as a multi-string value, the type Load expects when reading
		// "Presets".
		Registry.SetValue(registry_key, "Presets", presets);
	}

	/// <summary>
	/// Below API value 3 (DirectX 12) ray tracing and cbDlss are forced to their first entry and
	/// disabled; those assignments fire their own handlers, which update the preset.
	/// </summary>
	private void cbDirectX_SelectedIndexChanged(object sender, EventArgs e) {
		if (this.lbPresets.SelectedIndex < 0)
			return;
		Debug.Assert(this.cbDirectX.SelectedIndex >= 0);
		if (((params_base)this.cbDirectX.Items[this.cbDirectX.SelectedIndex])._res_val < 3U) {
			this.cbDlss.SelectedIndex = 0;
			this.cbRtx.SelectedIndex = 0;
			this.cbDlss.Enabled = false;
			this.cbRtx.Enabled = false;
		} else {
			this.cbDlss.Enabled = true;
			this.cbRtx.Enabled = true;
		}
		var a = (bench_params)this.lbPresets.Items[this.lbPresets.SelectedIndex];
		var b = (params_base)this.cbDirectX.Items[this.cbDirectX.SelectedIndex];
		// Compared by reference, since both sides hold cbDirectX entries.
		if (!ReferenceEquals(a._dx_api, b)) {
			a._dx_api = b;
			this.mark_preset_unsaved((uint)this.lbPresets.SelectedIndex);
		}
	}

	private void cbResolution_SelectedIndexChanged(object sender, EventArgs e) {
		if (this.lbPresets.SelectedIndex < 0)
			return;
		Debug.Assert(this.cbResolution.SelectedIndex >= 0);
		var a = (bench_params)this.lbPresets.Items[this.lbPresets.SelectedIndex];
		var b = (params_resolution)this.cbResolution.Items[this.cbResolution.SelectedIndex];
		// Compared by _res_val rather than by object.
		if (a._resolution._res_val != b._res_val) {
			a._resolution = b;
			this.mark_preset_unsaved((uint)this.lbPresets.SelectedIndex);
		}
	}

	private void cbQuality_SelectedIndexChanged(object sender, EventArgs e) {
		if (this.lbPresets.SelectedIndex < 0)
			return;
		Debug.Assert(this.cbQuality.SelectedIndex >= 0);
		this.update_quality_descriptions();
		var a = (bench_params)this.lbPresets.Items[this.lbPresets.SelectedIndex];
		// Each handler writes and marks unsaved only when the value differs, so refreshing the
		// controls with a preset's own values changes nothing.
		if (a._quality != Convert.ToUInt32(this.cbQuality.SelectedIndex)) {
			a._quality = Convert.ToUInt32(this.cbQuality.SelectedIndex);
			this.mark_preset_unsaved((uint)this.lbPresets.SelectedIndex);
		}
	}

	private void cbTextureFiltering_SelectedIndexChanged(object sender, EventArgs e) {
		if (this.lbPresets.SelectedIndex < 0)
			return;
		Debug.Assert(this.cbTextureFiltering.SelectedIndex >= 0);
		var a = (bench_params)this.lbPresets.Items[this.lbPresets.SelectedIndex];
		if (a._texture_filtering != Convert.ToUInt32(this.cbTextureFiltering.SelectedIndex)) {
			a._texture_filtering = Convert.ToUInt32(this.cbTextureFiltering.SelectedIndex);
			this.mark_preset_unsaved((uint)this.lbPresets.SelectedIndex);
		}
	}

	private void cbScene_SelectedIndexChanged(object sender, EventArgs e) {
		if (this.lbPresets.SelectedIndex < 0)
			return;
		Debug.Assert(this.cbScene.SelectedIndex >= 0);
		var a = (bench_params)this.lbPresets.Items[this.lbPresets.SelectedIndex];
		if (a._scene != Convert.ToUInt32(this.cbScene.SelectedIndex)) {
			a._scene = Convert.ToUInt32(this.cbScene.SelectedIndex);
			this.mark_preset_unsaved((uint)this.lbPresets.SelectedIndex);
		}
	}

	private void lbPresets_SelectedIndexChanged(object sender, EventArgs e) {
		this.update_selected_preset();
	}

	private void chkLoadLast_CheckedChanged(object sender, EventArgs e) {
		// The choice is kept in the field and written to the registry at once.
		var a = this.chkLoadLast.Checked;
		this._load_last_preset = a;
		Registry.SetValue(registry_key, "LoadLast", a);
	}

	private void chkSaveOnExit_CheckedChanged(object sender, EventArgs e) {
		// Read by FormClosing to decide between saving to the preset's file and showing a dialog.
		var a = this.chkSaveOnExit.Checked;
		this._save_changes_on_exit = a;
		Registry.SetValue(registry_key, "AutoSaveChanges", a);
	}

	private void numRuns_ValueChanged(object sender, EventArgs e) {
		if (this.lbPresets.SelectedIndex < 0)
			return;
		Debug.Assert(this.numRuns.Value >= 0);
		var a = (bench_params)this.lbPresets.Items[this.lbPresets.SelectedIndex];
		// NumericUpDown values are decimal, converted to the preset's unsigned count.
		if (a._runs != Convert.ToUInt32(this.numRuns.Value)) {
			a._runs = Convert.ToUInt32(this.numRuns.Value);
			this.mark_preset_unsaved((uint)this.lbPresets.SelectedIndex);
		}
	}

	private void numShadingRate_ValueChanged(object sender, EventArgs e) {
		if (this.lbPresets.SelectedIndex < 0)
			return;
		Debug.Assert(this.numShadingRate.Value >= 0);
		var a = (bench_params)this.lbPresets.Items[this.lbPresets.SelectedIndex];
		if (a._shading_rate != Convert.ToUInt32(this.numShadingRate.Value)) {
			a._shading_rate = Convert.ToUInt32(this.numShadingRate.Value);
			this.mark_preset_unsaved((uint)this.lbPresets.SelectedIndex);
		}
	}

	private void cbPhysX_SelectedIndexChanged(object sender, EventArgs e) {
		if (this.lbPresets.SelectedIndex < 0)
			return;
		Debug.Assert(this.cbPhysX.SelectedIndex >= 0);
		var a = (bench_params)this.lbPresets.Items[this.lbPresets.SelectedIndex];
		if (a._physx != Convert.ToUInt32(this.cbPhysX.SelectedIndex)) {
			a._physx = Convert.ToUInt32(this.cbPhysX.SelectedIndex);
			this.mark_preset_unsaved((uint)this.lbPresets.SelectedIndex);
		}
	}

	private void cbRtx_SelectedIndexChanged(object sender, EventArgs e) {
		if (this.lbPresets.SelectedIndex < 0)
			return;
		Debug.Assert(this.cbRtx.SelectedIndex >= 0);
		var a = (bench_params)this.lbPresets.Items[this.lbPresets.SelectedIndex];
		var b = (params_base)this.cbRtx.Items[this.cbRtx.SelectedIndex];
		if (!ReferenceEquals(a._rtx, b)) {
			a._rtx = b;
			this.mark_preset_unsaved((uint)this.lbPresets.SelectedIndex);
		}
	}

	private void cbDlss_SelectedIndexChanged(object sender, EventArgs e) {
		// Turning cbDlss on sets the shading rate to 100 and locks it; that assignment fires
		// numShadingRate_ValueChanged, which stores 100 in the preset before _dlss is stored here.
		var full_shading_rate = 100;
		if (this.lbPresets.SelectedIndex < 0)
			return;
		Debug.Assert(this.cbDlss.SelectedIndex >= 0);
		if (Convert.ToUInt32(this.cbDlss.SelectedIndex) != 0U) {
			this.numShadingRate.Value = full_shading_rate;
			this.numShadingRate.Enabled = false;
		} else {
			this.numShadingRate.Enabled = true;
		}
		var a = (bench_params)this.lbPresets.Items[this.lbPresets.SelectedIndex];
		if (a._dlss != Convert.ToUInt32(this.cbDlss.SelectedIndex)) {
			a._dlss = Convert.ToUInt32(this.cbDlss.SelectedIndex);
			this.mark_preset_unsaved((uint)this.lbPresets.SelectedIndex);
		}
	}

	private void cbFur_SelectedIndexChanged(object sender, EventArgs e) {
		if (this.lbPresets.SelectedIndex < 0)
			return;
		Debug.Assert(this.cbFur.SelectedIndex >= 0);
		var a = (bench_params)this.lbPresets.Items[this.lbPresets.SelectedIndex];
		if (a._fur != Convert.ToUInt32(this.cbFur.SelectedIndex)) {
			a._fur = Convert.ToUInt32(this.cbFur.SelectedIndex);
			this.mark_preset_unsaved((uint)this.lbPresets.SelectedIndex);
		}
	}

	private void cbMotionBlur_SelectedIndexChanged(object sender, EventArgs e) {
		if (this.lbPresets.SelectedIndex < 0)
			return;
		Debug.Assert(this.cbMotionBlur.SelectedIndex >= 0);
		var a = (bench_params)this.lbPresets.Items[this.lbPresets.SelectedIndex];
		if (a._blur_level != Convert.ToUInt32(this.cbMotionBlur.SelectedIndex)) {
			a._blur_level = Convert.ToUInt32(this.cbMotionBlur.SelectedIndex);
			this.mark_preset_unsaved((uint)this.lbPresets.SelectedIndex);
		}
	}

	private void cbSSAA_SelectedIndexChanged(object sender, EventArgs e) {
		if (this.lbPresets.SelectedIndex < 0)
			return;
		Debug.Assert(this.cbSSAA.SelectedIndex >= 0);
		var h = (bench_params)this.lbPresets.Items[this.lbPresets.SelectedIndex];
		var b = (params_base)this.cbSSAA.Items[this.cbSSAA.SelectedIndex];
		// Compared field by field, not by reference.
		if (h._ssaa._res_index != b._res_index || h._ssaa._res_name != b._res_name || h._ssaa._res_val != b._res_val) {
			h._ssaa = b;
			// Reassigning the entry in place makes the list box redraw it.
			this.lbPresets.Items[this.lbPresets.SelectedIndex] = h;
			this.mark_preset_unsaved((uint)this.lbPresets.SelectedIndex);
		}
	}

	private void cbTesselation_SelectedIndexChanged(object sender, EventArgs e) {
		if (this.lbPresets.SelectedIndex < 0)
			return;
		Debug.Assert(this.cbTesselation.SelectedIndex >= 0);
		var a = (bench_params)this.lbPresets.Items[this.lbPresets.SelectedIndex];
		if (a._tesselation != Convert.ToUInt32(this.cbTesselation.SelectedIndex)) {
			a._tesselation = Convert.ToUInt32(this.cbTesselation.SelectedIndex);
			this.mark_preset_unsaved((uint)this.lbPresets.SelectedIndex);
		}
	}

	private void btnRun_Click(object sender, EventArgs e) {
		// Runs only the selected preset, with no confirmation.
		this.run_benchmark_list(true, null, false, string.Empty);
	}

	private void cbVSync_SelectedIndexChanged(object sender, EventArgs e) {
		if (this.lbPresets.SelectedIndex < 0)
			return;
		Debug.Assert(this.cbVSync.SelectedIndex >= 0);
		var a = (bench_params)this.lbPresets.Items[this.lbPresets.SelectedIndex];
		var b = (params_base)this.cbVSync.Items[this.cbVSync.SelectedIndex];
		// Compared by reference, since both sides hold cbVSync entries.
		if (!ReferenceEquals(a._vsync, b)) {
			a._vsync = b;
			this.mark_preset_unsaved((uint)this.lbPresets.SelectedIndex);
		}
	}

	/// <summary>
	/// When disposing, the components are released first and the base form is disposed in the
	/// finally block even if that throws.
	/// </summary>
	protected override void Dispose(bool disposing) {
		if (disposing) {
			try {
				this.release_components();
			} finally {
				base.Dispose(true);
			}
		} else {
			base.Dispose(false);
		}
	}

}
}
