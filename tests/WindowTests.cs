using System.Linq;
using System.Windows.Forms;
using uBenchmark;
using Xunit;

public class WindowTests {
	[Fact]
	public void Load_shows_builtin_presets_and_fills_lists() {
		using (var w = new benchmark_window()) {
			w.Show();
			var presets = (ListBox)w.Controls.Find("lbPresets", true)[0];
			Assert.Equal(new[] { "RTX", "Extreme", "Ultra", "High", "Normal", "Low" }, presets.Items.Cast<object>().Select(p => p.ToString()));
		}
	}
}
