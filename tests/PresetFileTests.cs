/*
 * Checks bench_params' .mbcfg round trip. A preset saved to a temporary file loads back equal line
 * for line. A missing file, a truncated or unparsable file, or a path that can't be written makes
 * load or save return false.
 */
using System.IO;
using uBenchmark;
using Xunit;

public class PresetFileTests {
	[Fact]
	public void Saved_preset_opens_again_equal() {
		var file = Path.GetTempFileName();
		var b = new bench_params("Mine", new params_resolution(1600, 900, 4), new params_base { _res_val = 3, _res_index = 3, _res_name = "2x" }, new params_base { _res_val = 3, _res_index = 1, _res_name = "DirectX 12" }, new params_base { _res_val = 2, _res_index = 2, _res_name = "Ultra" }, new params_base { _res_name = "Off" }, 2, 1, 1, 0, 1, 2, 1, 150, 0, 4);
		Assert.True(b.save(file));
		Assert.True(b._saved);
		Assert.Equal(file, b.file_name());

		// The name given here is replaced by the file's name= line.
		var opened = new bench_params("Mine.mbcfg", new params_base());
		Assert.True(opened.load(file));
		Assert.Equal("Mine", opened._name);
		Assert.NotEqual(0, opened.op_Equality(b));
		// load builds this through params_resolution's constructor, so the area is recomputed from
		// width and height rather than read from the file.
		Assert.Equal(1600u * 900u, opened._resolution._res_val);
		opened._shading_rate = 100;
		// One line now differs (shading_rate=100 against 150), so the joined lines differ and
		// op_Equality gives 0.
		Assert.Equal(0, opened.op_Equality(b));
	}

	[Fact]
	public void Missing_or_incomplete_file_does_not_load() {
		var b = new bench_params();
		Assert.False(b.load(Path.Combine(Path.GetTempPath(), "no such preset.mbcfg")));
		var file = Path.GetTempFileName();
		File.WriteAllLines(file, new[] { "name=Half", "dx_api=3,1,DirectX 12" });
		Assert.False(b.load(file));
		File.WriteAllLines(file, new bench_params("Bad", new params_base()).mbcfg_lines());
		// This second runs= line overwrites the first in load's dictionary, so uint.Parse("many")
		// throws and load returns false.
		File.AppendAllText(file, "runs=many\n");
		Assert.False(b.load(file));
		Assert.Null(b.file_name());
		// A path beneath a file rather than a folder can't be written, so save returns false.
		Assert.False(b.save(Path.Combine(file, "sub", "x.mbcfg")));
	}
}
