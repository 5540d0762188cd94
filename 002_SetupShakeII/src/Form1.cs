/*
 * Runs a two-step installer window for the Shake2 app. Without administrator rights, the
 * constructor hides the buttons and starts timer1. Its tick starts the program again with the
 * runas verb and closes this copy. With rights, the first Ok click loads the saved install folder
 * from the registry and shows the path controls. The second click unpacks the embedded Run archive
 * into that folder, writes the DLL archive's entries beside the program and creates a desktop
 * shortcut. It then stores the folder and the shortcut path under the Install key, which Remove
 * later reads to undo both.
 */
namespace Setup_ShakeII
{
    using System;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using System.IO.Compression;
    using System.Runtime.InteropServices;
    using System.Security.Principal;
    using System.Windows.Forms;
    using Microsoft.Win32;
    using Setup_ShakeII.Properties;

    public partial class Form1 : Form
    {
        /// <summary>
        /// Key in the current-user hive; Dir holds the install folder and Lnk the shortcut path,
        /// written after a successful install and read by Remove and the folder dialog.
        /// </summary>
        private const string RegTxt = @"HKEY_CURRENT_USER\SOFTWARE\Shake2\Install";
        private const string RegValDir = "Dir";
        private const string RegValLnk = "Lnk";
        /// <summary>
        /// Set to 1 by the first Ok click so the next click installs; -1 marks a run without admin
        /// rights that only waits for the timer.
        /// </summary>
        private int step;
        /// <summary>
        /// Path of the last file written from the DLL archive; stays empty until an install runs,
        /// so FormClosing then finds no file to delete.
        /// </summary>
        private string DLLFile = "";

        private System.ComponentModel.IContainer components;
        private Label label1;
        private Button BTRemove;
        private Button BTChange;
        private TextBox textBox2;
        private Button BT_Cancel;
        private TextBox textBox1;
        private PictureBox pictureBox1;
        private Button BT_Ok;
        private Timer timer1;
        private Label label2;

        public Form1()
        {
            InitializeComponent();

            // The path controls stay hidden until the first Ok click reveals them.
            label1.Visible = textBox1.Visible = BTRemove.Visible = BTChange.Visible = false;

            // Without the Administrators role, no install controls are shown, and the enabled
            // timer hands over to Timer_Tick to ask for elevation.
            if (!IsAdministrator())
            {
                BT_Ok.Visible = BTChange.Visible = false;
                timer1.Enabled = true;
                step = -1;
                return;
            }

            BT_Ok.Visible = true;
            // Default target, replaced in Ok_Click when the registry already holds an install
            // folder.
            textBox1.Text = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\BravaTro\Shake2";
        }

        private void Ok_Click(object sender, EventArgs e)
        {
            bool error = false;
            string LnkFile;

            // The first click only prepares the form; the install itself runs on the following
            // click.
            if (step==0)
            { // Start
                step=1;
                // Install Path aus Reg holen
                object obj = Registry.GetValue(RegTxt, RegValDir, null);
                // GetValue returns null when the value does not exist, so the default folder from
                // the constructor stays.
                if (obj != null)
                {
                    textBox1.Text = obj.ToString();
                    if (Directory.Exists(textBox1.Text))
                        BTRemove.Visible = true;
                }

                label1.Visible = BTChange.Visible = textBox1.Visible = true;
                textBox2.Text = "Die Shake App wird im angezeigten Ordner installiert";
                BT_Ok.Text = "Jetzt Installieren";
                return;
            }

            // Install
            // A failed step skips the rest and shows Fehler.
            try
            {
                // Any earlier content is removed recursively, so a reinstall starts empty and
                // extraction meets no existing files.
                if (Directory.Exists(textBox1.Text))
                    Directory.Delete(textBox1.Text, true);
                Directory.CreateDirectory(textBox1.Text);

                ZipArchive archive = new ZipArchive(new MemoryStream(Resources.Run));
                archive.ExtractToDirectory(textBox1.Text);
                archive.Dispose();

                ZipArchive archive2 = new ZipArchive(new MemoryStream(Resources.DLL));
                foreach (ZipArchiveEntry Entry in archive2.Entries)
                {
                    using (Stream Zip = Entry.Open())
                    {
                        // The buffer is sized from the entry's uncompressed length; Read is
                        // repeated because one call may return fewer bytes, and the loop stops
                        // early at end of stream.
                        byte[] buf = new byte[Entry.Length];
                        int read = 0;
                        while (read < buf.Length)
                        {
                            int n = Zip.Read(buf, read, buf.Length - read);
                            if (n <= 0) break;
                            read += n;
                        }
                        // The file lands beside the program, where its assembly is loaded from, not in
                        // the working directory. Only the last entry's path is kept, and FormClosing
                        // deletes that file again.
                        DLLFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Entry.Name);
                        File.WriteAllBytes(DLLFile, buf);
                    }
                }

                // shortcut anlegen
                LnkFile = ShortcutToDesktop(textBox1.Text);
                // These writes come after the shortcut, so the values are stored only when every
                // step before them succeeded.
                Registry.SetValue(RegTxt, RegValDir, textBox1.Text);
                Registry.SetValue(RegTxt, RegValLnk, LnkFile);
            }
            catch
            {
                error = true;
            }

