// Stand-in for the Windows ADSI WinNT provider of System.DirectoryServices (Mono's only knows
// LDAP). "WinNT://host" binds that machine: its children are one "Service" entry per SQL Server
// instance that answers a SQL Browser (SSRP) request sent to the host's UDP port 1434, named as
// Windows names SQL Server services, and, when the host is this machine, one "User" entry per
// account of this machine. Domains are not supported. Only the members the program calls.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;

namespace System.DirectoryServices
{
	public class DirectoryEntry
	{
		#region Members
		private const string PROVIDER_PREFIX = "WinNT://";
		private const int SSRP_PORT = 1434;
		private const int SSRP_TIMEOUT_MS = 1500;
		private const byte CLNT_UCAST_EX = 0x03;
		private const byte SVR_RESP = 0x05;
		private const string DEFAULT_INSTANCE = "MSSQLSERVER";
		// ERROR_BAD_NETPATH as an HRESULT, what ADSI throws for a path it can't bind.
		private const int E_BAD_NETPATH = unchecked((int)0x80070035);

		private readonly string m_strPath;
		private readonly string m_strName;
		private readonly string m_strSchemaClassName;
		#endregion

		public DirectoryEntry(string path)
		{
			m_strPath = path;
			m_strName = path.Substring(path.LastIndexOf('/') + 1);
			m_strSchemaClassName = "Computer";
		}

		private DirectoryEntry(string path, string strName, string strSchemaClassName)
		{
			m_strPath = path;
			m_strName = strName;
			m_strSchemaClassName = strSchemaClassName;
		}

		public DirectoryEntries Children
		{
			get { return new DirectoryEntries(this); }
		}

		public string Name
		{
			get { return m_strName; }
		}

		public string SchemaClassName
		{
			get { return m_strSchemaClassName; }
		}

		#region Binding
		/// <summary>
		/// Binds the path and lists its children: the host's SQL Server services, then this
		/// machine's accounts when the host is this machine.
		/// </summary>
		/// <exception cref="COMException">The path names no host that answers.</exception>
		internal List<DirectoryEntry> BindChildren()
		{
			string strHost = m_strPath.StartsWith(PROVIDER_PREFIX, StringComparison.Ordinal) ? m_strPath.Substring(PROVIDER_PREFIX.Length) : "";
			if (strHost.Length == 0 || strHost.Contains("/"))
				throw NetworkPathNotFound();

			IPAddress[] addresses;
			try
			{
				addresses = Dns.GetHostAddresses(strHost);
			}
			catch (SocketException)
			{
				throw NetworkPathNotFound();
			}
			if (addresses.Length == 0)
				throw NetworkPathNotFound();

			List<DirectoryEntry> children = new List<DirectoryEntry>();
			foreach (string strInstance in QueryInstances(addresses.FirstOrDefault(a => a.AddressFamily == AddressFamily.InterNetwork) ?? addresses[0]))
			{
				string strService = strInstance.Equals(DEFAULT_INSTANCE, StringComparison.OrdinalIgnoreCase) ? DEFAULT_INSTANCE : "MSSQL$" + strInstance;
				children.Add(new DirectoryEntry(m_strPath + "/" + strService, strService, "Service"));
			}
			if (IsThisMachine(strHost, addresses))
			{
				foreach (string strLine in File.ReadAllLines("/etc/passwd"))
				{
					int iColon = strLine.IndexOf(':');
					if (iColon > 0 && !strLine.StartsWith("#"))
					{
						string strUser = strLine.Substring(0, iColon);
						children.Add(new DirectoryEntry(m_strPath + "/" + strUser, strUser, "User"));
					}
				}
			}
			return children;
		}

		/// <summary>
		/// The instance names in the host's SSRP answer to CLNT_UCAST_EX: records of
		/// "key;value;" pairs, each record ending ";;".
		/// </summary>
		private static List<string> QueryInstances(IPAddress address)
		{
			byte[] reply;
			using (UdpClient client = new UdpClient(address.AddressFamily))
			{
				client.Client.ReceiveTimeout = SSRP_TIMEOUT_MS;
				try
				{
					client.Send(new byte[] { CLNT_UCAST_EX }, 1, new IPEndPoint(address, SSRP_PORT));
					IPEndPoint from = null;
					reply = client.Receive(ref from);
				}
				catch (SocketException)
				{
					throw NetworkPathNotFound();
				}
			}
			if (reply.Length < 3 || reply[0] != SVR_RESP)
				throw NetworkPathNotFound();

			int iLength = Math.Min(reply[1] | (reply[2] << 8), reply.Length - 3);
			List<string> instances = new List<string>();
			foreach (string strRecord in Encoding.ASCII.GetString(reply, 3, iLength).Split(new string[] { ";;" }, StringSplitOptions.RemoveEmptyEntries))
			{
				string[] fields = strRecord.Split(';');
				for (int i = 0; i + 1 < fields.Length; i += 2)
					if (fields[i].Equals("InstanceName", StringComparison.OrdinalIgnoreCase))
						instances.Add(fields[i + 1]);
			}
			return instances;
		}

		private static bool IsThisMachine(string strHost, IPAddress[] addresses)
		{
			if (strHost.Equals("localhost", StringComparison.OrdinalIgnoreCase) ||
				strHost.Equals(Environment.MachineName, StringComparison.OrdinalIgnoreCase))
				return true;
			List<IPAddress> localAddresses = NetworkInterface.GetAllNetworkInterfaces()
				.SelectMany(n => n.GetIPProperties().UnicastAddresses.Select(u => u.Address)).ToList();
			return addresses.Any(a => IPAddress.IsLoopback(a) || localAddresses.Contains(a));
		}

		private static COMException NetworkPathNotFound()
		{
			return new COMException("The network path was not found.", E_BAD_NETPATH);
		}
		#endregion
	}

	/// <summary>
	/// The children of an entry; the entry is bound when enumeration starts, so a path that
	/// can't be bound throws from GetEnumerator.
	/// </summary>
	public class DirectoryEntries : IEnumerable
	{
		private readonly DirectoryEntry m_parent;

		internal DirectoryEntries(DirectoryEntry parent)
		{
			m_parent = parent;
		}

		public IEnumerator GetEnumerator()
		{
			return m_parent.BindChildren().GetEnumerator();
		}
	}
}
