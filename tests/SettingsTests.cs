/*
 * Writes a settings file into a new temp folder, loads it from there, and checks typed lookups,
 * skipped lines and missing-key defaults.
 */
using System.IO;
using Xunit;

public class SettingsTests
{
	[Fact]
	public void LoadsTypedSettingsAndSkipsCommentsAndMalformedLines()
	{
		string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		Directory.CreateDirectory(Path.Combine(dir, "assets"));
		File.WriteAllText(Path.Combine(dir, "assets", "settings.txt"),
			"//Hidden=5\nWidth=640\nScale=0.5\nFull=false\nLevel1=a.tmx\nbroken\nx=y=z\n");
		string old = Directory.GetCurrentDirectory();
		// Load finds assets/settings.txt through the working directory, which is restored in
		// finally even if Load throws.
		Directory.SetCurrentDirectory(dir);
		try {
			Settings.Load();
		} finally {
			Directory.SetCurrentDirectory(old);
		}

		Assert.Equal(640, Settings.GetInt("Width"));
		Assert.Equal(640f, Settings.GetFloat("Width"));
		Assert.Equal(0.5f, Settings.GetFloat("Scale"));
		Assert.False(Settings.GetBool("Full"));
		Assert.Equal("a.tmx", Settings.GetString("Level1"));
		// 1 is the missing-key default rather than 5, so the commented line was not stored.
		Assert.Equal(1, Settings.GetInt("//Hidden"));
		Assert.False(Settings.HasString("broken"));
		Assert.False(Settings.HasString("x"));

		// Missing keys give 1, 1f, true and a not-found message.
		Assert.Equal(1, Settings.GetInt("Missing"));
		Assert.Equal(1f, Settings.GetFloat("Missing"));
		Assert.True(Settings.GetBool("Missing"));
		Assert.False(Settings.HasString("Missing"));
		Assert.Equal("Settings: String setting not found: Missing", Settings.GetString("Missing"));
	}
}
