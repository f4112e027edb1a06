// Stand-in for the maker's XRite utility library: a settings file in Windows INI format.
using System;
using System.Collections.Generic;
using System.IO;

namespace XRite.Utility.IniFile
{
	/// <summary>
	/// "[Section]" lines and "key=value" lines, names compared case-insensitively as Windows
	/// does. Every call reads the file again, so instances on one file see each other's writes.
	/// </summary>
	internal class FormattedINIFile : IFormattedINIFile
	{
		private readonly string m_strPath;

		public FormattedINIFile(string strPath)
		{
			m_strPath = strPath;
		}

		public string GetIniValue(string strSection, string strKey)
		{
			List<string> lines = new List<string>(File.ReadAllLines(m_strPath));
			int iLine = FindKey(lines, strSection, strKey);
			if (iLine < 0)
				return null;
			string strLine = lines[iLine];
			return strLine.Substring(strLine.IndexOf('=') + 1).Trim();
		}

		public void SetValue(string strSection, string strKey, string strValue)
		{
			List<string> lines = new List<string>(File.ReadAllLines(m_strPath));
			string strNewLine = strKey + "=" + strValue;
			int iLine = FindKey(lines, strSection, strKey);
			if (iLine >= 0)
			{
				lines[iLine] = strNewLine;
			}
			else
			{
				int iSection = FindSection(lines, strSection);
				if (iSection < 0)
				{
					lines.Add("[" + strSection + "]");
					lines.Add(strNewLine);
				}
				else
				{
					// After the section's last non-empty line.
					int iInsert = iSection + 1;
					for (int i = iSection + 1; i < lines.Count && !IsSection(lines[i]); i++)
						if (lines[i].Trim().Length > 0)
							iInsert = i + 1;
					lines.Insert(iInsert, strNewLine);
				}
			}
			File.WriteAllLines(m_strPath, lines);
		}

		#region Parsing
		private static bool IsSection(string strLine)
		{
			return strLine.TrimStart().StartsWith("[");
		}

		private static int FindSection(List<string> lines, string strSection)
		{
			for (int i = 0; i < lines.Count; i++)
			{
				string strLine = lines[i].Trim();
				if (IsSection(strLine) && strLine.EndsWith("]") &&
					strLine.Substring(1, strLine.Length - 2).Trim().Equals(strSection, StringComparison.OrdinalIgnoreCase))
					return i;
			}
			return -1;
		}

		private static int FindKey(List<string> lines, string strSection, string strKey)
		{
			int iSection = FindSection(lines, strSection);
			if (iSection < 0)
				return -1;
			for (int i = iSection + 1; i < lines.Count && !IsSection(lines[i]); i++)
			{
				string strLine = lines[i].TrimStart();
				int iEquals = strLine.IndexOf('=');
				if (!strLine.StartsWith(";") && iEquals > 0 &&
					strLine.Substring(0, iEquals).Trim().Equals(strKey, StringComparison.OrdinalIgnoreCase))
					return i;
			}
			return -1;
		}
		#endregion
	}
}
