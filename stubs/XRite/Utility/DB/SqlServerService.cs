// Stand-in for the maker's XRite utility library: a SQL Server instance named by its Windows service.
using System;

namespace XRite.Utility.DB
{
	/// <summary>
	/// Accepts the service names Windows gives SQL Server: "MSSQLSERVER" for the default instance,
	/// "MSSQL$NAME" for the named instance NAME (the prefixes case-insensitive).
	/// </summary>
	public class SqlServerService
	{
		private const string DEFAULT_INSTANCE = "MSSQLSERVER";
		private const string NAMED_INSTANCE_PREFIX = "MSSQL$";

		private readonly string m_strInstanceName;

		/// <exception cref="ApplicationException">Not a SQL Server service name.</exception>
		public SqlServerService(string strServiceName)
		{
			if (DEFAULT_INSTANCE.Equals(strServiceName, StringComparison.OrdinalIgnoreCase))
				m_strInstanceName = DEFAULT_INSTANCE;
			else if (strServiceName != null && strServiceName.Length > NAMED_INSTANCE_PREFIX.Length &&
				strServiceName.StartsWith(NAMED_INSTANCE_PREFIX, StringComparison.OrdinalIgnoreCase))
				m_strInstanceName = strServiceName.Substring(NAMED_INSTANCE_PREFIX.Length);
			else
				throw new ApplicationException("[" + strServiceName + "] is not a SQL Server service.");
		}

		public string InstanceName
		{
			get { return m_strInstanceName; }
		}

		/// <summary>The instance name, as the instance list shows it and the settings keep it.</summary>
		public override string ToString()
		{
			return m_strInstanceName;
		}
	}
}
