// Stand-in for the maker's XRite data transfer library: XRite.DataTransfer.ImportExportFile, a job
// file (.job): the job's project and name and its sheets, as XML.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace XRite.DataTransfer
{
    public class ImportExportFile
    {
        #region Fields
        private readonly string m_strProjectName;
        private readonly string m_strJobName;
        private readonly List<ImportExportSheet> m_sheets;
        #endregion

        internal ImportExportFile(string strProjectName, string strJobName, List<ImportExportSheet> sheets)
        {
            m_strProjectName = strProjectName;
            m_strJobName = strJobName;
            m_sheets = sheets;
        }

        internal string ProjectName
        {
            get { return m_strProjectName; }
        }

        internal string JobName
        {
            get { return m_strJobName; }
        }

        internal List<ImportExportSheet> Sheets
        {
            get { return m_sheets; }
        }

        #region Load and save
        /// <exception cref="InvalidDataException">the file is not a job file</exception>
        public static ImportExportFile Load(string strPath)
        {
            XElement job;
            try
            {
                job = XDocument.Load(strPath).Root;
            }
            catch (XmlException e)
            {
                throw new InvalidDataException(NotAJobFile(strPath), e);
            }
            if (job.Name != "Job" || job.Attribute("Project") == null || job.Attribute("Name") == null ||
                job.Elements("Sheet").Any(s => s.Attribute("Name") == null || s.Attribute("Date") == null))
            {
                throw new InvalidDataException(NotAJobFile(strPath));
            }
            return new ImportExportFile((string)job.Attribute("Project"), (string)job.Attribute("Name"),
                job.Elements("Sheet").Select(s => new ImportExportSheet(
                    (string)s.Attribute("Name"),
                    DateTime.Parse((string)s.Attribute("Date"), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind),
                    (string)s.Attribute("Data"))).ToList());
        }

        internal void Save(string strPath)
        {
            new XDocument(new XElement("Job",
                new XAttribute("Project", m_strProjectName),
                new XAttribute("Name", m_strJobName),
                m_sheets.Select(s => new XElement("Sheet",
                    new XAttribute("Name", s.Name),
                    new XAttribute("Date", s.Date.ToString("o", CultureInfo.InvariantCulture)),
                    s.Data == null ? null : new XAttribute("Data", s.Data))))).Save(strPath);
        }

        private static string NotAJobFile(string strPath)
        {
            return string.Format("File [{0}] is not a job file.", strPath);
        }
        #endregion
    }

    /// <summary>One sheet of a job file.</summary>
    internal class ImportExportSheet
    {
        public readonly string Name;
        public readonly DateTime Date;
        public readonly string Data;

        public ImportExportSheet(string strName, DateTime date, string strData)
        {
            Name = strName;
            Date = date;
            Data = strData;
        }
    }
}
