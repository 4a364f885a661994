/*
 * Runs the add-on's commands end to end against files on disk and checks the files and messages
 * they leave. Because xUnit builds a new instance for each test, the constructor gives each test
 * its own project with a device folder Dev, a device file and a default index table that maps AI 3
 * to AI 7. It also sets the device path and ReassignIds on shared singletons. Each test writes its
 * input files with Dev, calls Params, which reads DDC_AddOn.ddc, and passes one command to Run.
 * Run drives a CmdsWorker to its end, records every message and answers every yes/no question with
 * the answer field.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using ElveRo.PG5.DDC_Add_On.Bacnet.Types;
using ElveRo.PG5.DDC_Add_On.Cmd;
using ElveRo.PG5.DDC_Add_On.Cmd.Params;
using ElveRo.PG5.DDC_Add_On.Common;
using ElveRo.PG5.DDC_Add_On.Common.Events;
using ElveRo.PG5.DDC_Add_On.Common.Properties;
using ElveRo.PG5.DDC_Add_On.DataAccess;
using ElveRo.PG5.DDC_Add_On.Worker;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The add-on's commands run through its worker the way Form1 joins them, on a device folder
    /// Proj/Dev of a fresh project.
    /// </summary>
    public class AddOnTests
    {
        /// <summary>
        /// The {0} placeholder sits inside the header section, so a test can add a header line such
        /// as "fix-fbox-ids = true"; with "" it leaves a blank line after the standard line.
        /// </summary>
        private const string DdcHeader = "# generated\n[header]\nstandard = 2014\n{0}\n[DE 10]\nobject-name = Dev\n\n";
        private readonly string device;
        private readonly DataManager data = new DataManager();
        /// <summary>
        /// Inform messages are stored as the message id followed by its arguments joined without a
        /// separator, and yes/no questions as their headline id only; this is why tests match
        /// message ids with StartsWith or Contains.
        /// </summary>
        private readonly List<string> messages = new List<string>();
        /// <summary>
        /// The answer given to every yes/no question the worker raises; No unless a test sets it
        /// before Run.
        /// </summary>
        private DialogResult answer = DialogResult.No;

        public AddOnTests()
        {
            string project = TestFiles.NewFolder();
            File.WriteAllText(Path.Combine(project, "Proj.saia5pj"), "[Project]\nName=Proj\n");
            device = Path.Combine(project, "Dev");
            Directory.CreateDirectory(device);
            File.WriteAllText(Path.Combine(device, "Dev.saia5pc"), "[Device]\nName=Dev\n");
            // This is the default index table; a test that needs other mappings overwrites the
            // file before calling Params.
            Dev("DDC_AddOn.ddc", "[IndexTable]\nAI,3=AI,7\n");
            // These singletons outlive the test instance, so a test that changes ReassignIds sets
            // it back itself.
            DeviceInfo.Instance.Path = device;
            SerializedSettings.Instance.BacnetProps.ReassignIds = true;
        }

        /// <summary>
        /// Returns the path of a file in the device folder, and when text is given, writes it
        /// first, overwriting any earlier file and creating subfolders such as WEB; the text uses
        /// bare "\n" line ends.
        /// </summary>
        private string Dev(string name, string text = null)
        {
            string path = Path.Combine(device, name);
            if (text != null)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.WriteAllText(path, text);
            }
            return path;
        }

        /// <summary>
        /// The device data and types as Form1 loads them; the types come from the profile, here
        /// two types written out.
        /// </summary>
        private BacnetParams Params()
        {
            // Only AI and BV are known here, each with three properties; a test that needs another
            // type adds it through param.Types after this call.
            var types = new BacnetTypes { UsedStandard = "2014" };
            types.AddType("AI", "analog-input", "Analog Input");
            types.AddType("BV", "binary-value", "Binary Value");
            foreach (var property in new[] { "object-name", "present-value", "description" })
            {
                types.AddPropertyToType("AI", property);
                types.AddPropertyToType("BV", property);
            }

            // The device file is read here, so Params must come after the test has written
            // DDC_AddOn.ddc.
            data.LoadDeviceData(Dev("DDC_AddOn.ddc"));
            data.LoadTypes("2014");
            data.Types.Update(types);
            data.UpdateTypes();
            return new BacnetParams
            {
                BacnetBntFile = Dev("BACnet.bnt"),
                BacnetDdcFile = Dev("DDC_BACnet.bnt"),
                DmsInFile = Dev("DDC_BACnet.dms"),
                DmsOutFile = Dev("Dev_BACnet.dms"),
                Types = data.Types,
                RelationTable = data.RelationTable,
                UpdateExisting = File.Exists(Dev("BACnet.bnt")),
                ReassignIds = data.ReassignIds,
                OverwriteProperties = true,
                UseBlackList = true
            };
        }

        private bool Run(BacnetParams param, AbstractCmd cmd)
        {
            var worker = new CmdsWorker(null, data, param);
            worker.Inform += (s, e) =>
            {
                if (e is InformEventArgs)
                {
                    var message = ((InformEventArgs)e).Message;
                    // A null argument list counts as empty, so a message without arguments is
                    // stored as its id alone.
                    messages.Add(message.MsgId + string.Concat(message.MsgArgs ?? new object[0]));
                }
                else if (e is VerificationYesNoEventArgs)
                {
                    // The headline is recorded before the answer is set, so a test can check which
                    // question was asked even when it answers No.
                    messages.Add(((VerificationYesNoEventArgs)e).Headline.MsgId);
                    ((VerificationYesNoEventArgs)e).Result = answer;
                }
            };
            bool result = false;
            var done = new ManualResetEvent(false);
            // Completed stores the outcome and signals the event that the wait loop below polls.
            worker.Completed += (s, success) => { result = success; done.Set(); };
            worker.AddCmd(cmd);
            // Mono posts every WinForms completion to the thread that first made such a context,
            // which may be another test's ended thread: let the worker end on the thread pool.
            SynchronizationContext.SetSynchronizationContext(new SynchronizationContext());
            // Execute returns before the work ends; completion comes only through Completed.
            worker.Execute();
            // With Form1 on this thread the worker reports its end through the thread's messages.
            var watch = System.Diagnostics.Stopwatch.StartNew();
            // Waits in 50 ms slices and pumps window messages between them, giving up after about
            // 30 seconds.
            while (!done.WaitOne(50) && watch.Elapsed.TotalSeconds < 30)
            {
                Application.DoEvents();
            }
            // WaitOne(0) checks without waiting, so a worker that never completed fails the test
            // here instead of hanging it.
            Assert.True(done.WaitOne(0));
            return result;
        }

        [Fact]
        public void UpdateBacnetMergesTheDdcFileIntoTheBntFile()
        {
            // DDC AI 3 is in the index table and lands on AI 7. AI 4 is not, so it gets the next
            // free id: BACnet.bnt already holds AI 7 and AI 8, giving AI 9.
            Dev("DDC_BACnet.bnt", string.Format(DdcHeader, "") +
                "[AI 3]\nobject-name = Room\npresent-value = Room temp (T1)||0.1\n\n" +
                "[AI 4]\nobject-name = Outside\npresent-value = Outside temp (T2)\n");
            Dev("BACnet.bnt", "# project\n[header]\nstandard = 2014\n\n[DE 10]\nobject-name = Dev\n\n" +
                "[AI 7]\nobject-name = Room old\npresent-value = Room temp (T1)||0.1\n\n" +
                "# old sensor\n[AI 8]\nobject-name = Old\n\n[\"x\".AI 1]\nkey = value\n");
            var param = Params();

            Assert.True(Run(param, new UpdateBacnetCmd(param)));

            string bnt = File.ReadAllText(Dev("BACnet.bnt"));
            // AI 7 takes the DDC object-name Room, and AI 9 follows with the new object.
            Assert.Contains("[AI 7]\nobject-name = Room\npresent-value = Room temp (T1)||0.1\n\n[AI 9]\nobject-name = Outside\n", bnt.Replace("\r", ""));
            // AI 8 has no DDC object behind it but stays with its comment, since fix-fbox-ids is
            // not set; the quoted-prefix section stays as well.
            Assert.Contains("# old sensor\n[AI 8]\nobject-name = Old\n", bnt.Replace("\r", ""));
            Assert.Contains("[\"x\".AI 1]\nkey = value", bnt.Replace("\r", ""));
            string deviceFile = File.ReadAllText(Dev("DDC_AddOn.ddc"));
            Assert.Contains("AI,3=AI,7", deviceFile);
            // The new mapping AI,4=AI,9 is written back to the device file.
            Assert.Contains("AI,4=AI,9", deviceFile);
            Assert.Contains("UPDATED : [AI 7]", File.ReadAllText(Dev("bacNetLog.txt")));
        }

        [Fact]
        public void FixedFboxIdsRemoveUnusedObjectsAndGiveNewObjectsTheNextFreeId()
        {
            // With fixed ids, AI 8 has no DDC object. The Yes answer to the @UnusedObjects
            // question removes it, and the new AI 5 then takes id 8, the freed next free id.
            Dev("DDC_BACnet.bnt", string.Format(DdcHeader, "fix-fbox-ids = true") +
                "[AI 3]\npresent-value = Room (T1)\n\n[AI 5]\npresent-value = New (T5)\n");
            Dev("BACnet.bnt", "[header]\nstandard = 2014\n\n[DE 10]\n\n[AI 7]\npresent-value = Room (T1)\n\n[AI 8]\npresent-value = Gone (T8)\n");
            answer = DialogResult.Yes;
            var param = Params();

            Assert.True(Run(param, new UpdateBacnetCmd(param)));

            Assert.Contains("@UnusedObjects", messages);
            string bnt = File.ReadAllText(Dev("BACnet.bnt")).Replace("\r", "");
            Assert.Contains("[AI 8]\npresent-value = New (T5)", bnt);
            Assert.DoesNotContain("Gone", bnt);
            Assert.Contains("REMOVED : [AI 8]", File.ReadAllText(Dev("bacNetLog.txt")));
        }

        [Fact]
        public void FixedIdsRewriteEachReferenceOnceWhenNewIdsAreOldIdsOfOthers()
        {
            // Chained mapping 3 to 7 and 7 to 9. Each reference must be rewritten once:
            // (analog-input,3) becomes 7 and must not then become 9, while (analog-input,7)
            // becomes 9.
            Dev("DDC_AddOn.ddc", "[IndexTable]\nAI,3=AI,7\nAI,7=AI,9\n");
            Dev("DDC_BACnet.bnt", string.Format(DdcHeader, "fix-fbox-ids = true") + "[AI 3]\n\n[AI 7]\n\n" +
                "[LO 1]\nmanipulated-variable-reference = ((analog-input,3),present-value)\ncontrolled-variable-reference = ((analog-input,7),present-value)\n");
            Dev("BACnet.bnt", "[header]\nstandard = 2014\n\n[DE 10]\n\n[AI 7]\n\n[AI 9]\n");
            var param = Params();
            param.Types.AddType("LO", "loop", "Loop");

            Assert.True(Run(param, new UpdateBacnetCmd(param)));

            string bnt = File.ReadAllText(Dev("BACnet.bnt")).Replace("\r", "");
            Assert.Contains("manipulated-variable-reference = ((analog-input,7),present-value)\ncontrolled-variable-reference = ((analog-input,9),present-value)", bnt);
        }

        [Fact]
        public void WithoutReassigningNewObjectsKeepTheirDdcIds()
        {
            // Both the global setting and the device option are off. The setting is restored
            // before the asserts, so a failing assert does not leave it off for other tests.
            SerializedSettings.Instance.BacnetProps.ReassignIds = false;
            Dev("DDC_AddOn.ddc", "[Options]\nReassignIds=false\n\n[IndexTable]\nAI,3=AI,7\n");
            Dev("DDC_BACnet.bnt", string.Format(DdcHeader, "") + "[AI 3]\npresent-value = Room (T1)\n\n[AI 4]\npresent-value = New (T4)\n");
            Dev("BACnet.bnt", "[header]\nstandard = 2014\n\n[DE 10]\n\n[AI 7]\npresent-value = Room (T1)\n");
            var param = Params();

            bool success = Run(param, new UpdateBacnetCmd(param));
            SerializedSettings.Instance.BacnetProps.ReassignIds = true;

            Assert.True(success);
            // AI 4 is not in the index table and keeps its own id, while the mapped AI 3 still
            // goes to AI 7.
            Assert.Equal("AI,4", param.RelationTable[ElveRo.PG5.DDC_Add_On.Bacnet.BacnetId.Parse("AI,4")].ToString());
            Assert.Equal("AI,7", param.RelationTable[ElveRo.PG5.DDC_Add_On.Bacnet.BacnetId.Parse("AI,3")].ToString());
        }

        [Fact]
        public void BlacklistedPropertiesKeepTheirBntValue()
        {
            // The blacklist marks AI.description, so the hand-written description in BACnet.bnt
            // must survive the merge.
            Dev("DDC_AddOn.ddc", "[IndexTable]\nAI,3=AI,7\n\n[UpdatePropertyBlacklist]\nBlacklistStandard=2014\nAI.description=ignore\n");
            Dev("DDC_BACnet.bnt", string.Format(DdcHeader, "") + "[AI 3]\npresent-value = Room (T1)\ndescription = generated\n");
            Dev("BACnet.bnt", "[header]\nstandard = 2014\n\n[DE 10]\n\n[AI 7]\npresent-value = Room (T1)\ndescription = by hand\n");
            var param = Params();

            Assert.True(Run(param, new UpdateBacnetCmd(param)));

            Assert.Contains("description = by hand", File.ReadAllText(Dev("BACnet.bnt")));
        }

        [Fact]
        public void UpdateBacnetFailsWithoutTheDdcFile()
        {
            // DDC_BACnet.bnt is never written here, so the command fails with @NoSuchFile and
            // creates no BACnet.bnt.
            var param = Params();

            Assert.False(Run(param, new UpdateBacnetCmd(param)));

            Assert.Contains(messages, m => m.StartsWith("@NoSuchFile"));
            Assert.False(File.Exists(Dev("BACnet.bnt")));
        }

        [Fact]
        public void UpdateDmsWritesTheTemplateWithTheNewIds()
        {
            // The comment line and the !Replace-BMO definition line must not reach the output; the
            // placeholders are filled in and AI 3 becomes AI 7 through the index table.
            Dev("DDC_BACnet.dms", "# comment\n!Replace-BMO=Site.Bldg.x\nobj //Replace-BMO// //Replace-BMO-Name// //Replace-(a)// (analog-input,3)\n");
            var param = Params();

            Assert.True(Run(param, new UpdateDmsCmd(param)));

            Assert.Equal(new[] { "obj Site:Bldg Site Bldg @ (analog-input,7)" }, File.ReadAllLines(Dev("Dev_BACnet.dms")));
        }

        [Fact]
        public void UpdateDmsReplacesEachIdOnceWhenNewIdsAreOldIdsOfOthers()
        {
            // Same chained mapping as the fixed-id test: each id in the template is replaced once,
            // giving 7 and 9, not 9 and 9.
            Dev("DDC_AddOn.ddc", "[IndexTable]\nAI,3=AI,7\nAI,7=AI,9\n");
            Dev("DDC_BACnet.dms", "obj (analog-input,3) (analog-input,7)\n");
            var param = Params();

            Assert.True(Run(param, new UpdateDmsCmd(param)));

            Assert.Equal(new[] { "obj (analog-input,7) (analog-input,9)" }, File.ReadAllLines(Dev("Dev_BACnet.dms")));
        }

        [Fact]
        public void UpdateAlarmingCopiesTheAlarmTextsOfEachList()
        {
            // The texts of lists L1 and L2 are copied onto matching keys. A key of such a list
            // that has no DDC text, MyName_2, is reset to "-", and the Title line is kept.
            Dev("DDC_Alarming.csv", "A.Alarm.L1.MyName_1;Pump fault\nA.Alarm.L2.MyName_1;Filter\n");
            Dev("WEB/SWebText.csv", "Title;Plant\nA.Alarm.L1.MyName_1;-\nA.Alarm.L1.MyName_2;old\nA.Alarm.L2.MyName_1;-\n");
            var param = new AlarmingParams { AlarmingFile = Dev("DDC_Alarming.csv"), SWebPath = Dev("WEB/SWebText.csv") };

            Assert.True(Run(null, new UpdateAlarmingCmd(param)));

            Assert.Equal(new[] { "Title;Plant", "A.Alarm.L1.MyName_1;Pump fault", "A.Alarm.L1.MyName_2;-", "A.Alarm.L2.MyName_1;Filter" },
                         File.ReadAllLines(Dev("WEB/SWebText.csv")));
        }

        [Fact]
        public void UpdateAlarmingFailsOnAListTheWebTextsLack()
        {
            // List L3 has no entry in the web texts, so the command fails with
            // @Alarming_UnknownList and leaves SWebText.csv unchanged.
            Dev("DDC_Alarming.csv", "A.Alarm.L3.MyName_1;Pump fault\n");
            Dev("WEB/SWebText.csv", "A.Alarm.L1.MyName_1;-\n");
            var param = new AlarmingParams { AlarmingFile = Dev("DDC_Alarming.csv"), SWebPath = Dev("WEB/SWebText.csv") };

            Assert.False(Run(null, new UpdateAlarmingCmd(param)));

            Assert.Contains(messages, m => m.StartsWith("@Alarming_UnknownList"));
            Assert.Equal("A.Alarm.L1.MyName_1;-", File.ReadAllText(Dev("WEB/SWebText.csv")).Trim());
        }

        /// <summary>
        /// The installed layout for the add-on: the suite's BACnet folder (the build's bin/BACnet)
        /// beside saialib52.dll.
        /// </summary>
        private static void InstallBACnetFolder()
        {
            // The folder of saialib52.dll; BACnet files from bin/BACnet, three levels up, are
            // copied beside it, overwriting any earlier copies.
            string apps = Path.GetDirectoryName(typeof(ElveRo.PG5.SaiaLib).Assembly.Location);
            Directory.CreateDirectory(Path.Combine(apps, "BACnet"));
            foreach (string file in Directory.GetFiles(Path.Combine(apps, "..", "..", "..", "bin", "BACnet")))
            {
                File.Copy(file, Path.Combine(apps, "BACnet", Path.GetFileName(file)), true);
            }
        }

        /// <summary>
        /// The configurator of the installed layout stops at its licence refusal (Enter answers
        /// it): the save step fails and the .bnt stays as it was.
        /// </summary>
        [Fact]
        public void BacnetSaveFailsAtTheConfiguratorsLicenceRefusal()
        {
            InstallBACnetFolder();
            string bnt = Dev("BACnet.bnt", "[header]\nstandard = 2014\n");
            var param = Params();
            bool ended = false;
            // A background thread calls XDisplay.PressEnter once a second until ended is set;
            // Volatile makes the flag written on the test thread visible to it.
            var enter = new Thread(() => { while (true) { Thread.Sleep(1000); if (Volatile.Read(ref ended)) break; XDisplay.PressEnter(); } }) { IsBackground = true };
            enter.Start();
            try
            {
                Assert.False(Run(param, new BacnetSaveCmd(param)));
            }
            finally
            {
                // Set and joined in finally, so the thread stops even when the assert fails.
                Volatile.Write(ref ended, true);
                enter.Join();
            }

            // The failure must not be reported as @ErrorDuringUpdate, and the .bnt text must be
            // unchanged byte for byte.
            Assert.DoesNotContain(messages, m => m.StartsWith("@ErrorDuringUpdate"));
            Assert.Equal("[header]\nstandard = 2014\n", File.ReadAllText(bnt));
        }

        [Fact]
        public void BacnetLinkLinksTheBntFileInTheDevice()
        {
            Dev("BACnet.bnt", "[header]\nstandard = 2014\n");
            var param = Params();

            Assert.True(Run(param, new BacnetLinkCmd(param)));

            // Linking writes a section with Name=BACnet.bnt and Linked=1 into the device file,
            // which IsFileLinked checks.
            Assert.True(FunctionPool.IsFileLinked("BACnet.bnt", device));
        }

        /// <summary>
        /// The project manager's build (the stand-in) runs the compiler of the installed layout,
        /// BACnet/ beside saialib52.dll; its end reaches the command through Form1.
        /// </summary>
        [Fact]
        public void CompileBacnetBuildsTheLinkedBntFile()
        {
            InstallBACnetFolder();
            // The device file links BACnet.bnt, so the build finds it; Dev.pcd is the device
            // folder's only .pcd file and is passed to the compiler with -s.
            Dev("Dev.saia5pc", "[Device]\nName=Dev\n\n[File1]\nName=BACnet.bnt\nLinked=1\n");
            Dev("Dev.5hw", "[Pcd]\nChkFwVer=1.28.0\nBacnetObjCount=500\nBacnetSRamSize=65536\n\n[MediaAssignment]\nRF64K=1\n");
            Dev("PCD.SCFG", "[BACnet]\nNCEnable=1\n");
            Dev("Dev.pcd", "ProgId=0x1\nProgCrc=0x2\nBuildDateTime=14.12.2026 09:00:00\nProjectName=Proj\nDeviceName=Dev\nRoomTemp R 101 ; room\n");
            Dev("DDC_BACnet.bnt", "[header]\nstandard = 2014\n");
            Dev("BACnet.bnt", "[header]\nstandard = 2014\n\n[DE 10]\nobject-name = \"Dev\"\napdu-timeout = 3000\napplication-software-version = \"1.0\"\n" +
                "max-apdu-length-accepted = 1476\nnumber-of-apdu-retries = 3\nsystem-status = 0\ndatabase-revision = 1\n\n[AI 7]\nobject-name = \"Room\"\n" +
                "present-value = %(RoomTemp)\ncov-increment = 0.5\nstatus-flags = (F,F,F,F)\nevent-state = 0\nout-of-service = F\nunits = 62\n");

            // The form is created and shown on the test thread before Run, and disposed once Run
            // returns.
            using (var form = new ElveRo.PG5.DDC_Add_On.Forms.Form1(device))
            {
                form.Show();
                Assert.True(Run(Params(), new CompileBacnetCmd()));
            }
            // BACnet.sbnt is the only sign of a successful build that the test checks.
            Assert.True(File.Exists(Dev("BACnet.sbnt")));
        }

        [Fact]
        public void DeviceDataLoadsIntoTheTypesAndIsSavedBack()
        {
            // The device file is written in loose form: option "f", lower-case "ai,3" and a next
            // free id of 12. The assertions below expect it saved back as "false", "AI,3=AI,7" and
            // "AI=13".
            Dev("DDC_AddOn.ddc", "[Options]\nReassignIds=f\n\n[IndexTable]\nai,3=AI,7\n\n[NextFreeIds]\nAI=12\n\n" +
                "[UpdatePropertyBlacklist]\nBlacklistStandard=2014\nAI.description=ignore\n");
            Params();

            Assert.Equal(12u, data.Types.GetNextTranslatedId("AI"));
            Assert.True(data.Types.IgnoreProperty("AI", "description"));
            // Set through the long type name analog-input, yet saved under the short name AI.
            data.Types.SetNextTranslatedId("analog-input", 13);
            data.SaveDeviceData(Dev("DDC_AddOn.ddc"));

            string file = File.ReadAllText(Dev("DDC_AddOn.ddc"));
            Assert.Contains("ReassignIds=false", file);
            Assert.Contains("AI,3=AI,7", file);
            Assert.Contains("AI=13", file);
            Assert.Contains("AI.description=ignore", file);
        }

        [Fact]
        public void BlacklistExportedToAFileImportsAgain()
        {
            Dev("DDC_AddOn.ddc", "[UpdatePropertyBlacklist]\nBlacklistStandard=2014\nBV.present-value=ignore\n");
            Params();
            string file = Dev("blacklist.ini");
            // The exported blacklist holds BV.present-value. The device file is then overwritten
            // without a blacklist and reloaded, so the property starts out not ignored.
            new BlacklistReaderWriter().Write(file, BacnetTypesHelper.ExtractBlackListData(data.Types));
            Dev("DDC_AddOn.ddc", "[IndexTable]\n");
            Params();
            Assert.False(data.Types.IgnoreProperty("BV", "present-value"));

            // Importing brings back BV.present-value only; the AI property of the same name stays
            // not ignored.
            BacnetTypesHelper.AddBlacklistData(data.Types, new BlacklistReaderWriter().Read(file));

            Assert.True(data.Types.IgnoreProperty("BV", "present-value"));
            Assert.False(data.Types.IgnoreProperty("AI", "present-value"));
        }
    }
}
