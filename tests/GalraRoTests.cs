/*
 * Drives the configurator end to end through its own forms and classes under xUnit: each test
 * builds a main form, opens a copy of the example device project and calls menu, toolbar and
 * closing handlers directly. Every body that touches windows goes through Ui, which queues it onto
 * one background STA thread, so all forms and timers of the suite share a single owner thread.
 * Answer runs a WinForms timer on that thread that finds visible modal dialogs while a handler
 * waits in them, and lets the test fill them in or close them. Private handlers and fields are
 * reached by reflection through Call and Field. The host-message tests hand registered window
 * messages to the form's message window through Host, which runs posted work before the reply is
 * read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GalraRo;
using GalraRo.FileHandler;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The tests that open windows run one after another, after all others (some of which press
    /// keys on the display).
    /// </summary>
    [CollectionDefinition("WinForms", DisableParallelization = true)]
    public class WinFormsCollection
    {
    }

    /// <summary>
    /// The configurator's jobs, run through its own classes as frmPCD3Main joins them. Every test
    /// starts behind the licence check: it builds the main form and loads the profile itself
    /// (the form's Load, which checks the licence, never runs). Modal dialogs are answered by
    /// <see cref="Answer"/>.
    /// </summary>
    [Collection("WinForms")]
    public class GalraRoTests
    {
        /// <summary>
        /// Folder of the test assembly; the profiles and libraries are looked up here, and Example
        /// climbs three levels from it to the examples folder.
        /// </summary>
        private static readonly string Bin = Path.GetDirectoryName(typeof(GalraRoTests).Assembly.Location);
        private static readonly string Example = Path.Combine(Bin, "..", "..", "..", "examples", "Plant", "Controller1");

        /// <summary>
        /// Queue of test bodies for the UI thread. The consuming loop blocks while the queue is
        /// empty and runs bodies in the order they were added; the collection is never completed,
        /// so the loop never ends.
        /// </summary>
        private static readonly System.Collections.Concurrent.BlockingCollection<Action> work = new System.Collections.Concurrent.BlockingCollection<Action>();

        /// <summary>
        /// Runs <paramref name="body"/> on the one thread that owns all windows of these tests.
        /// </summary>
        private static void Ui(Action body)
        {
            // Guards the lazy start, so at most one UI thread is ever created even if two callers
            // arrive together.
            lock (work)
            {
                if (uiThread == null)
                {
                    // The thread does nothing but run queued bodies one after another. It is a
                    // background thread, so its endless loop does not keep the test process alive
                    // after the suite ends.
                    uiThread = new System.Threading.Thread(() => { foreach (Action a in work.GetConsumingEnumerable()) a(); }) { IsBackground = true };
                    // WinForms windows, modal loops and the common file dialogs need a
                    // single-threaded apartment, and the state must be set before Start because it
                    // cannot change afterwards.
                    uiThread.SetApartmentState(System.Threading.ApartmentState.STA);
                    uiThread.Start();
                }
            }
            // Exceptions from the body are carried back in this variable instead of escaping on
            // the UI thread, where they would end the consuming loop and strand every later test.
            Exception error = null;
            using (var done = new System.Threading.ManualResetEventSlim())
            {
                // done is set in finally, so the caller is released whether the body passes or
                // throws; catching keeps the loop alive for the next body.
                work.Add(() =>
                {
                    try { body(); }
                    catch (Exception ex) { error = ex; }
                    finally { done.Set(); }
                });
                // Blocks the test thread until the body has run. A body must never call Ui itself:
                // the inner call would wait on the very thread that has to run it.
                done.Wait();
            }
            // ExceptionDispatchInfo rethrows the captured exception with its stack trace from the
            // UI thread, so xUnit reports the failing assertion where it happened.
            if (error != null)
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(error).Throw();
        }

        /// <summary>
        /// Set once under the lock in Ui and null until the first call.
        /// </summary>
        private static System.Threading.Thread uiThread;

        /// <summary>
        /// A copy of the example device folder; returns the path of its .bnt.
        /// </summary>
        private static string CopyExample()
        {
            // Each call copies into its own folder from TestFiles.NewFolder, so tests can change
            // or save their project without touching the example or each other. Directory.GetFiles
            // is not recursive, so only the example's top-level files are copied.
            string dir = Path.Combine(TestFiles.NewFolder(), "Controller1");
            Directory.CreateDirectory(dir);
            foreach (string f in Directory.GetFiles(Example))
                File.Copy(f, Path.Combine(dir, Path.GetFileName(f)));
            // The returned path assumes the example folder holds Controller1.bnt; the sibling
            // files keep their names beside it.
            return Path.Combine(dir, "Controller1.bnt");
        }

        /// <summary>
        /// Builds the main form without showing it. The shared output log must exist first, because
        /// the form and the log tests use Program.OutputLog. The profile read is asserted, so a
        /// missing profile fails the test here. Standard is assigned after the read, so 2014 is the
        /// value in effect when a project opens.
        /// </summary>
        private static frmPCD3Main NewMain(params string[] args)
        {
            if (Program.OutputLog == null)
                Program.OutputLog = new frmOutputLog();
            var main = new frmPCD3Main(args);
            Assert.True(main.pcd3Config.ReadConfigXML(Path.Combine(Bin, "GalraRourator_1.14.bnp")));
            main.pcd3Config.Standard = 2014;
            return main;
        }

        private static frmPCD3Main Open(string prj, params string[] more)
        {
            // The command line is the project followed by its device file beside it (same name,
            // other extension), then any extra switches such as /MERGE or /ERROR.
            var main = NewMain(new[] { prj, Path.ChangeExtension(prj, ".saia5pc") }.Concat(more).ToArray());
            // the tree fills its nodes only once its window exists (the form stays hidden)
            Assert.NotEqual(IntPtr.Zero, Field<TreeView>(main, "tv_Device").Handle);
            // OpenProject reports failure by returning false; asserting it stops the test before
            // later steps run on an empty tree.
            Assert.True(main.OpenProject(prj));
            return main;
        }

        /// <summary>
        /// Opens a copy of the example, selects the tree node (a device or a server object) whose
        /// tag <paramref name="node"/> picks and then the property named <paramref name="property"/>.
        /// </summary>
        private static frmPCD3Main OpenAt(Func<object, bool> node, string property = null)
        {
            // The tree and the property list both need window handles before they fill; reading
            // Handle creates them although the form is never shown.
            var main = Open(CopyExample());
            var tree = Field<TreeView>(main, "tv_Device");
            var list = Field<ListView>(main, "lv_Properties");
            Assert.NotEqual(IntPtr.Zero, list.Handle);
            // Single throws unless exactly one top-level node is a server device, and the cast
            // throws if a top-level tag is not a PCD3Device.
            var server = tree.Nodes.Cast<TreeNode>().Single(n => ((PCD3Device)n.Tag).IsServer());
            // Searches the top-level devices first, then the server's object nodes, and takes the
            // first match in that order; children of client devices are not searched.
            tree.SelectedNode = tree.Nodes.Cast<TreeNode>().Concat(server.Nodes.Cast<TreeNode>()).First(n => node(n.Tag));
            // Refills the property list for the new selection before an item is picked from it
            // below.
            main.UpdateProps();
            // Every item is assigned, so only the item whose text equals property ends up
            // selected; with a null property nothing is selected.
            foreach (ListViewItem item in list.Items)
                item.Selected = item.Text == property;
            return main;
        }

        /// <summary>
        /// Runs <paramref name="action"/>; each modal dialog it opens is handed to
        /// <paramref name="onDialog"/> (which answers it) and is listed in the result.
        /// </summary>
        private static List<string> Answer(Action action, Action<Form> onDialog)
        {
            // Names of the dialogs met, one entry for each tick that finds a dialog open. The
            // WinForms timer ticks on this thread's message loop, so it only fires while action
            // sits in a modal loop or otherwise pumps messages; an action that shows no dialog
            // returns an empty list.
            var seen = new List<string>();
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                // The snapshot with ToList is needed because closing a form changes
                // Application.OpenForms during the loop. A dialog opened from another dialog is
                // found in the same tick as its owner.
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.Modal).ToList())
                {
                    seen.Add(f.GetType().Name);
                    onDialog(f);
                    // Fallback for a dialog the handler ignored or could not answer, for instance
                    // when Press finds no matching button: Close ends its modal loop with
                    // DialogResult Cancel, so no dialog can hang the test.
                    if (f.Visible && f.Modal && f.DialogResult == DialogResult.None)
                        f.Close();
                }
            };
            timer.Start();
            try
            {
                action();
            }
            finally
            {
                // Stopped in finally so the timer can never fire during a later test on the same
                // thread, even when action throws.
                timer.Stop();
                timer.Dispose();
            }
            return seen;
        }

        /// <summary>
        /// Button texts are compared with their &amp; mnemonic markers removed, so "&amp;OK"
        /// matches "OK". The first match in depth-first order is clicked; when there is none,
        /// nothing happens and Answer's fallback closes the form.
        /// </summary>
        private static void Press(Form f, string text)
        {
            var b = AllControls(f).OfType<Button>().FirstOrDefault(x => x.Text.Replace("&", "") == text);
            if (b != null) b.PerformClick();
        }

        /// <summary>
        /// Depth-first walk that yields each control before its children and descends into nested
        /// containers.
        /// </summary>
        private static IEnumerable<Control> AllControls(Control c)
        {
            foreach (Control x in c.Controls)
            {
                yield return x;
                foreach (Control y in AllControls(x))
                    yield return y;
            }
        }

        /// <summary>
        /// Finds a public or non-public instance method by name on the object's runtime type. A
        /// missing name ends in a NullReferenceException and an overloaded one in an
        /// AmbiguousMatchException. Exceptions from the method arrive wrapped in
        /// TargetInvocationException. Invoke writes ref arguments back into args, which Host relies
        /// on.
        /// </summary>
        private static object Call(object o, string method, params object[] args)
        {
            return o.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(o, args);
        }

        /// <summary>
        /// GetField searches the runtime type only, so a private field declared in a base class is
        /// not found and GetValue is called on null.
        /// </summary>
        private static T Field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
        }

        /// <summary>
        /// First server device in the configuration; the example holds one.
        /// </summary>
        private static PCD3Device Server(frmPCD3Main main)
        {
            return main.pcd3Config.DeviceList.Cast<PCD3Device>().First(d => d.IsServer());
        }

        /// <summary>
        /// Property value as text; a null property or value ends in a NullReferenceException.
        /// </summary>
        private static string Value(PCD3Object obj, string def)
        {
            return obj.GetProperty(def).oValue.ToString();
        }

        /// <summary>
        /// Runs outside Ui: the real program is started as a separate process under mono, so no
        /// window of this process is involved.
        /// </summary>
        [Fact]
        public void StartedTheReadmeWayItRefusesWithoutLicensedUserAndEnds()
        {
            string prj = CopyExample();
            string bnt = File.ReadAllText(prj);
            var start = new System.Diagnostics.ProcessStartInfo("mono")
            {
                Arguments = string.Format("\"{0}\" \"{1}\" \"{2}\"", Path.Combine(Bin, "..", "..", "..", "bin", "BACnet", "GalraRourator.exe"),
                                          prj, Path.ChangeExtension(prj, ".saia5pc")),
                UseShellExecute = false
            };
            // Waits up to 30 rounds of one second; in each round the process is still running,
            // Enter is pressed on the display to answer the licence message. The exit code 1 and
            // the log are then checked.
            using (var process = System.Diagnostics.Process.Start(start))
            {
                // Enter answers the licence message (NO_USER_KEY), which ends the program
                for (int i = 0; i < 30 && !process.WaitForExit(1000); i++)
                    XDisplay.PressEnter();
                Assert.True(process.HasExited);
                Assert.Equal(1, process.ExitCode);
            }
            // The program writes its log beside the project; it must name the profile it loaded.
            string log = File.ReadAllText(Path.Combine(Path.GetDirectoryName(prj), "GalraRourator.log"));
            Assert.Contains("GalraRourator_1.14.bnp", log);
            // ended before the project was opened and saved
            Assert.Equal(bnt, File.ReadAllText(prj));
            Assert.False(File.Exists(Path.ChangeExtension(prj, ".xref")));
        }

        [Fact]
        public void OpenBuildsTreeAndSaveWritesProjectFiles()
        {
            // Expects two top-level devices, and four object nodes under the server device.
            Ui(() =>
            {
                string prj = CopyExample();
                var main = Open(prj);
                var tree = Field<TreeView>(main, "tv_Device");
                Assert.Equal(2, tree.Nodes.Count);
                Assert.Equal(4, tree.Nodes.Cast<TreeNode>().Single(n => ((PCD3Device)n.Tag).IsServer()).Nodes.Count);

                bool saved = false;
                // PerformSaveProject reports success through its out parameter; any message box it
                // shows is answered OK.
                Answer(() => main.PerformSaveProject(false, out saved), f => Press(f, "OK"));
                Assert.True(saved);
                string dir = Path.GetDirectoryName(prj);
                // A backup named after the project plus .bak has to exist after saving.
                Assert.True(File.Exists(prj + ".bak"));
                // The cross-reference line has the form "symbol = file: [address]: property", the
                // same form the XrefMsg host test sends.
                Assert.Contains("Temp.Outside = Controller1.bnt: [AI 1]: present-value", File.ReadAllLines(Path.ChangeExtension(prj, ".xref")));
                Assert.Contains("begin object:analog-input(2);analog-input(2);Supply temp", File.ReadAllLines(Path.Combine(dir, "Controller1.txt")));
                // EDE columns object-name, object-type, object-instance
                foreach (string ede in new[] { "Controller1-Controller1_V2_2_EDE.csv", "Controller1-Controller1_V1_EDE.csv" })
                    Assert.Contains(File.ReadAllLines(Path.Combine(dir, "doc", ede)), l => l.Split(';').Skip(2).Take(3).SequenceEqual(new[] { "Supply temp", "0", "2" }));

                // the written project reads back to the same configuration
                var again = Open(prj);
                var ai = Server(again).ObjList.Cast<PCD3Object>().First(o => o.GetAddr() == "AI 1");
                Assert.Equal("%(Temp.Outside)", Value(ai, "present-value"));
                Assert.Equal("Outside temp", ai.sName);
                // The persistent flag of present-value has to come back as "2".
                Assert.Equal("2", ai.GetProperty("present-value").GetFlagValue(EnumFlag.Persistent));
            });
        }

        [Fact]
        public void OpenKeepsHashInAQuotedValue()
        {
            Ui(() =>
            {
                string prj = CopyExample();
                // Adds a description whose quoted value holds a # and is followed by a # comment;
                // the expected value keeps the quotes and the inner #, and drops the trailing
                // comment.
                File.WriteAllText(prj, File.ReadAllText(prj).Replace("object-name = Outside temp", "object-name = Outside temp\ndescription = \"Sensor #1\" # north wall"));
                var ai = Server(Open(prj)).ObjList.Cast<PCD3Object>().First(o => o.GetAddr() == "AI 1");
                Assert.Equal("\"Sensor #1\"", Value(ai, "description"));
            });
        }

        [Fact]
        public void ProfileWithANamedObjectReadsAllObjects()
        {
            Ui(() =>
            {
                string bnp = Path.Combine(TestFiles.NewFolder(), "named.bnp");
                // Every <Object> element gains a Name child; all nine object definitions must
                // still be read.
                File.WriteAllText(bnp, File.ReadAllText(Path.Combine(Bin, "GalraRourator_1.14.bnp")).Replace("<Object>", "<Object><Name>Object</Name>"));
                var main = NewMain();
                Assert.True(main.pcd3Config.ReadConfigXML(bnp));
                Assert.Equal(9, main.pcd3Config.DefObjList.Count);
            });
        }

        [Fact]
        public void PresetsWithoutADevicePresetLeaveTheDevice()
        {
            Ui(() =>
            {
                var main = Open(CopyExample());
                // A new folder serves as the preset folder, so no preset applies and the server
                // keeps its name.
                PCD3Config.MergeAllPcd3ObjectsFromPresets(TestFiles.NewFolder(), main.pcd3Config);
                Assert.Equal("Controller1", Server(main).sName);
            });
        }

        [Fact]
        public void MissingProjectFileIsNotOpened()
        {
            Ui(() =>
            {
                var main = NewMain();
                // Nothing is created at this path, so OpenProject has to return false.
                Assert.False(main.OpenProject(Path.Combine(TestFiles.NewFolder(), "none.bnt")));
            });
        }

        [Fact]
        public void NewObjectMakesCountObjectsAndRefusesUsedInstance()
        {
            Ui(() =>
            {
                // Selects the server device node, so new objects go to the server.
                var main = OpenAt(t => t is PCD3Device d && d.IsServer());
                // Answers frmNewObject with AV as the type, "Setpoint {0}" as the name pattern,
                // start instance 5, count 3 and increment 2; any other dialog gets OK. With these
                // inputs the instances are 5, 7 and 9, and the second object is named "Setpoint
                // 7", so {0} takes the instance number.
                Action<Form> fill = f =>
                {
                    var dlg = f as frmNewObject;
                    if (dlg == null)
                    {
                        Press(f, "OK");
                        return;
                    }
                    // FindIndex gives -1 when no AV type is offered; SelectedIndex -1 clears the
                    // selection.
                    dlg.cb_ObjType.SelectedIndex = dlg.cb_ObjType.Items.Cast<PCD3Object>().ToList().FindIndex(o => o.sShortcut == "AV");
                    dlg.tb_Name.Text = "Setpoint {0}";
                    dlg.ud_StartInstanz.Value = 5;
                    dlg.ud_ObjCount.Value = 3;
                    dlg.ud_Increment.Value = 2;
                    Press(dlg, "OK");
                };
                // The click handler is called directly with a null sender and empty event
                // arguments.
                Answer(() => Call(main, "mi_Object_New_Click", null, EventArgs.Empty), fill);
                var avs = Server(main).ObjList.Cast<PCD3Object>().Where(o => o.sShortcut == "AV").ToList();
                Assert.Equal(new[] { 5, 7, 9 }, avs.Select(o => o.nID));
                Assert.Equal("Setpoint 7", avs[1].sName);

                // instance 5 is used: an address error, no new object
                var seen = Answer(() => Call(main, "mi_Object_New_Click", null, EventArgs.Empty), fill);
                Assert.Contains("MessageBoxForm", seen);
                Assert.Equal(3, Server(main).ObjList.Cast<PCD3Object>().Count(o => o.sShortcut == "AV"));
            });
        }

        [Fact]
        public void MergeAddsTheObjectsOfTheOtherProject()
        {
            Ui(() =>
            {
                string prj = CopyExample();
                string other = Path.Combine(Path.GetDirectoryName(prj), "Other.bnt");
                // The other project is the example plus an AV 4 section inserted ahead of the BO 1
                // section.
                File.WriteAllText(other, File.ReadAllText(prj).Replace("[BO 1]", "[AV 4]\nobject-name = Setpoint\npresent-value = 21.5\n\n[BO 1]"));
                var main = Open(prj, "/MERGE=" + other);
                // The recipients dialog is ended by setting DialogResult, which closes its modal
                // loop with OK; every other question is answered Yes.
                var seen = Answer(() => new UploadMerge(main.pcd3Config).Run(main), f =>
                {
                    if (f is UploadMergeRecipients)
                        f.DialogResult = DialogResult.OK;
                    else
                        Press(f, "Yes");
                });
                Assert.Contains("UploadMergeRecipients", seen);
                var av = Server(main).ObjList.Cast<PCD3Object>().Single(o => o.GetAddr() == "AV 4");
                Assert.Equal("21.5", Value(av, "present-value"));
                // Five server objects after the merge: the example server's four plus AV 4.
                Assert.Equal(5, Server(main).ObjList.Count);
            });
        }

        [Fact]
        public void MergeAnsweredNoKeepsTheProject()
        {
            Ui(() =>
            {
                string prj = CopyExample();
                string other = Path.Combine(Path.GetDirectoryName(prj), "Other.bnt");
                // The other project also uses a different server instance (DE 1002 instead of
                // 1001) and adds AV 4.
                File.WriteAllText(other, File.ReadAllText(prj).Replace("[DE 1001]", "[DE 1002]").Replace("[BO 1]", "[AV 4]\nobject-name = Setpoint\n\n[BO 1]"));
                var main = Open(prj, "/MERGE=" + other);
                // No to the other server instance aborts the merge
                Answer(() => new UploadMerge(main.pcd3Config).Run(main), f =>
                {
                    if (f is UploadMergeRecipients)
                        f.DialogResult = DialogResult.OK;
                    else
                        Press(f, "No");
                });
                // Answering No leaves both the server instance 1001 and the object list as they
                // were.
                Assert.Equal(1001, Server(main).nID);
                Assert.DoesNotContain(Server(main).ObjList.Cast<PCD3Object>(), o => o.GetAddr() == "AV 4");
            });
        }

        [Fact]
        public void EdeImportCreatesClientDeviceAndSymbols()
        {
            Ui(() =>
            {
                string prj = CopyExample();
                string ede = Path.Combine(Path.GetDirectoryName(prj), "ahu_ede.csv");
                // An EDE layout 2.2 file with its two header lines, a row for the device Boiler
                // with instance 3001 and a row for one of its objects with instance 7.
                File.WriteAllLines(ede, new[]
                {
                    "VERSION_OF_LAYOUT;2.2",
                    "#mandatory;mandatory;mandatory;mandatory;mandatory;optional",
                    "#keyname;device obj.-instance;object-name;object-type;object-instance;description",
                    "Boiler;3001;Boiler;8;3001;Boiler room",
                    "Boiler.Flow;3001;Flow temp;0;7;flow"
                });
                var main = Open(prj);
                bool ok = false;
                // Imports with ANSI encoding and the present_value tag option; every message is
                // answered OK, and the result has to be true.
                Answer(() => ok = new EDEFile(main.pcd3Config).Import(main, new[] { ede },
                    new EdeImportOptions("ANSI", EDEFile.CliEdeImportOptionsTag.present_value)), f => Press(f, "OK"));
                Assert.True(ok);
                // The import must produce exactly one client device with instance 3001, holding
                // exactly one object with instance 7.
                var dev = main.pcd3Config.DeviceList.Cast<PCD3Device>().Single(d => !d.IsServer() && d.nID == 3001);
                var obj = dev.ObjList.Cast<PCD3Object>().Single();
                Assert.Equal(7, obj.nID);
                // The imported object's present-value is bound to a symbol beginning "&(BAC.".
                Assert.StartsWith("&(BAC.", Value(obj, "present-value"));
            });
        }

        [Fact]
        public void CsvExportThenImportGivesTheSameConfiguration()
        {
            Ui(() =>
            {
                string prj = CopyExample();
                var main = Open(prj);
                // The exporting instance is kept because its Pathname names the written file used
                // for the import below.
                var csv = new CsvFile(main.pcd3Config);
                Assert.True(csv.Export(main));
                var ai = Server(main).ObjList.Cast<PCD3Object>().First(o => o.GetAddr() == "AI 1");
                // Changes two values on the live object; the import must restore both on that same
                // object.
                ai.GetProperty("present-value").oValue = "---";
                ai.sName = "changed";
                Assert.True(new CsvFile(main.pcd3Config).Import(main, csv.Pathname));
                Assert.Equal("%(Temp.Outside)", Value(ai, "present-value"));
                Assert.Equal("Outside temp", ai.sName);
            });
        }

        [Fact]
        public void CsvImportReportsUnreadableAndUnknownRows()
        {
            Ui(() =>
            {
                string prj = CopyExample();
                var main = Open(prj);
                string file = Path.Combine(Path.GetDirectoryName(prj), "bad.csv");
                // A header, a row with only two fields and a row naming an object AI 99 that the
                // device lacks.
                File.WriteAllLines(file, new[] { "device;object;property;value;flags", "DE 1001;AI 1", "DE 1001;AI 99;units;percent;" });
                bool ok = true;
                var seen = Answer(() => ok = new CsvFile(main.pcd3Config).Import(main, file), f => Press(f, "OK"));
                // A bad row makes the whole import return false, and the rows are listed in a
                // DisplayListOfString dialog.
                Assert.False(ok);
                Assert.Contains("DisplayListOfString", seen);
            });
        }

        [Fact]
        public void ProfileWithOtherConfigFormatIsRefusedWhenTheUserSaysNo()
        {
            Ui(() =>
            {
                string bnp = TestFiles.Write("p.bnp", File.ReadAllText(Path.Combine(Bin, "GalraRourator.bnp")).Replace("1.5.0.16", "1.4.0.0"));
                var config = NewMain().pcd3Config;
                bool read = true;
                // Answering No to the question in the message box makes ReadConfigXML return
                // false.
                var seen = Answer(() => read = config.ReadConfigXML(bnp), f => Press(f, "No"));
                Assert.False(read);
                Assert.Contains("MessageBoxForm", seen);
            });
        }

        [Fact]
        public void CompilerErrorSelectsObjectAndShowsMessage()
        {
            Ui(() =>
            {
                string prj = CopyExample();
                // The /ERROR switch carries a compiler message of the form
                // "Error:file:[address]:property:text".
                var main = NewMain(prj, "/ERROR=\"Error:Controller1.bnt:[AI 2]:present-value:symbol not defined\"");
                // the state after a licensed start (Load sets it at its end)
                main.GetType().GetField("bLoad", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(main, true);
                Assert.NotEqual(IntPtr.Zero, Field<TreeView>(main, "tv_Device").Handle);
                Assert.True(main.OpenProject(prj));
                // Opening with the error has to select the AI 2 object node and show a status text
                // beginning with "Error".
                var node = Field<TreeView>(main, "tv_Device").SelectedNode;
                Assert.Equal("AI 2", ((PCD3Object)node.Tag).GetAddr());
                Assert.StartsWith("Error", Field<StatusBarPanel>(main, "sb_Info").Text);
            });
        }

        [Fact]
        public void SavePresetWritesPresetThatNewObjectsRead()
        {
            Ui(() =>
            {
                // Saves the AI 1 object as a preset through frmSaveTemplate, as Temp.bnv with the
                // second type entry; other dialogs go to Answer's fallback close.
                var main = OpenAt(t => t is PCD3Object o && o.GetAddr() == "AI 1");
                Answer(() => Call(main, "mi_Mask_New_Click", null, EventArgs.Empty), f =>
                {
                    var dlg = f as frmSaveTemplate;
                    if (dlg != null)
                    {
                        dlg.tb_Name.Text = "Temp.bnv";
                        dlg.cb_Type.SelectedIndex = 1;
                        Press(dlg, "OK");
                    }
                });
                string folder = main.pcd3Config.ProjectPresetPath;
                Assert.True(File.Exists(Path.Combine(folder, "Temp.bnv")));
                // Reads the preset back from the project's preset folder; it must be an AI object
                // with units degrees-Celsius.
                var preset = main.pcd3Config.GetPresetObject(folder, "Temp.bnv", 4);
                Assert.Equal("AI", preset.sShortcut);
                Assert.Equal("degrees-Celsius", Value(preset, "units"));
            });
        }

        [Fact]
        public void CloseWritesDialogSettingsOfTheProject()
        {
            Ui(() =>
            {
                string prj = CopyExample();
                var main = Open(prj);
                // a changed project is offered for saving: Cancel keeps the window, Yes saves
                main.SetPrjModified(true);
                var e = new System.ComponentModel.CancelEventArgs();
                // The closing handler is called directly; Cancel in the message box must set
                // e.Cancel so the window stays.
                var seen = Answer(() => Call(main, "frmPCD3Main_Closing", main, e), f => Press(f, "Cancel"));
                Assert.Contains("MessageBoxForm", seen);
                Assert.True(e.Cancel);
                // New event arguments, since the previous ones are left with Cancel set.
                e = new System.ComponentModel.CancelEventArgs();
                Answer(() => Call(main, "frmPCD3Main_Closing", main, e), f => Press(f, "Yes"));
                Assert.False(e.Cancel);
                Assert.True(File.Exists(prj + ".bak"));
                // Closing with Yes saves the project, and writes the dialog settings to
                // Bnt_Settings.ini beside it.
                string ini = File.ReadAllText(Path.Combine(Path.GetDirectoryName(prj), "Bnt_Settings.ini"));
                Assert.Contains("[DialogSettings]", ini);
                Assert.Contains("SortByName", ini);
            });
        }

        [Fact]
        public void DatalinkDialogKeepsIpBbmdAndPtpSettings()
        {
            Ui(() =>
            {
                string prj = CopyExample();
                // Switches the project to standard 2004 and appends an IP data link, a BBMD table
                // and a PTP data link; these values must survive the dialog and a save.
                File.WriteAllText(prj, File.ReadAllText(prj).Replace("standard = 2014", "standard = 2004") + string.Join("\n", new[]
                {
                    "", "[data_link 1]", "port_id = 1", "type = ip", "net_number = 5", "udp_port = 47808", "auto_connect = ",
                    "", "[bbmd]", "twohop = NO", "cnt_bbmd = 1", "addr_0 = 192.168.1.10:0xBAC0", "mask_0 = 255.255.255.255",
                    "", "[data_link 2]", "port_id = 2", "type = ptp", "net_number = 6", "device = 1", "baudrate = 9600", "auto_connect = ",
                    "idle_timeout = 30", "connect_timeout = 20", ""
                }));
                if (Program.OutputLog == null)
                    Program.OutputLog = new frmOutputLog();
                // Built by hand rather than through NewMain: only the project is passed, the other
                // profile GalraRourator.bnp is read and Standard is set to 2004 to match the file.
                var main = new frmPCD3Main(new[] { prj });
                Assert.True(main.pcd3Config.ReadConfigXML(Path.Combine(Bin, "GalraRourator.bnp")));
                main.pcd3Config.Standard = 2004;
                Assert.NotEqual(IntPtr.Zero, Field<TreeView>(main, "tv_Device").Handle);
                Assert.True(main.OpenProject(prj));
                // frmBACNetDataLink and any other dialog get OK, while frmBACnetBBMD is left to
                // Answer's fallback close; the BBMD addresses must still be saved.
                var seen = Answer(() => Call(main, "mi_Datalink_Click", null, EventArgs.Empty), f =>
                {
                    if (f is frmBACNetDataLink)
                        Press(f, "OK");
                    else if (!(f is frmBACnetBBMD))
                        Press(f, "OK");
                });
                Assert.Contains("frmBACNetDataLink", seen);
                bool saved = false;
                Answer(() => main.PerformSaveProject(false, out saved), f => Press(f, "OK"));
                Assert.True(saved);
                string[] bnt = File.ReadAllLines(prj);
                Assert.Contains("addr_0 = 192.168.1.10:0xBAC0", bnt);
                Assert.Contains("net_number = 6", bnt);
                Assert.Contains("device = 1", bnt);
                Assert.Contains("baudrate = 9600", bnt);
            });
        }

        [Fact]
        public void DeleteActsOnTheFocusedPane()
        {
            Ui(() =>
            {
                // Selects the AI 2 object and its Present Value property row.
                var main = OpenAt(t => t is PCD3Object o && o.GetAddr() == "AI 2", "Present Value");
                var tree = Field<TreeView>(main, "tv_Device");
                var list = Field<ListView>(main, "lv_Properties");
                var server = tree.Nodes.Cast<TreeNode>().Single(n => ((PCD3Device)n.Tag).IsServer());
                var ai2 = Server(main).ObjList.Cast<PCD3Object>().Single(o => o.GetAddr() == "AI 2");
                // the toolbar button deletes in the pane that has the focus (a window message sets it)
                Action<Control, int> focus = (c, msg) => Call(c, "WndProc", Message.Create(c.Handle, msg, IntPtr.Zero, IntPtr.Zero));
                Action delete = () => Call(main, "tb_Main_ButtonClick", null, new ToolBarButtonClickEventArgs(Field<ToolBarButton>(main, "tb_DelElem")));
                focus(list, 7);
                // With the property list focused, delete resets the selected property value to
                // "---" and keeps the object.
                delete();
                Assert.Equal("---", Value(ai2, "present-value"));

                focus(list, 8);
                focus(tree, 7);
                // With the tree focused, the same button deletes the AI 2 object itself, leaving
                // three object nodes under the server.
                delete();
                Assert.DoesNotContain(ai2, Server(main).ObjList.Cast<PCD3Object>());
                Assert.Equal(3, server.Nodes.Count);
                // Deleting the client device leaves the server as the only top-level node.
                tree.SelectedNode = tree.Nodes.Cast<TreeNode>().Single(n => !((PCD3Device)n.Tag).IsServer());
                delete();
                Assert.Single(tree.Nodes.Cast<TreeNode>());

                // without a server the new-device dialog opens for another one
                tree.SelectedNode = tree.Nodes[0];
                // frmNewDevice is named Controller2; the server then carries that name. Other
                // dialogs are ignored and closed by the fallback.
                Answer(delete, f =>
                {
                    var dlg = f as frmNewDevice;
                    if (dlg == null)
                        return;
                    dlg.tb_Name.Text = "Controller2";
                    Press(dlg, "OK");
                });
                Assert.Equal("Controller2", Server(main).sName);
            });
        }

        [Fact]
        public void GeneralConfigurationIsWrittenToGalraRoIniOnClose()
        {
            // The previous value is kept so finally can restore it; the environment is
            // process-wide and would otherwise leak into later tests.
            string data = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
            string local = TestFiles.NewFolder();
            // GalraRo.ini lies in the suite's local folder, here in a folder of the test
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", local);
            try
            {
                Ui(() =>
                {
                    string prj = CopyExample();
                    var main = Open(prj);
                    var seen = Answer(() => Call(main, "tb_Main_ButtonClick", null, new ToolBarButtonClickEventArgs(Field<ToolBarButton>(main, "tb_Config"))), f =>
                    {
                        // The expert mode box must already be checked when the general
                        // configuration dialog opens.
                        Assert.True(Field<CheckBox>(f, "cb_ExpertMode").Checked);
                        Press(f, "OK");
                    });
                    Assert.Contains("frmConfGeneral", seen);
                    // Closing the unchanged project writes the general configuration; the ini file
                    // must then contain "expert".
                    Call(main, "frmPCD3Main_Closing", main, new System.ComponentModel.CancelEventArgs());
                    Assert.Contains("expert", File.ReadAllText(Path.Combine(local, "PG5", "GalraRo.ini")));
                });
            }
            finally
            {
                Environment.SetEnvironmentVariable("XDG_DATA_HOME", data);
            }
        }

        [Fact]
        public void LogFileShowsTheMessagesAndSavesThem()
        {
            Ui(() =>
            {
                string missing = Path.Combine(TestFiles.NewFolder(), "none.bnt");
                // /LOG with a project that does not exist: the failed open leaves a message naming
                // none.bnt in the output log.
                var main = NewMain(missing, "/LOG");
                Assert.False(main.OpenProject(missing));
                // The log menu toggles the window: the first call shows it and the second one,
                // below, hides it.
                Call(main, "mi_LogFile_Click", null, EventArgs.Empty);
                Assert.True(Program.OutputLog.Visible);
                string file = Path.Combine(TestFiles.NewFolder(), "log.txt");
                // its menu saves the shown text to the file named in the file dialog
                Answer(() => Call(Program.OutputLog, "saveToolStripMenuItem_Click", null, EventArgs.Empty), f =>
                {
                    // The first ComboBox with DropDown style in the save dialog is taken as its
                    // file name field.
                    AllControls(f).OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = file;
                    Press(f, "Save");
                });
                Assert.Contains("none.bnt", File.ReadAllText(file));
                Call(main, "mi_LogFile_Click", null, EventArgs.Empty);
                Assert.False(Program.OutputLog.Visible);
            });
        }

        [Fact]
        public void NewDeviceAddsClientDevice()
        {
            Ui(() =>
            {
                string prj = CopyExample();
                var main = Open(prj);
                // NewDevice with false adds a client device; the dialog gives it the name Remote
                // VAV and instance 3002.
                Answer(() => Call(main, "NewDevice", false), f =>
                {
                    var dlg = f as frmNewDevice;
                    if (dlg == null)
                        return;
                    dlg.tb_Name.Text = "Remote VAV";
                    dlg.ud_ID.Value = 3002;
                    Press(dlg, "OK");
                });
                var dev = main.pcd3Config.DeviceList.Cast<PCD3Device>().Single(d => d.sName == "Remote VAV");
                Assert.False(dev.IsServer());
                Assert.Equal(3002, dev.nID);
            });
        }

        [Fact]
        public void NewClientDeviceBoundByNameKeepsTheName()
        {
            Ui(() =>
            {
                var main = Open(CopyExample());
                Answer(() => Call(main, "NewDevice", false), f =>
                {
                    var dlg = f as frmNewDevice;
                    if (dlg == null)
                        return;
                    dlg.tb_Name.Text = "Remote VAV";
                    // With the by-name option checked, the name is stored in sID and the instance
                    // nID stays 0.
                    Field<RadioButton>(dlg, "rb_devNam").Checked = true;
                    Press(dlg, "OK");
                });
                var dev = main.pcd3Config.DeviceList.Cast<PCD3Device>().Single(d => d.sName == "Remote VAV");
                Assert.Equal("Remote VAV", dev.sID);
                Assert.Equal(0, dev.nID);
            });
        }

        [Fact]
        public void DevicePropertiesWithAnotherStandardKeepTheNewName()
        {
            Ui(() =>
            {
                var main = OpenAt(t => t is PCD3Device d && d.IsServer());
                bool filled = false;
                var timer = new Timer { Interval = 100 };
                timer.Tick += (s, e) =>
                {
                    // A custom timer instead of Answer: LastOrDefault takes the most recently
                    // opened modal form, so the message box raised inside frmNewDevice is handled
                    // before frmNewDevice itself.
                    var f = Application.OpenForms.Cast<Form>().LastOrDefault(x => x.Visible && x.Modal);
                    var dlg = f as frmNewDevice;
                    // Reads as f == null || (filled && dlg != null): once the dialog has been
                    // filled, further ticks that see it do nothing, so the fields are set only
                    // once.
                    if (f == null || filled && dlg != null)
                        return;
                    if (dlg == null)
                    {
                        Press(f, "OK");
                        return;
                    }
                    filled = true;
                    // the other standard warns in a message box of the dialog's own loop
                    dlg.BeginInvoke((Action)(() =>
                    {
                        dlg.tb_Name.Text = "Controller9";
                        dlg.cb_CharSet.SelectedItem = dlg.cb_CharSet.Items.Cast<PCD3Config.ChoiceValueType>().Single(c => c.sWriteVal == "UTF-8");
                        dlg.cb_Standard.SelectedItem = dlg.cb_Standard.Items.Cast<PCD3Config.ChoiceValueType>().Single(c => c.sWriteVal == "2010");
                        Press(dlg, "OK");
                    }));
                };
                timer.Start();
                Call(main, "mi_DevObj_Prop_Click", null, EventArgs.Empty);
                timer.Dispose();
                // The server must take the new standard, name and character set together.
                Assert.Equal("2010", Server(main).Standard);
                Assert.Equal("Controller9", Server(main).sName);
                Assert.Equal("UTF-8", Server(main).CharacterSet);
            });
        }

        [Fact]
        public void ObjectPropertiesRenameTheObject()
        {
            Ui(() =>
            {
                var main = OpenAt(t => t is PCD3Object o && o.GetAddr() == "BO 1");
                Answer(() => Call(main, "mi_DevObj_Prop_Click", null, EventArgs.Empty), f =>
                {
                    var dlg = f as frmEditObject;
                    if (dlg == null)
                        return;
                    // Renames BO 1 in frmEditObject; the object in the server's list must carry
                    // the new name.
                    dlg.tb_ObjName.Text = "Main pump";
                    Press(dlg, "OK");
                });
                Assert.Equal("Main pump", Server(main).ObjList.Cast<PCD3Object>().Single(o => o.GetAddr() == "BO 1").sName);
            });
        }

        [Fact]
        public void ServerPropertyGetsAnotherSymbol()
        {
            Ui(() =>
            {
                var main = OpenAt(t => t is PCD3Object o && o.GetAddr() == "AI 2", "Present Value");
                var seen = Answer(() => Call(main, "lv_Properties_DoubleClick", null, EventArgs.Empty), f =>
                {
                    if (!(f is frmEditProperty))
                        return;
                    // The symbol typed into frmEditProperty is stored on present-value wrapped as
                    // "%(...)".
                    Field<TextBox>(f, "tb_Symbol").Text = "Temp.Return";
                    Press(f, "OK");
                });
                Assert.Contains("frmEditProperty", seen);
                Assert.Equal("%(Temp.Return)", Value(Server(main).ObjList.Cast<PCD3Object>().Single(o => o.GetAddr() == "AI 2"), "present-value"));
            });
        }

        [Fact]
        public void FilterShowsOnlyTheChosenObjectTypes()
        {
            Ui(() =>
            {
                string prj = CopyExample();
                var main = Open(prj);
                Answer(() => Call(main, "mi_Filter_Click", null, EventArgs.Empty), f =>
                {
                    if (!(f is frmFilter))
                        return;
                    // None clears every type, then only the checkbox tagged AI is checked.
                    Press(f, "None");
                    AllControls(f).OfType<CheckBox>().Single(c => (string)c.Tag == "AI").Checked = true;
                    Press(f, "OK");
                });
                var tree = Field<TreeView>(main, "tv_Device");
                var server = tree.Nodes.Cast<TreeNode>().Single(n => ((PCD3Device)n.Tag).IsServer());
                Assert.Equal(new[] { "AI 1", "AI 2" }, server.Nodes.Cast<TreeNode>().Select(n => ((PCD3Object)n.Tag).GetAddr()).OrderBy(a => a));
                // The tree shows only AI 1 and AI 2, while the device still holds four objects:
                // the filter changes the view, not the data.
                Assert.Equal(4, ((PCD3Device)server.Tag).ObjList.Count);
            });
        }

        [Fact]
        public void ClientDescriptionIsEdited()
        {
            Ui(() =>
            {
                // Selects the client device and its Description row; EditSimpleText is expected to
                // hold exactly one TextBox.
                var main = OpenAt(t => t is PCD3Device d && !d.IsServer(), "Description");
                Answer(() => Call(main, "lv_Properties_DoubleClick", null, EventArgs.Empty), f =>
                {
                    if (!(f is EditSimpleText))
                        return;
                    AllControls(f).OfType<TextBox>().Single().Text = "Air handler 2";
                    Press(f, "OK");
                });
                Assert.Equal("Air handler 2", main.pcd3Config.DeviceList.Cast<PCD3Device>().Single(d => !d.IsServer())._clDevDescription);
            });
        }

        [Fact]
        public void UploadMergeRunsTheProfileToolsOnTheController()
        {
            Ui(() =>
            {
                string prj = CopyExample();
                string controller = Path.Combine(Path.GetDirectoryName(prj), "controller");
                Directory.CreateDirectory(controller);
                // A controller folder beside the project holds a copy of it with AV 4 added, which
                // the merge must bring in.
                File.WriteAllText(Path.Combine(controller, "Controller1.bnt"), File.ReadAllText(prj).Replace("[BO 1]", "[AV 4]\nobject-name = Setpoint\n\n[BO 1]"));
                // the profile names the tools beside the program ("./"); here they lie beside the tests
                string bnp = TestFiles.Write("p.bnp", File.ReadAllText(Path.Combine(Bin, "GalraRourator_1.14.bnp")).Replace("\"./", "\"" + Bin + "/"));
                if (Program.OutputLog == null)
                    Program.OutputLog = new frmOutputLog();
                var main = new frmPCD3Main(new[] { prj, Path.ChangeExtension(prj, ".saia5pc") });
                Assert.True(main.pcd3Config.ReadConfigXML(bnp));
                main.pcd3Config.Standard = 2014;
                Assert.NotEqual(IntPtr.Zero, Field<TreeView>(main, "tv_Device").Handle);
                Assert.True(main.OpenProject(prj));
                // Only the recipients dialog is answered; any other dialog is closed by Answer's
                // fallback.
                Answer(() => new UploadMerge(main.pcd3Config).Run(main), f =>
                {
                    if (f is UploadMergeRecipients)
                        f.DialogResult = DialogResult.OK;
                });
                Assert.Contains(Server(main).ObjList.Cast<PCD3Object>(), o => o.GetAddr() == "AV 4");
                // After the run no temp folder may remain beside the project.
                Assert.False(Directory.Exists(Path.Combine(Path.GetDirectoryName(prj), "temp")));
            });
        }

        [Fact]
        public void NewProjectMakesANewServerDevice()
        {
            Ui(() =>
            {
                string prj = CopyExample();
                var main = Open(prj);
                // A new project asks for its server device in frmNewDevice, here Controller2 with
                // instance 1002.
                Answer(() => main.NewProject(), f =>
                {
                    var dlg = f as frmNewDevice;
                    if (dlg == null)
                        return;
                    dlg.tb_Name.Text = "Controller2";
                    dlg.ud_ID.Value = 1002;
                    Press(dlg, "OK");
                });
                // Afterwards the configuration holds exactly that one server device and no project
                // file name.
                var dev = main.pcd3Config.DeviceList.Cast<PCD3Device>().Single();
                Assert.True(dev.IsServer());
                Assert.Equal(1002, dev.nID);
                Assert.Equal("", main.pcd3Config.sPrjFile);
            });
        }

        [Fact]
        public void AboutShowsTheProfileFormat()
        {
            Ui(() =>
            {
                var main = NewMain();
                var infos = new List<string>();
                bool more = false;
                // A custom timer: the More Info click must run through BeginInvoke, so its dialog
                // opens inside the About box's loop instead of blocking a tick; more makes sure it
                // is clicked only once.
                var timer = new Timer { Interval = 100 };
                timer.Tick += (s, e) =>
                {
                    foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.Modal).ToList())
                    {
                        if (f is ABoutConfig)
                        {
                            infos.AddRange(AllControls(f).OfType<ListView>().Single().Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text));
                            f.Close();
                        }
                        else if (!more)
                        {
                            // "More Info" opens its dialog from the About box's own loop
                            more = true;
                            f.BeginInvoke((Action)(() => Field<Button>(f, "btMore").PerformClick()));
                        }
                    }
                };
                timer.Start();
                Call(main, "mi_Info_Click", null, EventArgs.Empty);
                timer.Dispose();
                Assert.Contains("1.5.0.16", infos);
            });
        }

        [Fact]
        public void DialogPropertyIsEditedInTheDatatypeEditor()
        {
            Ui(() =>
            {
                var main = OpenAt(t => t is PCD3Object o && o.GetAddr() == "SC-A 1", "Weekly Schedule");
                var sc = Server(main).ObjList.Cast<PCD3Object>().Single(o => o.GetAddr() == "SC-A 1");
                // Gives the schedule one entry on the first day and six empty days, so the cut
                // below has something to remove.
                sc.GetProperty("weekly-schedule").oValue = "(((08:00:00.00,21.5)),(),(),(),(),(),())";
                var seen = new List<string>();
                bool editorDone = false;
                var timer = new Timer { Interval = 100 };
                timer.Tick += (s, e) =>
                {
                    var f = Application.OpenForms.Cast<Form>().LastOrDefault(x => x.Visible && x.Modal);
                    // Handles each newly topmost dialog once: a tick that finds the same form as
                    // last recorded does nothing. The expected sequence is frmEditProperty, the
                    // datatype editor, then frmEditProperty again, which is three names.
                    if (f == null || (seen.Count > 0 && seen[seen.Count - 1] == f.GetType().Name))
                        return;
                    seen.Add(f.GetType().Name);
                    // The first frmEditProperty opens the editor; once the editor has been
                    // handled, the same dialog is confirmed with OK.
                    if (f is frmEditProperty && !editorDone)
                        // the "..." button opens the editor of the property's datatype
                        f.BeginInvoke((Action)(() => Field<Button>(f, "bu_Value").PerformClick()));
                    else if (f is frmEditProperty)
                        Press(f, "OK");
                    else
                    {
                        editorDone = true;
                        f.BeginInvoke((Action)(() =>
                        {
                            // Ctrl+X cuts Monday's entries
                            var week = AllControls(f).OfType<ListView>().Single();
                            // Selects the first day's row, sends Ctrl+X through the list's
                            // OnKeyDown, then confirms; the value must come back with all seven
                            // days empty.
                            week.Items[0].Selected = true;
                            Call(week, "OnKeyDown", new KeyEventArgs(Keys.Control | Keys.X));
                            Press(f, "OK");
                        }));
                    }
                };
                timer.Start();
                Call(main, "lv_Properties_DoubleClick", null, EventArgs.Empty);
                timer.Dispose();
                Assert.Equal(3, seen.Count);
                Assert.Equal("((),(),(),(),(),(),())", Value(sc, "weekly-schedule"));
            });
        }

        [Fact]
        public void HostAsksWhetherTheProjectIsEdited()
        {
            Ui(() =>
            {
                string prj = CopyExample();
                var main = Open(prj);
                // The project path goes to the host message as a global atom in lParam; the reply
                // is 1 for an unchanged project and 2 once it is marked changed.
                ushort atom = ApiKernel32.GlobalAddAtom(prj);
                Assert.Equal((IntPtr)1, Host(main, "Saia52.IsFileEdited", 0, atom));
                main.SetPrjModified(true);
                Assert.Equal((IntPtr)2, Host(main, "Saia52.IsFileEdited", 0, atom));
                ApiKernel32.GlobalDeleteAtom(atom);
            });
        }

        [Fact]
        public void CommandLineSplitsLikeWindows()
        {
            Ui(() =>
            {
                // A quoted path with a space stays one argument, and backslash-escaped quotes
                // inside quotes become literal quotes; an unterminated quote throws
                // ArgumentException.
                Assert.Equal(new[] { @"C:\P x\a.bnt", "b", "/ERROR=\"x y\"" }, CmdLineToArgvW.SplitArgs("\"C:\\P x\\a.bnt\" b \"/ERROR=\\\"x y\\\"\""));
                Assert.Throws<ArgumentException>(() => CmdLineToArgvW.SplitArgs("\"open"));
            });
        }

        [Fact]
        public void SaveWritesTheSymbolFilesAndLinksThemInTheDevice()
        {
            Ui(() =>
            {
                string prj = CopyExample();
                string example = File.ReadAllText(prj);
                // Adds a trend log TR 1 with an hdlog-entry symbol just ahead of the client device
                // section [2001.DE 2001].
                File.WriteAllText(prj, example.Replace("[2001.DE 2001]", "[TR 1]\nobject-name = Log\nhdlog-entry = %(Log.Entry)\n\n[2001.DE 2001]"));
                string dir = Path.GetDirectoryName(prj), device = Path.ChangeExtension(prj, ".saia5pc");
                bool saved = false;
                var seen = Answer(() => Open(prj).PerformSaveProject(false, out saved), f => Press(f, "OK"));
                Assert.True(saved);
                Assert.Empty(seen);
                // Saving writes tab-separated symbol files for the trend log and the client
                // device, links both by name in the device file and shows no dialog.
                Assert.Contains("TrendlogPath\tPEQU\tTEXT", File.ReadAllLines(Path.Combine(dir, "Controller1_hdlog.sy5")));
                Assert.Contains("EXTN\tBAC.AHU.SupplyTemp.pv\tR\t; [2001]  [AI_CL 3] Present Value", File.ReadAllLines(Path.Combine(dir, "Controller1_cli.sy5")));
                Assert.Contains("Name=Controller1_hdlog.sy5", File.ReadAllLines(device));
                Assert.Contains("Name=Controller1_cli.sy5", File.ReadAllLines(device));

                // saved without the trend log and the client device, the files and their links go
                File.WriteAllText(prj, example.Substring(0, example.IndexOf("[2001.DE 2001]")));
                seen = Answer(() => Open(prj).PerformSaveProject(false, out saved), f => Press(f, "OK"));
                Assert.True(saved);
                Assert.Empty(seen);
                Assert.False(File.Exists(Path.Combine(dir, "Controller1_hdlog.sy5")));
                Assert.False(File.Exists(Path.Combine(dir, "Controller1_cli.sy5")));
                Assert.DoesNotContain("sy5", File.ReadAllText(device));
            });
        }

        /// <summary>
        /// The main form's thread as the configurator hands work to it: sent work runs at once,
        /// posted work once the message has been handled.
        /// </summary>
        private sealed class MainThread : System.Threading.SynchronizationContext
        {
            /// <summary>
            /// Post queues the callback instead of running it; Send is not overridden, so
            /// SynchronizationContext's own Send runs the callback at once on the caller.
            /// </summary>
            public readonly Queue<Action> Posted = new Queue<Action>();

            public override void Post(System.Threading.SendOrPostCallback d, object state)
            {
                Posted.Enqueue(() => d(state));
            }
        }

        /// <summary>
        /// Hands the host's message <paramref name="name"/> to the configurator's message window as
        /// the host sends it; what the window posts to the main form runs before the answer returns.
        /// </summary>
        private static IntPtr Host(frmPCD3Main main, string name, ushort wParam, ushort lParam)
        {
            // The form's context is replaced, so work the message window posts to the main form is
            // caught in the queue.
            var mess = Field<ReceivePg5V2Messages>(main, "_mess");
            var thread = new MainThread();
            main.m_context = thread;
            // RegisterWindowMessage returns the same id for the same name, so the window
            // recognises the message as the host's.
            var args = new object[] { Message.Create(mess.Handle, (int)ApiUser32.RegisterWindowMessage(name), (IntPtr)wParam, (IntPtr)lParam) };
            // WndProc takes its Message by ref, so Invoke writes the handled message back into
            // args[0], which is where the Result is read.
            Call(mess, "WndProc", args);
            // Posted work runs until the queue is empty, including work posted while the queue is
            // being drained.
            while (thread.Posted.Count > 0)
                thread.Posted.Dequeue()();
            return ((Message)args[0]).Result;
        }

        [Fact]
        public void HostSaveIfModifiedSavesTheProject()
        {
            Ui(() =>
            {
                string prj = CopyExample();
                var main = Open(prj);
                // Changes AI 1's symbol in memory and marks the project changed; SaveIfModified
                // must write that symbol to the file.
                Server(main).ObjList.Cast<PCD3Object>().First(o => o.GetAddr() == "AI 1").GetProperty("present-value").oValue = "%(Temp.Outdoor)";
                main.SetPrjModified(true);
                Host(main, "Saia52.SaveIfModified", 0, 0);
                Assert.Contains("%(Temp.Outdoor)", File.ReadAllText(prj));
            });
        }

        [Fact]
        public void HostAsksWhetherAnyFileChanged()
        {
            Ui(() =>
            {
                var main = Open(CopyExample());
                // The reply is 0 while nothing is changed and 1 after the project is marked
                // changed.
                Assert.Equal(IntPtr.Zero, Host(main, "Saia52.AnyChangedFiles", 0, 0));
                main.SetPrjModified(true);
                Assert.Equal((IntPtr)1, Host(main, "Saia52.AnyChangedFiles", 0, 0));
            });
        }

        [Fact]
        public void HostCommandLineOpensTheProject()
        {
            Ui(() =>
            {
                string prj = CopyExample();
                var main = NewMain();
                Assert.NotEqual(IntPtr.Zero, Field<TreeView>(main, "tv_Device").Handle);
                // DllImports is static, so the previous table is saved here and put back in
                // finally, even if the host call throws.
                var imports = PCD3Config.DllImports;
                PCD3Config.DllImports = new Dictionary<string, string> { { "SPGLIB", Path.Combine(Bin, "libSpglib52.so") } };
                try
                {
                    // The command line, quoted path and device file, is stored through
                    // PgGlobalAddMolecule and its handle passed as wParam.
                    Host(main, "Saia52.CommandLine", Pg5Api.PgGlobalAddMolecule(string.Format("\"{0}\" \"{1}\"", prj, Path.ChangeExtension(prj, ".saia5pc"))), 0);
                }
                finally
                {
                    PCD3Config.DllImports = imports;
                }
                Assert.Equal(prj, main.pcd3Config.sPrjFile);
                Assert.Equal(2, Field<TreeView>(main, "tv_Device").Nodes.Count);
            });
        }

        [Fact]
        public void HostErrorMessageSelectsTheObject()
        {
            Ui(() =>
            {
                var main = Open(CopyExample());
                // bLoad is set as in the compiler error test before the error message arrives.
                main.GetType().GetField("bLoad", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(main, true);
                // Both strings go as global atoms: the source in wParam and a compiler error line
                // in lParam.
                Host(main, "Saia52.ErrorMsg", ApiKernel32.GlobalAddAtom("SPM"), ApiKernel32.GlobalAddAtom("Error:Controller1.bnt:[AI 2]:present-value:symbol not defined"));
                Assert.Equal("AI 2", ((PCD3Object)Field<TreeView>(main, "tv_Device").SelectedNode.Tag).GetAddr());
                Assert.StartsWith("Error", Field<StatusBarPanel>(main, "sb_Info").Text);
            });
        }

        [Fact]
        public void HostXrefMessageSelectsTheSymbolsProperty()
        {
            Ui(() =>
            {
                var main = Open(CopyExample());
                var list = Field<ListView>(main, "lv_Properties");
                Assert.NotEqual(IntPtr.Zero, list.Handle);
                // The cross-reference line has the form of the .xref lines; it must select AI 2
                // and its present-value row in the property list.
                Host(main, "Saia52.XrefMsg", ApiKernel32.GlobalAddAtom("SPM"), ApiKernel32.GlobalAddAtom("Temp.Supply = Controller1.bnt: [AI 2]: present-value"));
                Assert.Equal("AI 2", ((PCD3Object)Field<TreeView>(main, "tv_Device").SelectedNode.Tag).GetAddr());
                Assert.True(((PCD3Property)list.SelectedItems[0].Tag).IsDefinition("present-value"));
            });
        }
    }
}
