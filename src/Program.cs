/*
 * Picks a mode from the arguments: --shot renders screenshots, --x unpacks a folder with the
 * embedded 7-Zip library and returns 0 or 2, and otherwise a named mutex allows one window, whose
 * AutoDir set by --auto selects MainForm.AutoExit as the result.
 */
using System;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Threading;
using System.Web.Script.Serialization;
using System.Windows.Forms;

namespace XiyouDownloader {
internal static class Program {
	[STAThread]
	static int Main(string[] args) {
		Application.EnableVisualStyles();
		Application.SetCompatibleTextRenderingDefault(false);
		// Runs before any mode branch, so all modes start with it done.
		Http.Init();

		if (args.Length >= 2 && args[0] == "--shot") {       // 截图模式（内部用）：渲染各阶段界面到 PNG 后退出
			MainForm.RenderShots(args[1]);
			return 0;
		}
		if (args.Length >= 3 && args[0] == "--x") {          // 解压自测/外部用：--x zip目录 输出目录
			DateTime t0 = DateTime.Now; long last = 0;
			try {
				string dll = Path.Combine(Path.GetTempPath(), "7zxa-test.dll");
				using (Stream s = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("7zxa.dll"))
				using (FileStream f = File.Create(dll)) s.CopyTo(f);
				SevenZip.Extract(dll, args[1], args[2],
					(d, t) => { if (d - last > (1L << 30)) { last = d; Log.W(string.Format("解压 {0}/{1} MB", d >> 20, t >> 20)); } }, () => false);
				Log.W("解压测试完成，用时 " + (int)(DateTime.Now - t0).TotalSeconds + " 秒");
				return 0;
			} catch (Exception ex) { Log.W("解压测试失败: " + ex); return 2; }
		}
		bool first;
		// first is false when another process already holds this name.
		using (Mutex mu = new Mutex(true, @"Local\XiyouDownloader81", out first)) {
			if (!first) {
				MessageBox.Show("下载器已经在运行了。", "西游·八十一难", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return 1;
			}
			Log.W("==== 下载器启动 ====");
			var form = new MainForm();
			if (args.Length >= 2 && args[0] == "--auto") form.AutoDir = args[1];
			Application.Run(form);
			// Without --auto, AutoDir stays null and the exit code is 0.
			return form.AutoDir != null ? MainForm.AutoExit : 0;
		}
	}
}
internal static class Http {
	static string Url = Environment.GetEnvironmentVariable("XIYOU_URL") ?? "http://127.0.0.1:8081/";
	public static void Init() { ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls12; }
	// Downloads the files that files.json names into dir.
	public static void Fetch(string dir) {
		Directory.CreateDirectory(dir);
		using (WebClient w = new WebClient())
			foreach (string n in new JavaScriptSerializer().Deserialize<string[]>(w.DownloadString(Url + "files.json")))
				w.DownloadFile(Url + n, Path.Combine(dir, n));
	}
}
internal static class Log {
	public static void W(string s) { File.AppendAllText("XiyouDownloader.log", DateTime.Now + " " + s + "\r\n"); }
}
}
