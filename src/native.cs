// The launcher's native structs, global as its C++ part declared them.

/// <summary>
/// The frame times of every run of one preset, as benchmark_results_m.ToBenchmarksResults fills
/// them: the runs and, behind them, their frame times, in one block of native memory that is freed
/// as one (Marshal.FreeHGlobal on _runs).
/// </summary>
public unsafe struct benchmarks_results {
	public benchmark_result* _runs;
	public ulong _count;

	public ulong size() {
		return this._count;
	}

	public benchmark_result* at(uint run) {
		return this._runs + run;
	}
}

/// <summary>
/// One run: _size frames, the time of each in microseconds.
/// </summary>
public unsafe struct benchmark_result {
	public ulong _size;
	public uint* _offset_of_timing;
}

/// <summary>
/// The native form of a preset: bench_params' values as plain fields, each list entry by its value.
/// The scene and the number of runs are handed on beside it.
/// </summary>
internal unsafe struct benchmark_params {
	internal char* _name;
	internal uint _dx_api;
	internal uint _res_width;
	internal uint _res_height;
	internal uint _ssaa;
	internal uint _rtx;
	internal uint _vsync;
	internal uint _quality;
	internal uint _texture_filtering;
	internal uint _tesselation;
	internal uint _physx;
	internal uint _dlss;
	internal uint _blur_level;
	internal uint _fur;
	internal uint _shading_rate;
}

/// <summary>
/// The newest DirectX this machine supports (3 = DirectX 12, 2 = DirectX 11), or the error of the
/// DirectX 11 check when neither is.
/// </summary>
internal struct d3d_api_checker {
	internal int _api;
}

/// <summary>
/// What the DirectX 12 check creates: the device, released by Module1.release_stub_DirectX12.
/// </summary>
internal struct stub_DirectX12 {
	internal ID3D12Device_ptr _device;
}

/// <summary>
/// What the DirectX 11 check creates: the device and its context, released by Module1.release_stub_DX11.
/// </summary>
internal struct stub_DX11 {
	internal ID3D11Device_ptr _device;
	internal ID3D11DeviceContext_ptr _context;
}
