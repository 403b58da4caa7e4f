// Stands in for 7zxa.dll, 7-Zip's Windows-only library: Debian's 7zz unpacks the volumes.
using System;
using System.Diagnostics;
using System.IO;

namespace XiyouDownloader {
internal static class SevenZip {
	public static void Extract(string dll, string dir, string outDir, Action<long, long> progress, Func<bool> cancel) {
		var p = Process.Start("7zz", "x -y -t7z.split \"-o" + outDir + "\" \"" + Directory.GetFiles(dir, "*.001")[0] + "\"");
		p.WaitForExit();
		if (p.ExitCode != 0) throw new IOException("7zz 退出码 " + p.ExitCode);
	}
}
}
