using System;
using System.Windows.Forms;
using System.DirectoryServices;
using System.Collections;
using XRite.Utility.PercentComplete;
using XRite.Utility.DB;


namespace DatabaseAdmin
{
	/// <summary>
	/// Reads machine contents through the WinNT ADSI provider and reports each step to the progress
	/// model.
	/// </summary>
	public class ServerInformation
	{
		private PercentCompleteModel m_percentCompleteModel;
		
		public ServerInformation(PercentCompleteModel percentCompleteModel)
		{

			if(percentCompleteModel==null)
			{
				throw new ArgumentNullException("percentCompleteModel");
			}
			m_percentCompleteModel = percentCompleteModel;
		}
		#region "virtual" constructor
		/// <summary>
		/// This "virtual" constructor allows classes deriving from this one to find the correct constructor.
		/// This means it is not necessary to define a "create" method in the derived class to work a "virtual" constructor - 
		/// rather you need to call this constructor explicitely from the new derived class constructor and not call the base constructor.
		/// </summary>
		protected ServerInformation() {}
		#endregion

		/// <summary>
		/// The comparison is case-sensitive, so "(LOCAL)" is not mapped. Any other value, including
		/// an empty string, passes through unchanged.
		/// </summary>
		private string ConvertServerName( string strServerName )
		{
			//Cannot put MachineName into the connection string
			if( "(local)".Equals(strServerName))
				return System.Environment.MachineName;
			
			return strServerName;
		}
		#region Methods to discover properties of a machine
		#region Get All Services
		/// <summary>
		/// Progress goes 0, 10, 50, 100. A failure to bind the machine or start enumerating it is
		/// not caught here and reaches the caller.
		/// </summary>
		public virtual ArrayList GetSQLServersOnRemoteComputer(string strServerName)
		{
			if(strServerName==null)
			{
				throw new ArgumentNullException("strServerName");
			}
			strServerName = ConvertServerName(strServerName);

			this.m_percentCompleteModel.UpdateCompleteState(String.Format(DBat.ResourceBundleDBat.GetResourceBundle().GetString("Scanning Remote machine for SQL Servers [{0}]"), strServerName), 0);

			IEnumerator ie = null;
			this.m_percentCompleteModel.UpdateCompleteState(DBat.ResourceBundleDBat.GetResourceBundle().GetString("Discovering list of servers"), 10);
			DirectoryEntry compEntry = new DirectoryEntry("WinNT://" + strServerName);
			ie= compEntry.Children.GetEnumerator();
			ArrayList allServices = new ArrayList();

			this.m_percentCompleteModel.UpdateCompleteState(DBat.ResourceBundleDBat.GetResourceBundle().GetString("Processing the correct services"), 50);

			while (ie.MoveNext())
			{
				try
				{				
					DirectoryEntry deEntry = (DirectoryEntry)ie.Current;
					if(deEntry.SchemaClassName.Equals(@"Service"))
					{
						// An ApplicationException from the SqlServerService constructor only
						// leaves that service out of the list.
						try
						{
							SqlServerService svc = new SqlServerService(deEntry.Name);
							allServices.Add(svc);				
						}
						catch (ApplicationException)
						{
							//Not an exception, just moving onto the rest
						}
					}

				}	
				catch	{	
							//Another exception.
							//Intention: Just move onto the rest
						}
			}

			this.m_percentCompleteModel.UpdateCompleteState(DBat.ResourceBundleDBat.GetResourceBundle().GetString("Found all services"), 100);

			return allServices;
		}
		#endregion
		#region Get all NT User
		/// <summary>
		/// Local accounts come first as "server\name", then accounts of the current user's domain
		/// as "domain\name". A source that cannot be bound is skipped, so the list can be empty.
		/// Duplicates are kept.
		/// </summary>
		public virtual ArrayList GetNTUsersOnRemoteComputer(string strServerName)
		{
			if(strServerName==null)
			{
				throw new ArgumentNullException("strServerName");
			}
			strServerName = ConvertServerName(strServerName);

			this.m_percentCompleteModel.UpdateCompleteState(String.Format(DBat.ResourceBundleDBat.GetResourceBundle().GetString("Looking for NT Users on the remote machine [{0}]"), strServerName), 0);

			ArrayList allUsers = new ArrayList();
			IEnumerator ieDomain = null;
			IEnumerator ieLocal = null;
			string strDomainMachineName = null;
			string strLocalMachineName = null;
			bool bOkLocal = true;
			bool bOkDomain = true;
			//User
			string userDomain = System.Environment.GetEnvironmentVariable("USERDOMAIN");

			//First try to see if we can get a list from the domain;  use "userDomain" to check.
			try
			{
				DirectoryEntry compEntryTemp = new DirectoryEntry(@"WinNT://" + userDomain+@"/" + strServerName );
				ieDomain = compEntryTemp.Children.GetEnumerator();
			
				this.m_percentCompleteModel.UpdateCompleteState(String.Format(DBat.ResourceBundleDBat.GetResourceBundle().GetString("Discovering list from domain [{0}]"), userDomain), 50);

				DirectoryEntry compEntry = new DirectoryEntry(@"WinNT://" + userDomain );
				ieDomain= compEntry.Children.GetEnumerator();			

				// Set only after both domain bindings succeed, so it stays null whenever bOkDomain
				// is false.
				strDomainMachineName = userDomain;
			}
			catch
			{
				
				bOkDomain = false;
			}

			//Attempt to check if we can access the machine itself.
			//If we are accessing from a server in the domain, we can get an additional list.
			//If it is inside a domain, we cannot connect with the enumerator if we are not the administrator itself.
			// There might be a way to connect with a username/password combo.
			try
			{
                
				this.m_percentCompleteModel.UpdateCompleteState(String.Format(DBat.ResourceBundleDBat.GetResourceBundle().GetString("Discovering list from remote server [{0}]"), strServerName), 62);
				
				DirectoryEntry compEntryLocal = new DirectoryEntry(@"WinNT://" + strServerName);
				ieLocal = compEntryLocal.Children.GetEnumerator();
				// Stays null when binding fails. String.Format then shows an empty name in the 75
				// and 100 progress messages.
				strLocalMachineName = strServerName;
			}
			catch
			{		
				bOkLocal = false;
			}
			
			// Now go through these enumerators and fill up the list.
			DirectoryEntry deEntry;		
			
			this.m_percentCompleteModel.UpdateCompleteState(String.Format(DBat.ResourceBundleDBat.GetResourceBundle().GetString("List users from NT machine [{0}]"), strLocalMachineName), 75);
			
			if(bOkLocal)
			{
				// There is no try around either loop, so errors raised while iterating reach the
				// caller.
				while (ieLocal.MoveNext())
				{
					deEntry = (DirectoryEntry)ieLocal.Current;
					if(deEntry.SchemaClassName.CompareTo("User") == 0)
					{
						// For example, server "SRV01" and entry "Guest" give "SRV01\Guest".
						allUsers.Add(strLocalMachineName + "\\" + deEntry.Name);
					}
				}
			}
			
			if(bOkDomain)
			{
				while (ieDomain.MoveNext())
				{
					deEntry = (DirectoryEntry)ieDomain.Current;
					if(deEntry.SchemaClassName.CompareTo("User") == 0)
					{
						allUsers.Add(strDomainMachineName + "\\" + deEntry.Name);
					}
				}
			}	

			this.m_percentCompleteModel.UpdateCompleteState(String.Format(DBat.ResourceBundleDBat.GetResourceBundle().GetString("Found all users on NT machine [{0}]"), strLocalMachineName), 100);


			return allUsers;
		}
		#endregion
		#endregion
		


	}
}