            if (error)
            {
                textBox2.Text = "\r\nFehler";
                textBox2.BackColor = Color.Salmon;
            }
            else
            {
                textBox2.Text = "\r\nErfolgreich installiert";
                textBox2.BackColor = Color.PaleGreen;
            }
            textBox2.TextAlign = HorizontalAlignment.Center;
            textBox2.Font = new Font("Arial", 20, FontStyle.Italic);

            // Whatever the result, only the Cancel button, now labeled Fertig, stays to close the
            // form.
            BTRemove.Visible = BTChange.Visible = BT_Ok.Visible = false;
            BT_Cancel.Text = "Fertig";
            BT_Cancel.BackColor = Color.PaleGreen;
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            // Restart als Admin
            timer1.Enabled = false;
            // The process name is passed as the file to start; the runas verb asks for elevation,
            // and this copy closes whether or not the start worked.
            string Setup = Process.GetCurrentProcess().ProcessName;
            ProcExec(Setup, "", true);
            Close();
        }

        private void Cancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void BTChange_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog Fd = new FolderBrowserDialog
            {
                Description = "Install Ordner festlegen"
            };
            // The dialog opens at the saved install folder when the key holds one.
            object obj = Registry.GetValue(RegTxt, RegValDir, "NULL");
            if (obj != null)
                Fd.SelectedPath = obj.ToString();
            Fd.RootFolder = Environment.SpecialFolder.MyComputer;
            if (Fd.ShowDialog() == DialogResult.OK)
            {
                textBox1.Text = Fd.SelectedPath;
                // Appends \Shake2 unless already present, e.g. C:\Apps becomes C:\Apps\Shake2, so
                // install and removal act on that subfolder rather than the chosen folder itself.
                if (!textBox1.Text.EndsWith(@"\Shake2"))
                    textBox1.Text += @"\Shake2";
            }
        }

        /// <summary>
        /// Deletes the folder shown in textBox1, which the first Ok click took from the registry,
        /// then the shortcut file recorded under Lnk.
        /// </summary>
        private void Remove_Click(object sender, EventArgs e)
        {
            // ordner entfernen
            if (Directory.Exists(textBox1.Text))
                Directory.Delete(textBox1.Text, true);
            // Datenier extern
            object obj = Registry.GetValue(RegTxt, RegValLnk, "NULL");
            if (obj != null)
            {
                string iPath = obj.ToString();
                if (File.Exists(iPath))
                    File.Delete(iPath);
            }
            textBox2.BackColor = Color.LightYellow;
            textBox2.TextAlign = HorizontalAlignment.Center;
            textBox2.Font = new Font("Arial", 20, FontStyle.Italic);
            textBox2.Text = "\r\nApp wurde entfernt";

            BTRemove.Visible = BTChange.Visible = BT_Ok.Visible = false;
            BT_Cancel.Text = "Fertig";
            BT_Cancel.BackColor = Color.PaleGreen;
        }

        /// <summary>
        /// Creates "Shake II.lnk" on the current user's desktop, aimed at Dampfer.exe in Dir with
        /// Dir as working folder, and returns its path for the Lnk value.
        /// </summary>
        private string ShortcutToDesktop(string Dir)
        {
            string TempLnk = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory) + @"\Shake II.lnk";
            string ExePath = Dir + @"\Dampfer.exe";

            // The shell class (CLSID 72C24DD5-D70A-438B-8A42-98424B88AFB8) provides CreateShortcut.
            // Taken by type, so no COM lookup is needed.
            dynamic Shell = Activator.CreateInstance(typeof(IWshRuntimeLibrary.WshShellClass));
            dynamic shortcut = Shell.CreateShortcut(TempLnk);
            shortcut.TargetPath = ExePath;
            shortcut.WorkingDirectory = Dir;
            shortcut.Save();

            return TempLnk;
        }

        /// <summary>
        /// Returns true on error: when Start throws, for example because the elevation prompt is
        /// declined, a message is shown instead; with wait set, it blocks until the started process
        /// exits.
        /// </summary>
        private bool ProcExec(string exe, string arg, bool admin = false, bool wait = false)
        {
            Process p = new Process();
            p.StartInfo.FileName = exe;
            p.StartInfo.Arguments = arg;
            if (admin) p.StartInfo.Verb = "runas";
            try
            {
                p.Start();
            }
            catch
            {
                MessageBox.Show(exe + " bitte als Administrator starten");
                return true;
            }
            if (wait) p.WaitForExit();
            return false; // no error
        }

        /// <summary>
        /// Asks whether the current Windows identity is in the built-in Administrators role; under
        /// UAC a non-elevated process reports false, which triggers the restart.
        /// </summary>
        public static bool IsAdministrator()
        {
            var identity = WindowsIdentity.GetCurrent();
            var principal = new WindowsPrincipal(identity);
            return principal.IsInRole(WindowsBuiltInRole.Administrator);
        }

        /// <summary>
        /// Removes the extracted DLL file on exit; with no install, DLLFile is empty and
        /// File.Exists returns false.
        /// </summary>
        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (File.Exists(DLLFile)) File.Delete(DLLFile);
        }

        /// <summary>
        /// Frees the designer-created components before the base form disposes itself.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }
    }
}
