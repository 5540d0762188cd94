// Stand-in for Windows Script Host's COM interop (IWshRuntimeLibrary), which can't be had here: a
// shortcut is saved as a plain text file holding its target and working folder, in place of the
// binary shell-link format.
using System.IO;

namespace IWshRuntimeLibrary
{
	public class WshShellClass
	{
		public object CreateShortcut (string PathLink) => new WshShortcut (PathLink);
	}

	public class WshShortcut
	{
		readonly string path;

		public WshShortcut (string path) { this.path = path; }

		public string TargetPath { get; set; }
		public string WorkingDirectory { get; set; }

		public void Save () => File.WriteAllLines (path, new[] { TargetPath, WorkingDirectory });
	}
}
