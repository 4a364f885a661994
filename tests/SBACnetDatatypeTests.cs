/*
 * Drives the datatype editor dialogs the way DatatypeInterface.Edit opens them, each on its own
 * STA thread. A WinForms timer on that thread polls the open forms every 200 ms, records and
 * closes any message box, then runs an optional action on the visible editor and presses its OK or
 * Cancel button. Each test compares the value read back through GetPropertyValue with the
 * normalized string the editor should write. The bracket helpers of DatatypeBaseForm are checked
 * directly, and parse errors are matched against the localized resource texts of the editor
 * assembly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Threading;
using System.Windows.Forms;
using SBACnet_Datatype;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The datatype editors of 002, opened through DatatypeInterface as the configurator opens
    /// them (under Xvfb); a timer on the dialog's thread closes the message boxes and then the
    /// editor with OK (or Cancel).
    /// </summary>
    [Collection("WinForms")]
    public class SBACnetDatatypeTests
    {
        /// <summary>
        /// Looks message texts up by key in the editor assembly's resources, so
        /// MalformedValueIsReported compares against the text the user actually sees.
        /// </summary>
        private static readonly ResourceManager strings = new ResourceManager("SBACnet_Datatype.Strings.DtStrings", typeof(DatatypeInterface).Assembly);

        /// <summary>
        /// the controller paths and lists the configurator's getValueChoice hands in
        /// </summary>
        private static string[] Choice(string shortcut, string name)
        {
            // Both parameters are ignored, so every call gets the same eight paths.
            return new[] { "SRAM", "SL0FLASH", "SL1FLASH", "SL2FLASH", "SL3FLASH", "INTFLASH", "M1FLASH", "M2FLASH" };
        }

        /// <summary>
        /// Edits the value; returns the value read back afterwards (null when Edit's answer is not
        /// that of the button pressed: true for OK, false for Cancel). The texts of the message
        /// boxes shown go to messages; choice replaces the configurator's value lists.
        /// </summary>
        private static string Edit(DataType type, string value, List<string> messages = null, Action<DatatypeBaseForm> act = null, bool ok = true, DatatypeInterface.GetValueChoice choice = null)
        {
            // Stays null when Edit's answer differs from the expected button, which lets the tests
            // tell a wrong answer apart from an unchanged value.
            string result = null;
            // An exception thrown on the worker thread would otherwise be lost; it is kept here
            // and rethrown on the test thread after Join.
            Exception error = null;
            Thread thread = new Thread(() =>
            {
                try
                {
                    // Closed message boxes are collected so they can be disposed explicitly once
                    // Edit has returned.
                    List<Form> boxes = new List<Form>();
                    System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 200 };
                    timer.Tick += (s, e) =>
                    {
                        // Works on a snapshot, because closing a box changes Application.OpenForms
                        // while it is being searched.
                        List<Form> forms = Application.OpenForms.Cast<Form>().ToList();
                        // only the message boxes (Mono's hold their text in msgbox_text)
                        Form box = forms.FirstOrDefault(f => f.Visible && f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance) != null);
                        // One box is handled per tick, and the tick then returns, so the editor is
                        // never closed while a box is still waiting.
                        if (box != null)
                        {
                            messages?.Add((string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box));
                            boxes.Add(box);
                            box.Close();
                            return;
                        }
                        // While nothing or something other than a DatatypeBaseForm is the last
                        // open form, the cast yields null and the timer keeps polling.
                        DatatypeBaseForm dlg = forms.LastOrDefault() as DatatypeBaseForm;
                        if (dlg != null && dlg.Visible)
                        {
                            // Stopped before act runs, so this handler neither closes a sub-editor
                            // that act opens nor clicks the editor's button a second time.
                            timer.Stop();
                            act?.Invoke(dlg);
                            ((Button)(ok ? dlg.AcceptButton : dlg.CancelButton)).PerformClick();
                        }
                    };
                    // Started before Edit is called, since Edit only returns after the dialog has
                    // been closed from a later tick.
                    timer.Start();
                    DatatypeInterface di = new DatatypeInterface("");
                    di.SetPropertyValue(value);
                    // Edit's answer must equal ok, true for OK and false for Cancel; only then is
                    // the value read back. The Choice method stands in when no choice is given.
                    if (di.Edit(type, null, false, choice ?? Choice, "") == ok)
                        result = di.GetPropertyValue();
                    timer.Dispose();
                    // disposed here, not by the finalizer (Mono lays out the owner from there)
                    boxes.ForEach(b => b.Dispose());
                }
                catch (Exception ex)
                {
                    error = ex;
                }
            });
            // WinForms dialogs need a single-threaded apartment.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            // Caps each editor at 30 seconds, so a dialog that never closes fails the test instead
            // of hanging the run.
            Assert.True(thread.Join(30000), "the editor did not close");
            if (error != null)
                throw error;
            return result;
        }

        /// <summary>
        /// Each row shows how the editor normalizes its input: Tue is written back as 2, a
        /// three-day week is padded to seven days, T/F letters of either case become 1/0, the path
        /// is upper-cased with a forward slash, and the bare 5 of the priority array is wrapped as
        /// (5).
        /// </summary>
        [Theory]
        [InlineData(DataType.BACnetDateTime, "((Tue,05-03-2024),(12:05:30.00))", "((2,05-03-2024),(12:05:30.00))")]
        [InlineData(DataType.BACnetWeeklyScheduleBinary, "(((08:00:00.00,1),(17:00:00.00,0)),(),((09:30:00.00,1)))", "(((08:00:00.00,1),(17:00:00.00,0)),(),((09:30:00.00,1)),(),(),(),())")]
        [InlineData(DataType.BACnetDevObjReference, "(analog-input,1),(device,5)", "((analog-input,1),(device,5))")]
        [InlineData(DataType.BACnetPriorityArrayAnalog, "(NULL,NULL,NULL,NULL,NULL,NULL,NULL,5,NULL,NULL,NULL,NULL,NULL,NULL,NULL,NULL)", "(NULL,NULL,NULL,NULL,NULL,NULL,NULL,(5),NULL,NULL,NULL,NULL,NULL,NULL,NULL,NULL)")]
        [InlineData(DataType.BACnetStatusFlags, "(T,F,f,t)", "(1,0,0,1)")]
        [InlineData(DataType.BACnetCharStringArray, "(\"a\", b)", "(\"a\",\"b\")")]
        [InlineData(DataType.TrendlogBuffer, "sl0flash:\\logs", "SL0FLASH:/logs")]
        [InlineData(DataType.BACnetNullableSchedValue, "[4]21.5", "[4] 21.5")]
        [InlineData(DataType.BACnetNullableSchedValueAnalog, "-5.5", "-5.5000")]
        [InlineData(DataType.BACnetNullableSchedValueUnsigned, "0", "0")]
        public void EditorGivesBackItsValueOnOk(DataType type, string value, string expected)
        {
            // ok defaults to true, so a null here means Edit did not report OK.
            Assert.Equal(expected, Edit(type, value));
        }

        /// <summary>
        /// After element 0 of two is deleted, only the second is left, still inside the list's
        /// outer brackets.
        /// </summary>
        [Theory]
        [InlineData(DataType.BACnetDestinationList, "(((1,1,1,1,1,0,0),(08:00:00.00),(17:00:00.00),([0] (device,5)),1,T,(1,1,1)),((0,0,0,0,0,1,1),(00:00:00.00),(23:59:59.99),([0] (device,6)),2,F,(1,0,0)))", "(((0,0,0,0,0,1,1),(00:00:00.00),(23:59:59.99),([0] (device,6)),2,F,(1,0,0)))")]
        [InlineData(DataType.BACnetCOVSubscriptionList, "(((([0] (device,5)),1),((analog-input,1),present-value),T,300,0.5),((([0] (device,6)),2),((analog-input,2),present-value),F,0))", "(((([0] (device,6)),2),((analog-input,2),present-value),F,0))")]
        public void ListEditorDeletesTheSelectedElement(DataType type, string value, string expected)
        {
            Assert.Equal(expected, Edit(type, value, act: dlg =>
            {
                // Single also checks that the editor has exactly one ListView among its direct
                // controls.
                dlg.Controls.OfType<ListView>().Single().Items[0].Selected = true;
                dlg.Controls.OfType<Button>().Single(b => b.Name == "bu_Del").PerformClick();
            }));
        }

        /// <summary>
        /// clicks the button of the editor; the editor it opens is closed with OK
        /// </summary>
        private static void ClickAndOkTheSubEditor(DatatypeBaseForm dlg, string button)
        {
            // A second timer on the same thread. It is armed before the click because closing the
            // sub-editor is driven only from its ticks.
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                // The sub-editor is any visible DatatypeBaseForm other than the editor itself.
                DatatypeBaseForm sub = Application.OpenForms.OfType<DatatypeBaseForm>().FirstOrDefault(f => f != dlg && f.Visible);
                if (sub != null)
                {
                    // Disposed before the click, so it does not tick again while the sub-editor is
                    // closing.
                    timer.Dispose();
                    ((Button)sub.AcceptButton).PerformClick();
                }
            };
            timer.Start();
            dlg.Controls.OfType<Button>().Single(b => b.Name == button).PerformClick();
        }

        /// <summary>
        /// Opening an element and pressing OK without changes must give back the input exactly.
        /// </summary>
        [Theory]
        [InlineData(DataType.BACnetAddressBindingList, "(((device,5),(1,0xC0A80001BAC0)))")]
        [InlineData(DataType.BACnetLogRecordList, "((((2,05-03-2024),(12:05:30.00)),([2] -5.5),(0,0,0,0)))")]
        public void ListEditorKeepsAnElementEditedWithOk(DataType type, string value)
        {
            Assert.Equal(value, Edit(type, value, act: dlg =>
            {
                dlg.Controls.OfType<ListView>().Single().Items[0].Selected = true;
                ClickAndOkTheSubEditor(dlg, "bu_Edit");
            }));
        }

        /// <summary>
        /// The list handed in has no SRAM entry, and the value must still come back unchanged.
        /// </summary>
        [Fact]
        public void TrendlogBufferOpensWithTheShippedFileSystemList()
        {
            // the three file systems of GalraRourator.bnp's FileSystem list
            Assert.Equal("SL0FLASH:/logs", Edit(DataType.TrendlogBuffer, "SL0FLASH:/logs", choice: (shortcut, name) => new[] { "INTFS", "SL0FLASH", "M1FLASH" }));
        }

        [Fact]
        public void ExceptionScheduleAddsASpecialEvent()
        {
            // Add opens an editor for a new special event, which is accepted with its defaults; it
            // is appended with a wildcard date (?,?-?-?), an empty time list and priority 1.
            string events = Edit(DataType.BACnetExceptionScheduleBinary, "(([0] ([0] ((?,05-03-2024))),((08:00:00.00,active)),16))",
                act: dlg => ClickAndOkTheSubEditor(dlg, "bu_Add"));
            Assert.Equal("(([0] ([0] ((?,05-03-2024))),((08:00:00.00,active)),16),([0] ([0] ((?,?-?-?))),(),1))", events);
        }

        [Fact]
        public void CancelLeavesTheValueUnchanged()
        {
            // Edit answers false for Cancel, so the initial value is read back even though the
            // first check box was cleared.
            Assert.Equal("(1,0,0,1)", Edit(DataType.BACnetStatusFlags, "(1,0,0,1)", act: dlg => dlg.Controls.OfType<CheckBox>().First().Checked = false, ok: false));
        }

        [Fact]
        public void WeeklyScheduleCopiesADayWithCtrlCAndPastesItIntoTheSelectedDay()
        {
            string week = Edit(DataType.BACnetWeeklySchedule, "(((08:00:00.00,1),(17:00:00.00,0)),(),(),(),(),(),())", act: dlg =>
            {
                ListView lv = dlg.Controls.OfType<ListView>().Single();
                // Context menu items are looked up by their Tag, not by their display text.
                Func<string, ToolStripItem> menu = tag => dlg.TheContextMenu.Items.Cast<ToolStripItem>().Single(i => (string)i.Tag == tag);
                lv.Items[0].Selected = true;
                // OnKeyDown is protected on Control, so it is called through reflection to
                // simulate Ctrl+C without real keyboard input.
                typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(lv, new object[] { new KeyEventArgs(Keys.Control | Keys.C) });
                lv.Items[0].Selected = false;
                lv.Items[1].Selected = true;
                // Pastes the copied Monday list into day 1, which is now the only selected item.
                menu("pastehere").PerformClick();
            });
            Assert.Equal("(((08:00:00.00,1),(17:00:00.00,0)),((08:00:00.00,1),(17:00:00.00,0)),(),(),(),(),())", week);
        }

        /// <summary>
        /// Both "---" and "" open an empty editor, whose empty form depends on the type: seven
        /// empty days, "()", or an empty string.
        /// </summary>
        [Theory]
        [InlineData(DataType.BACnetWeeklySchedule, "---", "((),(),(),(),(),(),())")]
        [InlineData(DataType.BACnetUIntArray, "", "()")]
        [InlineData(DataType.BACnetTimeValueList, "---", "")]
        public void EmptyValueOpensAnEmptyEditor(DataType type, string value, string expected)
        {
            Assert.Equal(expected, Edit(type, value));
        }

        [Fact]
        public void BracketHelpersSplitNestedSequences()
        {
            // Created without being shown, because the helpers only work on the strings they are
            // given.
            DatatypeBaseForm form = new DatatypeBaseForm();
            // Splits only at top-level commas, so commas inside brackets or quotes stay, and "[3]
            // 12.5" stays whole.
            Assert.Equal(new[] { "a", "(b,(c,d))", "\"e,f\"", "[3] 12.5" }, form.ScanSequence("a,(b,(c,d)),\"e,f\",[3] 12.5"));
            Assert.Equal("a,b", form.DeleteOuterBrackets("(a,b)"));
            Assert.Equal("", form.DeleteOuterBrackets("()"));
            // Left unchanged, because the first "(" closes before the end of the string.
            Assert.Equal("(a),(b)", form.DeleteOuterBrackets("(a),(b)"));
            // Every redundant pair is removed: both pairs around the time, but only the outer one
            // of "((a),(b))".
            Assert.Equal("12:05:30.00", form.DeleteUnusedBrackets("((12:05:30.00))"));
            Assert.Equal("(a),(b)", form.DeleteUnusedBrackets("((a),(b))"));
            // Returns the first group and the remainder; the remainder is null when only one group
            // exists.
            Assert.Equal(new[] { "(a)", "(b),(c)" }, form.ParseBrackets("(a),(b),(c)"));
            Assert.Null(form.ParseBrackets("(c)")[1]);
            Assert.Equal(2, form.GetNumberOfStartingOpenBrackets("((08:00:00.00,1))"));
            Assert.True(form.CheckBracketConsistency("(a,(b))"));
            Assert.False(form.CheckBracketConsistency("(a,(b)"));
            // A closing bracket before its opening one also counts as inconsistent.
            Assert.False(form.CheckBracketConsistency(")("));
            Assert.False(form.IsNumeric("?"));
        }

        /// <summary>
        /// The last but two row names a literal text rather than a resource key; GetString returns
        /// null for it, and the text itself is compared instead.
        /// </summary>
        [Theory]
        [InlineData(DataType.BACnetTimeStamp, "([0] (ab:cd))", "ERR_PARSE_TIME_STRING")]
        [InlineData(DataType.BACnetSpecialEvent, "(x)", "ERR_PARSE_SPEC_EVENT")]
        [InlineData(DataType.BACnetObjectIdentifier, "(analog-input)", "ERR_PARSE_OBJ_ID")]
        [InlineData(DataType.BACnetPriorityArrayAnalog, "(1,2,3)", "ERR_PARSE_PRIORITY_ARRAY")]
        [InlineData(DataType.BACnetStatusFlags, "(1,0)", "ERR_PARSE_STATUS_FLAGS")]
        [InlineData(DataType.BACnetFaultParameter, "([9] (1))", "Error in expression, cannot edit")]
        [InlineData(DataType.BACnetAccumulatorRecord, "(1,2)", "ERR_PARSE_ACCUMULATOR")]
        public void MalformedValueIsReported(DataType type, string value, string message)
        {
            List<string> messages = new List<string>();
            // The returned value is ignored; only the captured message texts matter.
            Edit(type, value, messages);
            Assert.Contains(strings.GetString(message) ?? message, messages);
        }
    }
}
