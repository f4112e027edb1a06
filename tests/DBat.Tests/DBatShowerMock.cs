/*
 * A test double for DBatShower. Each dialog and cursor change is recorded in public fields, and
 * the dialogs return answers the test presets instead of showing UI.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using DBat;

public class DBatShowerMock : DBatShower
{
    public ArrayList m_Cursor = new ArrayList();

    public string mOpenFile = "OpenFile";

    public string mSaveFile = "SaveFile";

    public Exception m_exPopupErrorMessageBox = null;
    public override void PopupErrorMessageBox(Exception ex)
    {
        m_exPopupErrorMessageBox = ex;
    }

    public DBatShowerMock()
        : base(null)
	{
	}

    public override Cursor Cursor
    {
        get
        {
            // The setter appends every assignment and the getter returns the latest. Setting Wait
            // then Default gives the list [Wait, Default], and reading returns Default. Reading
            // before any set throws, since the index is Count - 1 = -1.
            return (Cursor)m_Cursor[(m_Cursor.Count - 1)];
        }

        set
        {
            m_Cursor.Add(value);
        }
    }


    public bool m_bPopupYesNoMessageBox = false;

    public bool m_bPopupYesNoMessageBoxCalled = false;

    public string[] m_PopupYesNoMessageBox_arrJobDesc = null;
    public override bool PopupYesNoMessageBox(string[] arrJobDesc, string strTitle)
    {
        m_PopupYesNoMessageBox_arrJobDesc = arrJobDesc;
        m_bPopupYesNoMessageBoxCalled = true;
        // The answer defaults to false, so this behaves like "No" unless the test sets it.
        return m_bPopupYesNoMessageBox;
    }

    public int m_iPopupMessageBox = 0;
    public override void PopupMessageBox(string strMessage)
    {
        // Only the number of calls is counted, and the message is discarded.
        m_iPopupMessageBox++;
    }

    public string m_strTitle = null;
    public string m_strFileFilter = null;
    public bool mOpenDialogCalled;
    public override string PopupOpenFileDialog(string strTitle, string strFileFilter)
    {
        m_strTitle = strTitle;
        m_strFileFilter = strFileFilter;
        mOpenDialogCalled = true;
        return mOpenFile;
    }

    private string m_strDefaultFileName = null;
    public bool mSaveDialogCalled = false;
    public override string PopupSaveFileDialog(string fileFilter, string strDefaultFileName)
    {
        m_strDefaultFileName = strDefaultFileName;
        // This field is shared with PopupOpenFileDialog, so it holds the filter from whichever
        // dialog was called last.
        m_strFileFilter = fileFilter;
        mSaveDialogCalled = true;
        return mSaveFile;
    }
}
