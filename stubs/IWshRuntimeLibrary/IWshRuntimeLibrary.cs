// Stand-in for Windows Script Host's COM interop (IWshRuntimeLibrary), which can't be had here: a
// shortcut is saved as a plain text file holding its target and working folder, in place of the
// binary shell-link format.
using System.IO;
using System.Runtime.InteropServices;

namespace IWshRuntimeLibrary
{
	[Guid ("72C24DD5-D70A-438B-8A42-98424B88AFB8")]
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
