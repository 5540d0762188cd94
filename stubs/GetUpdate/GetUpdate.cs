// Stand-in for the maker's updater GetUpdate.exe and its update server, which can't be had: it reads
// the published version from the file or http://127.0.0.1 address named by UPDATE_SOURCE and writes
// that text to update.neu in the temp folder. With no source set or reachable it writes nothing.
using System;
using System.IO;
using System.Net;
using System.Text;

static class GetUpdate
{
	static void Main ()
	{
		var source = Environment.GetEnvironmentVariable ("UPDATE_SOURCE");
		if (string.IsNullOrEmpty (source)) return;
		try
		{
			var version = source.StartsWith ("http://") ? new WebClient { Encoding = Encoding.UTF8 }.DownloadString (source) : File.ReadAllText (source);
			File.WriteAllText (Path.GetTempPath () + "update.neu", version);
		}
		catch (Exception e)
		{
			Console.Error.WriteLine (e.Message);
		}
	}
}
