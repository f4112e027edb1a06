using System;
using System.Windows.Forms;

using XRite.Utility;

namespace DBat
{
	/// <summary>
	/// Shows dialogs and messages over m_parent, marshaling most calls to the thread that created
	/// that control.
	/// </summary>
	public class DBatShower : GenericGUI.IErrorShower
	{
		protected Control m_parent;

		public DBatShower( Control parent )
		{
			m_parent = parent;
		}
		
		// A DBatShower must have an associated parent control
		// to be useful.
		protected DBatShower()
		{
		}

		#region IErrorShower Members

		public virtual Cursor Cursor
		{
			get
			{
				return m_parent.Cursor;
			}

			set
			{
				// Setting the cursor is marshaled to the control's creating thread; reading it
				// above is not.
				SynchronizedInvokeHelper.ExecuteOnCreateThread( m_parent, delegate()
				{
					m_parent.Cursor = value;
				});
			}
		}

		public virtual void PopupErrorMessageBox( Exception ex )
		{
			// Invoke re-enters this method on the UI thread, where InvokeRequired is false, so the
			// call recurses only once.
			if( m_parent.InvokeRequired )
				m_parent.Invoke( new PopupErrorMessageBoxDelegate( this.PopupErrorMessageBox ), new object[]{ ex });
			else
				MessageBox.Show( m_parent, ex.Message, ResourceBundleDBat.GetResourceBundle().GetString( "ERROR" ) );
		}

		private delegate void PopupErrorMessageBoxDelegate( Exception ex );

		public virtual void PopupErrorMessageBox( String strMessage )
		{
			// A null parent skips marshaling and shows the box without an owner.
			if( m_parent != null && m_parent.InvokeRequired )
				m_parent.Invoke( new PopupErrorMessageBoxStringDelegate( this.PopupErrorMessageBox ), new String[] { strMessage } );
			else
				MessageBox.Show( m_parent, strMessage, ResourceBundleDBat.GetResourceBundle().GetString( "ERROR" ) );
		}

		private delegate void PopupErrorMessageBoxStringDelegate( string errorMessage );

		/// <summary>
		/// Pop up a message box with Yes and No buttons
		/// </summary>
		/// <param name="strMessage">The message to show in the box.</param>
		/// <param name="strTitle">The title of the message box.</param>
		/// <returns>True if yes was clicked</returns>
		public virtual bool PopupYesNoMessageBox( String strMessage, String strTitle )
		{
			DialogResult result = DialogResult.None;
			SynchronizedInvokeHelper.ExecuteOnCreateThread( m_parent, delegate()
			{
				result = MessageBox.Show( m_parent, strMessage, strTitle, MessageBoxButtons.YesNo );
			});

			// Any result other than Yes, including a closed box, counts as No.
			return ( result == DialogResult.Yes ); 
		}

		public virtual bool PopupYesNoMessageBox( String[] alStrMessage, String strTitle )
		{
			// The dialog is built on the calling thread and only shown and disposed on the parent's thread.
			DlgYesNoWithAList dlg = new DlgYesNoWithAList();
			dlg.Text = strTitle;
			dlg.AddItems = alStrMessage;

			DialogResult result = DialogResult.None;
			SynchronizedInvokeHelper.ExecuteOnCreateThread( m_parent, delegate()
			{
				result = dlg.ShowDialog( m_parent );
				dlg.Dispose();
			});

			return ( result == DialogResult.Yes );
		}

		/// <summary>
		/// Semi-modal Dialog box pops up until the user dismisses it.
		/// </summary>
		/// <param name="strMessage">The message to show in the box</param>
		/// <param name="strTitle">The title to show in the box</param>
		public virtual void PopupMessageBox( string strMessage, string strTitle )
		{
			SynchronizedInvokeHelper.ExecuteOnCreateThread( m_parent, delegate()
			{
				MessageBox.Show( m_parent, strMessage, strTitle );
			});
		}

		public virtual void PopupMessageBox( string strMessage )
		{
			// Shown with an empty title.
			PopupMessageBox( strMessage, "" );
		}
        public void PopupMessageBoxWithTitle(string strMessage, string strTitle)
        {
            PopupMessageBox(strMessage, strTitle);
        }

        public bool PopupWarningMessageBoxWithTitle(string strMessage, string strTitle, ref bool bShowAgainNextTime)
        {
            PopupMessageBox(strMessage, strTitle);
            return true;
        }

		/// <summary>
		/// Returns null when the user cancels or picks nothing; with several picks only the first
		/// is kept.
		/// </summary>
		protected virtual string PopupFileDialog( FileDialog dialog, string fileFilter )
		{
			// Find out what files the user picks
			string[] fileNames = PopupFilesDialog( dialog, fileFilter );

			// Make sure we found some
			if( fileNames == null || fileNames.Length == 0 )
				return null;

			// We only want the first one
			return fileNames[0];
		}

		protected virtual String[] PopupFilesDialog( FileDialog dialog, string fileFilter )
		{
			dialog.Filter = fileFilter;
			// Puts the working directory back after the dialog closes, so later relative paths are
			// not affected by where the user browsed.
			dialog.RestoreDirectory = true;

			// Stays null unless the user presses OK.
			String[] fNames = null;

			SynchronizedInvokeHelper.ExecuteOnCreateThread( m_parent, delegate()
			{
				if( dialog.ShowDialog( m_parent ) == DialogResult.OK )
					fNames = dialog.FileNames;
			});

			return fNames;
		}

		public virtual string PopupOpenFileDialog( String strTitle, String strFileFilter )
		{
			OpenFileDialog openFileDialog = new OpenFileDialog();
			openFileDialog.Title = strTitle;
			return PopupFileDialog( openFileDialog, strFileFilter );
		}

		public virtual string PopupSaveFileDialog( string fileFilter, string strDefaultFileName )
		{
			SaveFileDialog saveFileDialog = new SaveFileDialog();
			saveFileDialog.FileName = strDefaultFileName;
			return PopupFileDialog( saveFileDialog, fileFilter );
		}

		/* Popup a folder browser dialog, starting at the directory path
		 */
		public virtual String PopupFolderDialog( String path )
		{
			// Returns String.Empty on cancel, unlike the file pickers, which return null.
			String folderPath = String.Empty;
			using( FolderBrowserDialog folderDlg = new FolderBrowserDialog() )
			{
				folderDlg.SelectedPath = path;
				if( folderDlg.ShowDialog( m_parent ) == DialogResult.OK )
					folderPath = folderDlg.SelectedPath;
			}
			return folderPath;
		}

		/* Popup the folder browser dialog dialog, starting at the rootFolder (by default, MyComputer)
		 */
		public virtual String PopupFolderDialog( Environment.SpecialFolder rootFolder )
		{
			String folderPath = String.Empty;
			using( FolderBrowserDialog folderDlg = new FolderBrowserDialog() { RootFolder = rootFolder } )
			{ 
				if( folderDlg.ShowDialog( m_parent ) == DialogResult.OK )
					folderPath = folderDlg.SelectedPath;
			}
			return folderPath;
		}
		#endregion
	}
}
