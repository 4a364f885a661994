/*
 * Loads an INI-style text file into inherited shared state (the header comment text and a list of
 * sections, each holding key/value entries) and writes that state back out. Read clears that state
 * and then parses line by line. Comment lines seen before the first data line become the header
 * comment. Lines starting "#@" are parsed as data. "$skip"/"$endskip" comments hide the lines
 * between them. Malformed lines are counted and dropped. Write rebuilds the text from the same
 * state, and both methods report any exception as false.
 */
namespace DalmeVio
{	using ElveRo.PG5;
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Text;

	internal class BntIniFile : IniFile
	{
		#region Fields
		/// <summary>
		/// Count of lines dropped as malformed by the latest Read; reset at the start of each Read.
		/// </summary>
		int m_invalidLines = 0;
		#endregion Fields
		#region Methods
		/// <summary>
		/// Read ini-File
		/// </summary>
		/// <param name="sPath"></param>
		/// <returns></returns>
		public bool Read(string sPath)
		{
			m_sPath = sPath;
			#region FileComment
			m_sbFileComment.Length = 0;
			#endregion FileComment
			#region Temp
			m_sbTemp.Length = 0;
			#endregion Temp
			#region Sections
			m_listSections.Clear();
			#endregion Sections
			// Nesting depth of $skip blocks; data and comments are ignored while it is above zero.
			int skip = 0;
			m_invalidLines = 0;
			try
			{
				m_nLine = 0;
				// The final argument lets a byte order mark override Encoding.Default.
				using (StreamReader sr = new StreamReader(sPath, Encoding.Default, true))
				{
					// Stays true only until the first data line, so later comments are not added
					// to the header.
					bool bFileHeader = true;
					while ((m_sLine = sr.ReadLine()) != null)
					{
						m_nLine++;
						#region $skip
						// A result of -1 is treated as a blank line.
						int index = skipwhite(0);
						if (index == -1)
						{ // empty line
							continue;
						} // empty line
						#endregion $skip

						char chFirst = m_sLine[index];
						if (chFirst == '#' || chFirst == ';')
						{ // comment
							if (index >= m_sLine.Length)
							{ // empty line
								continue;
							} // empty line
							string s = m_sLine.Substring(index);
							// "#@key=value" loses its '#' and is parsed as an entry "@key"; Write
							// adds the '#' back.
							if (s.StartsWith("#@"))
							{
								m_sLine = m_sLine.Substring(index + 1);
								index = 0;
							} // property
							else
							{ // comment
								#region $skip
								// The whole rest of the line must equal "$skip" or "$endskip"
								// ignoring case, so trailing text defeats the match; a stray
								// $endskip at depth 0 is ignored.
								if (index + 1 < m_sLine.Length && m_sLine[index + 1] == '$')
								{ // $skip
									string s1 = m_sLine.Substring(index + 1);
									if (String.Compare(s1, "$skip", StringComparison.OrdinalIgnoreCase) == 0)
									{ // $skip
										skip++;
									} // $skip
									else if (String.Compare(s1, "$endskip", StringComparison.OrdinalIgnoreCase) == 0)
									{ // $endskip
										if (skip > 0)
										{
											skip--;
										}
									} // $endskip
								} // $skip

								if (skip > 0)
								{ // skipping
									continue;
								} // skipping
								#endregion $skip

								#region Filecomment

								// Example: ";$skip" raises the depth to 1 and is dropped, while
								// the matching ";$endskip" returns it to 0 and is then kept in the
								// header.
								if (bFileHeader)
								{ // still in file header
									m_sbFileComment.Append(m_sLine);
									m_sbFileComment.Append("\n");
								} // still in file header
								#endregion Filecomment
								continue;
							} // comment
						} // comment

						// data
						bFileHeader = false;

						#region $skip

						if (skip > 0)
						{ // skipping
							continue;
						} // skipping
						#endregion $skip

						// "[ name ] x" yields section "name"; text after ']' is ignored.
						if (chFirst == '[')
						{ // found section
							index = skipwhite(index + 1);
							if (index < 0)
							{ // invalid line
								m_invalidLines++;
								continue;
							} // invalid line
							int index2 = m_sLine.IndexOf(']', index);
							if (index2 == -1)
							{ // invalid line
								m_invalidLines++;
								continue;
							} // invalid line
							m_sbTemp.Length = 0;
							m_sbTemp.Append(m_sLine, index, index2 - index);
							trimwhite(ref m_sbTemp);
							SECTION section;
							section.sSection = m_sbTemp.ToString();
							section.listEntries = new List<ENTRYVALUE>();
							m_listSections.Add( section );
						}
						else
						{ // Entry
					
							// Entries need a preceding section to attach to.
							if (m_listSections.Count == 0)
							{ // invalid line
								m_invalidLines++;
								continue;
							} // invalid line
							// Only the first '=' splits: "a = b=c" gives key "a" and value "b=c".
							int nIndexEqual = m_sLine.IndexOf('=', index);
							if (nIndexEqual == -1)
							{ // invalid line
								m_invalidLines++;
								continue;
							} // invalid line
							ENTRYVALUE entry = new ENTRYVALUE();
							m_sbTemp.Length = 0;
							m_sbTemp.Append(m_sLine, index, nIndexEqual - index);
							trimwhite(ref m_sbTemp);
							entry.sEntry = m_sbTemp.ToString();
							m_sbTemp.Length = 0;
							m_sbTemp.Append(m_sLine, nIndexEqual + 1, m_sLine.Length - nIndexEqual - 1);
							trimwhite(ref m_sbTemp);
							entry.sValue = m_sbTemp.ToString();
							// The struct copy shares its entry list with the stored section, so
							// the Add reaches the list.
							SECTION sect = m_listSections[m_listSections.Count - 1];
							sect.listEntries.Add(entry);
						} // Entry
					} // while
				}
			}
			catch (Exception)
			{
				// Sections parsed before the failure stay in the list.
				return false;
			}
			return true;
		}
		public bool Write(string sPath)
		{
			if (m_listSections == null)
			{
				return false;
			}
			m_sPath = sPath;
			try
			{
				using (StreamWriter sw = new StreamWriter(sPath, false, Encoding.Default))
				{
					// Each stored header line already ends in "\n"; the extra WriteLine leaves a
					// blank line before the first section.
					if (m_sbFileComment != null && m_sbFileComment.Length > 0)
					{
						sw.Write(m_sbFileComment.ToString());
						sw.WriteLine();
					}
					for (int i = 0; i < m_listSections.Count; i++)
					{
						m_sbTemp.Length = 0;
						m_sbTemp.Append('[');
						m_sbTemp.Append(m_listSections[i].sSection);
						m_sbTemp.Append(']');
						sw.WriteLine(m_sbTemp.ToString());
						List<ENTRYVALUE> list = m_listSections[i].listEntries;
						for (int j = 0; j < list.Count; j++)
						{
							m_sbTemp.Length = 0;
							if (list[j].sEntry.StartsWith("@"))
							{
								m_sbTemp.Append("#" + list[j].sEntry);
							}
							else
							{
								m_sbTemp.Append(list[j].sEntry);
							}
							m_sbTemp.Append('=');
							m_sbTemp.Append(list[j].sValue);
							sw.WriteLine(m_sbTemp.ToString());
						}
						// A blank line separates each section from the next.
						sw.WriteLine();
					}
					sw.Close();
				}
			}
			catch (Exception)
			{
				return false;
			}
			return true;
		}
		#endregion Methods
	}
}
