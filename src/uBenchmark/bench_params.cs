namespace uBenchmark {
using System;
using System.Collections.Generic;
using System.Diagnostics;

/// <summary>
/// One entry of a parameter list (DirectX, SSAA, ray tracing, VSync): its value, its place in the
/// list and the name the list shows.
/// </summary>
public class params_base {
	public uint _res_val;
	public uint _res_index;
	public string _res_name;

	public override string ToString() {
		return this._res_name;
	}
}

/// <summary>
/// One display mode of the resolution list. Its value is its area, which the list is ordered by.
/// </summary>
public class params_resolution : params_base, IDisposable {
	public uint _res_width;
	public uint _res_height;

	public params_resolution(uint width, uint height, uint index) {
		this._res_width = width;
		this._res_height = height;
		this._res_index = index;
		this._res_val = width * height;
	}

	public override string ToString() {
		return this._res_width + " x " + this._res_height;
	}

	// holds nothing that needs releasing
	public void Dispose() {
	}
}

/// <summary>
/// A benchmark preset, shown by name in the presets list. A preset file (*.mbcfg) holds one
/// "key=value" line per value; a list entry is written as "value,index,name" and a resolution as
/// "width,height,index".
/// </summary>
public class bench_params : IDisposable {
	public string _name;
	public params_base _dx_api;
	public params_resolution _resolution;
	public params_base _ssaa;
	public params_base _rtx;
	public params_base _vsync;
	public uint _quality;
	public uint _texture_filtering;
	public uint _tesselation;
	public uint _physx;
	public uint _dlss;
	public uint _blur_level;
	public uint _fur;
	public uint _shading_rate;
	public uint _scene;
	public uint _runs;
	public bool _saved;
	private bool _default;
	private string _file_name;

	public bench_params() : this(string.Empty, new params_base()) {
	}

	/// <summary>
	/// A preset of the lowest settings at 1920 x 1080, full shading rate and three runs.
	/// </summary>
	public bench_params(string name, params_base dx_api) {
		this._name = name;
		this._dx_api = dx_api;
		this._resolution = new params_resolution(1920, 1080, 0);
		this._ssaa = new params_base();
		this._rtx = new params_base();
		this._vsync = new params_base();
		this._shading_rate = 100;
		this._runs = 3;
	}

	public bench_params(string name, params_resolution resolution, params_base ssaa, params_base dx_api, params_base rtx, params_base vsync, uint quality, uint texture_filtering, uint tesselation, uint physx, uint dlss, uint blur_level, uint fur, uint shading_rate, uint scene, uint runs) {
		this._name = name;
		this._resolution = resolution;
		this._ssaa = ssaa;
		this._dx_api = dx_api;
		this._rtx = rtx;
		this._vsync = vsync;
		this._quality = quality;
		this._texture_filtering = texture_filtering;
		this._tesselation = tesselation;
		this._physx = physx;
		this._dlss = dlss;
		this._blur_level = blur_level;
		this._fur = fur;
		this._shading_rate = shading_rate;
		this._scene = scene;
		this._runs = runs;
	}

	unsafe internal bench_params(benchmark_params* p, uint scene, uint runs) : this(new string(p->_name), new params_resolution(p->_res_width, p->_res_height, 0), new params_base { _res_val = p->_ssaa }, new params_base { _res_val = p->_dx_api }, new params_base { _res_val = p->_rtx }, new params_base { _res_val = p->_vsync }, p->_quality, p->_texture_filtering, p->_tesselation, p->_physx, p->_dlss, p->_blur_level, p->_fur, p->_shading_rate, scene, runs) {
	}

	public override string ToString() {
		return this._name;
	}

	public bool is_default() {
		return this._default;
	}

	public void is_default(bool value) {
		this._default = value;
	}

	/// <summary>
	/// The file the preset was last saved to or loaded from, or null.
	/// </summary>
	public string file_name() {
		return this._file_name;
	}

	/// <summary>
	/// Non-zero when every value of both presets is equal.
	/// </summary>
	public int op_Equality(bench_params other) {
		return string.Join("\n", this.mbcfg_lines()) == string.Join("\n", other.mbcfg_lines()) ? 1 : 0;
	}

	/// <summary>
	/// The preset in the .mbcfg format, one line per value. The game takes them on its command line
	/// and leaves them in its parameters file.
	/// </summary>
	internal string[] mbcfg_lines() {
		return new string[] {
			"name=" + this._name,
			"dx_api=" + list_entry(this._dx_api),
			"resolution=" + this._resolution._res_width + "," + this._resolution._res_height + "," + this._resolution._res_index,
			"ssaa=" + list_entry(this._ssaa),
			"rtx=" + list_entry(this._rtx),
			"vsync=" + list_entry(this._vsync),
			"quality=" + this._quality,
			"texture_filtering=" + this._texture_filtering,
			"tesselation=" + this._tesselation,
			"physx=" + this._physx,
			"dlss=" + this._dlss,
			"blur_level=" + this._blur_level,
			"fur=" + this._fur,
			"shading_rate=" + this._shading_rate,
			"scene=" + this._scene,
			"runs=" + this._runs
		};
	}

	private static string list_entry(params_base entry) {
		return entry._res_val + "," + entry._res_index + "," + entry._res_name;
	}

	private static params_base list_entry(string text) {
		var v = text.Split(new char[] { ',' }, 3);
		return new params_base { _res_val = uint.Parse(v[0]), _res_index = uint.Parse(v[1]), _res_name = v[2] };
	}

	/// <summary>
	/// Writes the preset to path and remembers it. False when the file can't be written.
	/// </summary>
	public bool save(string path) {
		try {
			System.IO.File.WriteAllLines(path, this.mbcfg_lines());
		} catch (Exception ex) {
			Debug.WriteLine(ex.ToString());
			return false;
		}
		this._file_name = path;
		this._saved = true;
		return true;
	}

	/// <summary>
	/// Reads a preset file and remembers its path. False when the file is missing, can't be read
	/// or lacks a value; the values read before that are kept.
	/// </summary>
	public bool load(string path) {
		try {
			var v = new Dictionary<string, string>();
			foreach (var line in System.IO.File.ReadAllLines(path)) {
				var at = line.IndexOf('=');
				if (at > 0)
					v[line.Substring(0, at)] = line.Substring(at + 1);
			}
			this._name = v["name"];
			this._dx_api = list_entry(v["dx_api"]);
			var r = v["resolution"].Split(',');
			this._resolution = new params_resolution(uint.Parse(r[0]), uint.Parse(r[1]), uint.Parse(r[2]));
			this._ssaa = list_entry(v["ssaa"]);
			this._rtx = list_entry(v["rtx"]);
			this._vsync = list_entry(v["vsync"]);
			this._quality = uint.Parse(v["quality"]);
			this._texture_filtering = uint.Parse(v["texture_filtering"]);
			this._tesselation = uint.Parse(v["tesselation"]);
			this._physx = uint.Parse(v["physx"]);
			this._dlss = uint.Parse(v["dlss"]);
			this._blur_level = uint.Parse(v["blur_level"]);
			this._fur = uint.Parse(v["fur"]);
			this._shading_rate = uint.Parse(v["shading_rate"]);
			this._scene = uint.Parse(v["scene"]);
			this._runs = uint.Parse(v["runs"]);
		} catch (Exception ex) {
			Debug.WriteLine(ex.ToString());
			return false;
		}
		this._file_name = path;
		this._saved = true;
		return true;
	}

	// holds nothing that needs releasing
	public void Dispose() {
	}
}
}
