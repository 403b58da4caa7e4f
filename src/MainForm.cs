// The one window; AutoDir makes it install by itself.
using System;
using System.Drawing;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace XiyouDownloader {
internal class MainForm : Form {
	static string[] Stages = { "请填写安装目录", "下载中", "解压中", "安装完成" };
	/// <summary>
	/// Stays 2 unless extraction finishes without throwing, then becomes 0.
	/// </summary>
	public static int AutoExit = 2;
	public string AutoDir;
	TextBox dir = new TextBox { Left = 12, Top = 12, Width = 260 };
	Label stage = new Label { Left = 12, Top = 44, Width = 260, Text = Stages[0] };
	Button go = new Button { Left = 12, Top = 72, Text = "安装" };
	public MainForm() {
		Text = "西游·八十一难"; ClientSize = new Size(284, 108);
		Controls.AddRange(new Control[] { dir, stage, go });
		go.Click += (s, e) => Install();
		// With AutoDir set, the window fills the box and installs as soon as it is first shown,
		// with no click.
		Shown += (s, e) => { if (AutoDir != null) { dir.Text = AutoDir; Install(); } };
	}
	async void Install() {
		string d = dir.Text, parts = Path.Combine(d, "parts"), dll = Path.GetTempPath() + "7zxa.dll";
		// An empty directory returns before the button is disabled.
		if (d == "") return;
		go.Enabled = false;
		try {
			stage.Text = Stages[1];
			// Each await resumes on the UI thread, so the stage label can be set after it.
			await Task.Run(() => Http.Fetch(parts));
			// The embedded library is copied to a temp file because Extract takes a file path.
			using (Stream s = GetType().Assembly.GetManifestResourceStream("7zxa.dll"))
			using (FileStream f = File.Create(dll)) s.CopyTo(f);
			stage.Text = Stages[2];
			await Task.Run(() => SevenZip.Extract(dll, parts, d, (a, t) => { }, () => false));
			AutoExit = 0; stage.Text = Stages[3];
		} catch (Exception ex) { Log.W("安装失败: " + ex); stage.Text = ex.Message; }
		go.Enabled = true;
		if (AutoDir != null) Close();
	}
	public static void RenderShots(string dir) {
		var f = new MainForm(); f.Show();
		// DoEvents lets each label text paint before its screen capture, giving 0.png through
		// 3.png.
		for (int i = 0; i < Stages.Length; i++) {
			f.stage.Text = Stages[i]; Application.DoEvents();
			using (var b = new Bitmap(f.Width, f.Height)) {
				Graphics.FromImage(b).CopyFromScreen(f.Location, Point.Empty, f.Size);
				b.Save(Path.Combine(dir, i + ".png"));
			}
		}
	}
}
}
