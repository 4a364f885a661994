/*
 * Connects a WinForms ListView to clipboard copy, cut, paste and "paste here" commands, which are
 * triggered by Ctrl key shortcuts on the list and by the hosting DatatypeBaseForm's commands. The
 * manager reads and writes the clipboard as Unicode text, while the CopyPaste event subscriber
 * does the real work on the list data. Setting ListView runs Init, which hooks the list, the form
 * and its context menu. DeInit, reached through Dispose or by assigning another list, undoes that
 * wiring. CopyPasteEventArgs carries the operation kind and text between the manager and the
 * subscriber, plus a yes/no answer for paste checks.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace SBACnet_Datatype
{
    /// <summary>
    /// Does no clipboard data handling itself: each operation raises CopyPaste, and the handler
    /// fills or reads CopyPasteEventArgs.
    /// </summary>
    internal class ListViewCopyPasteManager : IDisposable 
    {
        #region Events

        /// <summary>
        /// Raised once per operation; the handler switches on Event, reads Epics for paste kinds,
        /// fills Epics for copy and sets ReturnValue for canPaste.
        /// </summary>
        internal event EventHandler<CopyPasteEventArgs> CopyPaste;

        #endregion Events

        #region Construction

        internal ListViewCopyPasteManager(ListView view)
        {
            ListView = view;
        }

        /// <summary>
        /// The flag is stored before ListView is assigned because the setter runs Init, which reads
        /// it to decide whether to subscribe the form's PasteHere.
        /// </summary>
        internal ListViewCopyPasteManager(ListView view,bool pasteHere) 
        {
            _hasPasteHere = pasteHere;
            ListView = view;
        }
        #endregion Construction


        #region Methods

        /// <summary>
        /// Shortcuts act only when a CopyPaste handler is attached, Ctrl is held and the event
        /// comes from the managed list.
        /// </summary>
        private void _listView_KeyDown(object sender, KeyEventArgs e)
        {
            if (CopyPaste != null)
            {
                if (e.Control)
                {
                    if (object.ReferenceEquals(sender, _listView))
                    {
                        // keep all keys consistent so that it is not
                        // necessary to define all of these!
                        #region Keys

                        switch (e.KeyCode)
                        {
                            case Keys.C: // copy
                                PerformCopy(); 
                                break;
                            case Keys.V: // paste
                                PerformPaste(false);
                                break;
                            case Keys.B: // paste here
                                PerformPaste(true);
                                break;
                            case Keys.X:// cut
                                PerformCut();
                                break;
                            // Ctrl+W is caught but does nothing here; select all is handled only
                            // through the form's SelectAll command.
                            case Keys.W:// select all
                                break;
                        }
                        #endregion Keys
                    }
                }
            }
        }
        /// <summary>
        /// Init this Instance
        /// </summary>
        /// <param name="value">The <see cref="ListView"/> this instance is for (or null if rendering instance unusable)</param>
        private void Init(ListView value)
        {
            // Assigning the same list again is a no-op, so handlers are never subscribed twice.
            if(!object.ReferenceEquals(_listView,value))
            {
                // The previous deInitial
                DeInit();

                _listView = value; // Set to new value

                // Initialize
                _orgMultiSelect = _listView.MultiSelect;
                // The list's own MultiSelect value is saved above so DeInit can restore it, since
                // cut and copy act on every selected item.
                _listView.MultiSelect = true;
                _listView.KeyDown += new KeyEventHandler(_listView_KeyDown);
                DatatypeBaseForm frm = FindForm();
                if (frm != null)
                {
                    frm.Cut += new EventHandler(form_Cut);
                    frm.Copy += new EventHandler(form_Copy);
                    frm.Paste += new EventHandler(form_Paste);
                    frm.SelectAll += new EventHandler(form_SelectAll);
                    if (_hasPasteHere)
                    {
                        frm.PasteHere += new EventHandler(form_PasteHere);
                    }
                    frm.Delete += new EventHandler(form_Delete);
                    // The form's shared context menu is attached to this list, and its Opening
                    // handler enables items based on this list's state.
                    _listView.ContextMenuStrip = frm.TheContextMenu;
                    _listView.ContextMenuStrip.Opening += new CancelEventHandler(TheContextMenuStrip_Opening);
                }
            }
        }

        /// <summary>
        /// Undo all stuff done in Init
        /// </summary>
        private void DeInit()
        {
            if (_listView != null)
            {
                _listView.MultiSelect = _orgMultiSelect;
                _listView.KeyDown -= new KeyEventHandler(_listView_KeyDown);
                DatatypeBaseForm frm = FindForm();
                if (frm != null)
                {
                    frm.Cut -= new EventHandler(form_Cut);
                    frm.Copy -= new EventHandler(form_Copy);
                    frm.Paste -= new EventHandler(form_Paste);
                    frm.Delete -= new EventHandler(form_Delete);
                    // Removing a PasteHere handler that was never added, because the flag was
                    // false, has no effect.
                    frm.PasteHere -= new EventHandler(form_PasteHere);
                }
                _listView.ContextMenuStrip = null;
                _listView = null;
            }
        }

        /// <summary>
        /// Prefom a copy operation
        /// </summary>
        private void PerformCopy()
        {
                // Epics starts out null; the handler is expected to fill it with the selected
                // items' text, and the clipboard is left unchanged if it stays null or empty.
                CopyPasteEventArgs e = new CopyPasteEventArgs(CopyPasteEvents.copy,null);
                CopyPaste(this, e);
                if (!string.IsNullOrEmpty(e.Epics))
                {
                    Clipboard.SetText(e.Epics, TextDataFormat.UnicodeText);
                }
        }

        /// <summary>
        /// Perfom a paste operation
        /// </summary>
        /// <param name="pasteHere">True vill paste at current position 
        /// False will no consider current position</param>
        private void PerformPaste(bool pasteHere)
        {
            if (Clipboard.ContainsText(TextDataFormat.UnicodeText))
            {
                if (CopyPaste != null)
                {
                    string epics = Clipboard.GetText(TextDataFormat.UnicodeText);
                    if (!string.IsNullOrEmpty(epics))
                    {
                        // The pastehere kind is chosen only if both the manager allows it and the
                        // caller asked for it. For example, Ctrl+B with HasPasteHere false raises
                        // a plain paste.
                        CopyPasteEventArgs e = new CopyPasteEventArgs(_hasPasteHere && pasteHere ?CopyPasteEvents.pastehere :CopyPasteEvents.paste, epics);
                        CopyPaste(this, e);
                    }
                }
            }
        }

        /// <summary>
        /// Perform a Cut operation
        /// </summary>
        private void PerformCut()
        {
            // Cut is a copy to the clipboard followed by a separate cut event. The handler
            // therefore sees two events, copy and then cut.
            this.PerformCopy();
            CopyPasteEventArgs e = new CopyPasteEventArgs(CopyPasteEvents.cut, null);
            CopyPaste(this, e);
        }


        /// <summary>
        /// Refelects whether a paste operation is possible
        /// The current Formatets used are:
        /// *** UnicodeText 
        /// </summary>
        /// <returns></returns>
        private bool CanPaste()
        {
            // With no handler attached the answer stays true. Otherwise a clipboard without
            // Unicode text gives false.
            bool ret = true;
                if (CopyPaste != null)
                {
                    if (Clipboard.ContainsText(TextDataFormat.UnicodeText))
                    {
                        CopyPasteEventArgs e = new CopyPasteEventArgs(CopyPasteEvents.canPaste, Clipboard.GetText(TextDataFormat.UnicodeText));
                        CopyPaste(this, e);
                        // ReturnValue defaults to false, so a handler that ignores canPaste leaves
                        // paste disabled.
                        ret = e.ReturnValue;
                    }
                    else
                        ret = false;
                }
            return ret;
        }
        /// <summary>
        /// Find the Form the Listview is located on
        /// </summary>
        /// <returns>The Form where the <see cref="ListView"/> is located</returns>
        private DatatypeBaseForm FindForm()
        {
            DatatypeBaseForm frm = null;
            if (_listView != null)
            {
                // The 'as' cast yields null when the list is on a form of another type, and Init
                // then skips all form and menu wiring.
                frm = _listView.FindForm() as DatatypeBaseForm;
            }
            return frm;
        }

        private void form_Cut(object sender, EventArgs e) { PerformCut(); }
        private void form_Copy(object sender, EventArgs e) { PerformCopy(); }
        private void form_Paste(object sender, EventArgs e) { PerformPaste(false); }
        private void form_PasteHere(object sender, EventArgs e) { PerformPaste(true); }
        private void form_Delete(object sender, EventArgs e)
        {
            if (CopyPaste != null)
            {
                // Delete reuses the cut event kind but skips the clipboard copy, so the handler
                // cannot tell Delete apart from the second half of a cut.
                CopyPaste(this, new CopyPasteEventArgs(CopyPasteEvents.cut,null));
            }
        }
        private void form_SelectAll(object sender, EventArgs e)
        {
            if (_listView != null)
            {
                // Selection is limited to the list that has input focus.
                if (_listView.Focused)
                {
                    foreach (ListViewItem item in _listView.Items)
                    {
                        item.Selected = true;
                    }
                }
            }
        }
        private void TheContextMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            // this also maps sender is null
            if (_listView != null)
            {
                // Runs only when the opening menu is this list's own menu. Items are matched by
                // the text of their Tag, and items with no Tag or an unknown Tag keep their state.
                if (object.ReferenceEquals(sender, _listView.ContextMenuStrip))
                {
                    // refelect whether there are items selected in the context menu
                    foreach (ToolStripMenuItem item in _listView.ContextMenuStrip.Items)
                    {
                        if (item.Tag != null)
                        {
                            switch (item.Tag.ToString())
                            {
                                case "cut":
                                case "copy":
                                case "delete":
                                    // Cut, copy and delete are enabled whenever at least one item
                                    // is selected. For example, with zero selected items all three
                                    // are greyed out.
                                    item.Enabled = _listView.SelectedItems.Count > 0;
                                    break;
                                case "paste":
                                    item.Enabled = CanPaste();
                                    break;
                                case "pastehere":
                                    // For a HideableToolStripMenuItem the manager also sets
                                    // HideWhenDisabled. When paste-here is off the item is
                                    // disabled and marked to hide, and when it is on the item
                                    // stays visible and follows CanPaste.
                                    HideableToolStripMenuItem tb = item as HideableToolStripMenuItem;
                                    if (tb != null)
                                    {
                                        if (_hasPasteHere)
                                        {
                                            tb.HideWhenDisabled = false;
                                            item.Enabled = CanPaste();
                                        }
                                        else
                                        {
                                            tb.HideWhenDisabled = true;
                                            item.Enabled = false;
                                        }
                                    }
                                    else
                                    {
                                        item.Enabled = CanPaste();
                                    }
                                    break;
                            } // switch (item.Tag.ToString())
                        }
                    }
                } // object.ReferenceEquals(sender, _listView.ContextMenuStrip)
            } // _listView != null
        }

        #endregion Methods


        #region IDisposable Members

        public void Dispose()
        {
            // Releases the list, form and menu wiring made in Init; the manager is not usable
            // after this.
            DeInit();
            GC.SuppressFinalize(this);
        }

        #endregion

        #region Properties
        /// <summary>
        /// Gets the <see cref="ListView"/> this manager manages operations for
        /// </summary>
        internal ListView ListView
        {
            get { return _listView; }
            private set { Init(value); }
        }

        /// <summary>
        /// Gets or sets whether pasting at the current position is supported
        /// </summary>
        internal bool HasPasteHere
        {
            get { return _hasPasteHere; }
            // Changing the flag after construction does not add or remove the form PasteHere
            // subscription made in Init. PerformPaste and the menu still read the flag on each
            // call.
            set { _hasPasteHere = value; }
        }

        #endregion Properties

        #region Fields

        /// <summary>
        /// The composited <see cref="ListView"/> manager operations for.
        /// </summary>
        private ListView _listView;
        /// <summary>
        /// The Original MultiSelect setting.
        /// </summary>
        private bool _orgMultiSelect;
        /// <summary>
        /// Reflects whether there can be Pasted at the current position
        /// </summary>
        private bool _hasPasteHere;

        #endregion Fields
    }

    #region CopyPasteEventHandling

    /// <summary>
    /// EventArgs used for CopyPaste events
    /// </summary>
    internal class CopyPasteEventArgs : EventArgs
    {
        #region ctor

        /// <summary>
        /// Create a new instance of this class
        /// </summary>
        /// <param name="evt">The <see cref="CopyPasteEvents"/> causing this event</param>
        internal CopyPasteEventArgs(CopyPasteEvents evt,string epics)
        {
            // Epics is null for copy and cut, and it holds the clipboard text for paste, pastehere
            // and canPaste.
            _epicsString = epics;
            _event = evt;
        }
        #endregion ctor

        #region Properties
        /// <summary>
        /// Used to set wether there can be used paste data
        /// </summary>
        internal bool ReturnValue
        {
            // Read back only for canPaste requests; it is ignored for the other operations.
            get { return _retVal;}
            set { _retVal = value;}
        }

        /// <summary>
        /// Works in both directions: it carries clipboard text to the handler for paste kinds, and
        /// it carries the handler's text back to the clipboard for copy.
        /// </summary>
        internal string Epics
        {
            get { return _epicsString; }
            set { _epicsString = value; }
        }
        internal CopyPasteEvents Event
        {
            get { return _event; }
        }

        #endregion Properties
        #region Fields
        private string _epicsString;
        private CopyPasteEvents _event;
        private bool _retVal;
        #endregion Fields
    }
    #endregion CopyPasteEventHandling
}
