/*
 * Each test starts from a fresh Form1 with the Shake2 key under the current user's registry
 * deleted, and a new temporary install folder that Dispose removes along with the form. Buttons
 * are pressed with PerformClick and results read from control texts, files, the desktop shortcut
 * and the registry. Installing takes two BT_Ok clicks: the first proposes a folder in textBox1,
 * the second installs into whatever folder the box holds.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using Setup_ShakeII;
using Xunit;

// The installer's jobs, clicked through the real Form1; HOME is a temporary folder for the test run.
public class SetupTests : IDisposable
{
	static readonly string Desktop = Environment.GetFolderPath (Environment.SpecialFolder.DesktopDirectory);
	static readonly string Link = Desktop + "/Shake II.lnk";
	readonly string folder = Path.Combine (Path.GetTempPath (), "Shake2-" + Guid.NewGuid ().ToString ("N"));
	Form1 form;

	public SetupTests ()
	{
		Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
		Directory.CreateDirectory (Desktop);
		// The false argument lets the delete pass quietly when the key does not exist.
		Registry.CurrentUser.DeleteSubKeyTree (@"SOFTWARE\Shake2", false);
		Open ();
	}

	public void Dispose ()
	{
		form.Close ();
		if (Directory.Exists (folder)) Directory.Delete (folder, true);
	}

	void Open ()
	{
		form?.Close ();
		form = new Form1 ();
		form.Show ();
	}

	/// <summary>
	/// Controls[name] looks only at the form's direct children, so the named controls must sit on
	/// the form itself.
	/// </summary>
	Control C (string name) => form.Controls[name];

	void Click (string name) => ((Button)C (name)).PerformClick ();

	void Install ()
	{
		Click ("BT_Ok");
		C ("textBox1").Text = folder;
		Click ("BT_Ok");
	}

	[Fact]
	public void InstallsTheGameWithShortcutAndRegistry ()
	{
		Click ("BT_Ok");
		Assert.Equal (Environment.GetFolderPath (Environment.SpecialFolder.CommonApplicationData) + @"\BravaTro\Shake2", C ("textBox1").Text);
		Assert.Equal ("Jetzt Installieren", C ("BT_Ok").Text);
		Assert.False (C ("BTRemove").Visible);
		C ("textBox1").Text = folder;
		Click ("BT_Ok");
		Assert.Contains ("Erfolgreich installiert", C ("textBox2").Text);
		Assert.Equal ("Fertig", C ("BT_Cancel").Text);
		Assert.True (File.Exists (Path.Combine (folder, "Dampfer.exe")));
		Assert.True (File.Exists (Path.Combine (folder, "GetUpdate.exe")));
		// The shortcut is read as plain text lines: the target program, then the working folder.
		Assert.Equal (new[] { folder + @"\Dampfer.exe", folder }, File.ReadAllLines (Link));
		Assert.Equal (folder, Registry.GetValue (@"HKEY_CURRENT_USER\SOFTWARE\Shake2\Install", "Dir", null));
		Assert.Equal (Desktop + @"\Shake II.lnk", Registry.GetValue (@"HKEY_CURRENT_USER\SOFTWARE\Shake2\Install", "Lnk", null));
		Assert.True (File.Exists ("IWshRuntimeLibrary.dll"));

		// The installed game starts from its folder.
		Assert.Contains ("heading 180.0", GameTests.Run (folder, "run 1\n"));
	}

	[Fact]
	public void InstallsAgainOverTheRecordedFolder ()
	{
		Install ();
		File.WriteAllText (Path.Combine (folder, "old.txt"), "");
		Open ();
		// With the folder recorded in the registry, the first click proposes it and shows
		// BTRemove.
		Click ("BT_Ok");
		Assert.Equal (folder, C ("textBox1").Text);
		Assert.True (C ("BTRemove").Visible);
		Click ("BT_Ok");
		Assert.Contains ("Erfolgreich installiert", C ("textBox2").Text);
		// old.txt being gone shows that reinstalling replaces the folder rather than adding to it.
		Assert.False (File.Exists (Path.Combine (folder, "old.txt")));
		Assert.True (File.Exists (Path.Combine (folder, "Dampfer.exe")));
	}

	[Fact]
	public void RemovesFolderAndShortcut ()
	{
		Install ();
		Open ();
		Click ("BT_Ok");
		Click ("BTRemove");
		Assert.Contains ("App wurde entfernt", C ("textBox2").Text);
		Assert.False (Directory.Exists (folder));
		Assert.False (File.Exists (Link));
	}

	[Fact]
	public void ClosingDeletesTheWrittenDll ()
	{
		Install ();
		Assert.True (File.Exists ("IWshRuntimeLibrary.dll"));
		// After an install BT_Cancel reads Fertig; clicking it hides the form and deletes the dll
		// written into the current directory.
		Click ("BT_Cancel");
		Assert.False (form.Visible);
		Assert.False (File.Exists ("IWshRuntimeLibrary.dll"));
	}
}
