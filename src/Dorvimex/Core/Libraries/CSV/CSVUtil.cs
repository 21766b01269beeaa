/*
 * Loads, edits and saves comma-separated tables that are held in memory as dictionaries keyed by
 * column and row number, and caches loaded tables by path. CSVFile.ReadFile fills a two-way header
 * map and a row-to-cells grid from a UTF-8 file, and SaveFile writes the header and every row back
 * out. The Get methods answer only while a file name is set, but the Set and Add methods write
 * without that check. CSVManager puts a folder prefix on each name, reads each path once through
 * CSVFile, and returns the cached instance on later calls.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System;

namespace Dorvimex.Core.Libraries.CSV
{
	public class CSVFile
	{
		/// <summary>
		/// Path used by ReadFile and SaveContent. While it is empty, FileRead is false and every
		/// getter returns an empty result, until a file is read, created with NewFile or saved
		/// under a name.
		/// </summary>
		private string m_file = string.Empty;
		/// <summary>
		/// Maps column index to header text, and m_headerReverse maps the text back. If two columns
		/// share a header text, the reverse map keeps only the later column.
		/// </summary>
		private Dictionary<int,string> m_header = new Dictionary<int, string> ();
		private Dictionary<string,int> m_headerReverse = new Dictionary<string, int>();
		/// <summary>
		/// Maps row number to a sparse map of column number to cell text. A row may lack cells, and
		/// row numbers can have gaps because SetRow and SetGrid accept any index.
		/// </summary>
		private Dictionary<int, Dictionary<int, string>> m_grid = new Dictionary<int, Dictionary<int, string>> ();

		public CSVFile() { }

		public CSVFile(string file) { ReadFile(file); }

		public List<string> Headers
		{
			get{
				// Returns a copy of the values, so changing the returned list does not change the
				// table.
				return new List<string>(m_header.Values);
			}
		}

		public string CurrentFile { get {
				return m_file;
			} 
		}

		public bool FileRead {
			get {
				return m_file != string.Empty;
			}
		}

		public int Columns {
			get { return m_header.Count; }
		}

		public int Rows {
			get { return m_grid.Count; }
		}

		/// <summary>
		/// Starts an empty table bound to a path without touching the disk; nothing is written
		/// until SaveFile.
		/// </summary>
		public bool NewFile(string file)
		{
			m_file = file;
			m_header.Clear ();
			m_headerReverse.Clear ();
			m_grid.Clear ();
			return true;
		}

		private bool SaveContent()
		{
			// A table with no headers writes nothing, so SaveFile fails for it.
			if (m_header.Count == 0)
				return false;

			try {
				StreamWriter sw = new StreamWriter(m_file, false, Encoding.UTF8);

				//output header
				for (int i=0; i<m_header.Count; i++)
				{
					// Headers are written unquoted and looked up by index 0 to Count-1. A missing
					// index throws, the catch handles it, and the method returns false.
					if (i!=0)
						sw.Write(",");
					sw.Write(m_header[i]);
				}
				sw.Write("\r\n");

				//output rows
				foreach(Dictionary<int,string> row in m_grid.Values)
				{
					// Each row is written to the header width: cells beyond the last header are
					// dropped, and missing cells become empty fields.
					for (int j=0; j<m_header.Count; j++)
					{
						if (j!=0)
							sw.Write(",");
						if (row.ContainsKey(j))
						{
							string cell = row[j];
							// Every present cell is quoted and its inner quotes are doubled, so
							// the value a"b is written as "a""b", which ReadFile turns back into
							// a"b.
							cell = "\"" + cell.Replace("\"", "\"\"") + "\"";

							sw.Write(cell);
						}
					}
					sw.Write("\r\n");
				}
				sw.Close();

			} catch (Exception e) {
				return false;
			}

			return true;
		}

		public bool SaveFile(string file)
		{
			// An empty name saves to the current path, which works only once a path has been set.
			if (file == string.Empty) {
				if (FileRead == true)
					return SaveContent ();
				return false;
			}

			m_file = file;
			return SaveContent ();
		}

		/// <summary>
		/// COMMA means outside quotes, where a comma ends the cell; QUOTATION means inside quotes,
		/// where a comma is kept as text.
		/// </summary>
		private enum STATE {COMMA, QUOTATION};

		public bool ReadFile(string file)
		{
			// An empty argument rereads the current path. All maps are cleared first, so a failed
			// read leaves the table empty.
			if (file != string.Empty) m_file = file;
			m_header.Clear ();
			m_headerReverse.Clear ();
			m_grid.Clear ();
			try
			{
				// The first line read becomes the header and the second (the description line) is
				// skipped. Every later line is stored in m_grid from row 0, starting with the third.
				StreamReader sr = new StreamReader(m_file, Encoding.UTF8);
				string content = null;
				// The branches below test row >= 1 for data and row != 0 for the header, so a
				// start value of -1 sends the first line to the header and lets row 0 fall through
				// both.
				int row=-1;

				while((content = sr.ReadLine()) != null) //row
				{
					if (row >= 1)
						m_grid[row-1] = new Dictionary<int, string>();

					STATE state = STATE.COMMA;

					//CSV formatt
					string cell = string.Empty;
					int col = 0;

					// Runs once per physical line, and repeats only while a quoted cell is still
					// open at the line end. It then reads the next line into content, and the text
					// gathered so far stays in cell.
					while (true)
					{
						int i = 0;
						// oldend is the index of the last comma or quote handled, so
						// Substring(oldend+1, i-oldend-1) is the plain text since then.
						int oldend = -1;
						for (i=0; i<content.ToCharArray().Length; i++)//column
						{
							char ch = content.ToCharArray()[i];

							if (ch == ',')
							{
								if (state == STATE.COMMA)
								{
									if (row >= 1)
										m_grid[row-1][col] = cell + content.Substring(oldend+1, i-oldend-1);
									else if (row != 0)
									{
										m_header[col] = cell + content.Substring(oldend+1, i-oldend-1);
										m_headerReverse[m_header[col]]= col;
									}
									cell = string.Empty;
									oldend = i;
									col++;
								}
							}
							else if (ch == '\"')
							{
								if (state == STATE.COMMA)
								{
									state = STATE.QUOTATION;
									cell = string.Empty;
									// An opening quote discards the text gathered for this cell,
									// so characters between the previous comma and the quote are
									// lost.
									oldend = i;
								} else if (state == STATE.QUOTATION)
								{
									cell += content.Substring(oldend+1, i-oldend-1);
									// Inside quotes, a doubled quote adds one literal quote and
									// skips the second; a single quote closes the quoted part.
									if (i+1 < content.ToCharArray().Length &&
									    content.ToCharArray()[i+1] == '\"')
									{
										cell = cell + '\"';
										i ++;
									} else {
										state = STATE.COMMA;
									}
									oldend = i;
								}
							}
						}

						// When a line ends inside quotes, the text so far plus CRLF is kept, so a
						// multi-line cell keeps its line breaks as CRLF. If the file ends first,
						// ReadLine yields null, the next scan throws, and the read fails.
						if (state == STATE.QUOTATION)
						{
							//combine with next row
							cell = cell + content.Substring(oldend+1, i-oldend-1) + "\r\n";
						} else
						{
							// The last cell of a line has no comma after it, so it is stored here.
							if (row >= 1)
								m_grid[row-1][col] = cell + content.Substring(oldend+1, i-oldend-1);
							else if (row != 0)
							{
								m_header[col] = cell + content.Substring(oldend+1, i-oldend-1);
								m_headerReverse[m_header[col]]= col;
							}
							cell = string.Empty;
							oldend = i;
							col++;
						}
						if (state == STATE.QUOTATION)
							content = sr.ReadLine();
						else
							break;
					}

					row++;
				}

				sr.Close();

			} catch (Exception e) {
				// Clearing the path on any failure makes FileRead false, which is how OpenFile
				// detects the failed read.
				m_file = string.Empty;
				return false;
			}

			return true;
		}

		public bool AddHeader(string str)
		{
			// Appends at the index equal to the header count, which is the next column only when
			// columns 0 to Count-1 are all set.
			return SetHeader (Headers.Count, str);
		}

		public bool SetHeader(int column, string str)
		{
			// Overwrites the header at this column. The old text stays in the reverse map and
			// still resolves to this column.
			m_header [column] = str;
			m_headerReverse [str] = column;
			return true;
		}

		public string GetHeader(int column)
		{
			if (FileRead == false)
				return string.Empty;
			else
			{
				string header = string.Empty;
				if (m_header.TryGetValue(column, out header))
					return header;
				else
					return string.Empty;
			}
		}

		public int GetHeaderi(string header)
		{
			if (FileRead == false)
				return -1;
			else
			{
				int column = -1;
				if (m_headerReverse.TryGetValue(header, out column))
					return column;
				else
					return -1;
			}
		}

		public bool AddRow(List<string> rowString)
		{
			// Appends at index m_grid.Count, which is the next free row only while rows run from 0
			// with no gaps.
			return SetRow (m_grid.Count, rowString);
		}

		public bool AddRow(string[] rowString)
		{
			return AddRow (new List<string>(rowString));
		}

		public bool SetRow(int row, List<string> rowString)
		{
			if (m_grid.TryGetValue (row, out Dictionary<int, string> grids) == false) {
				grids = new Dictionary<int, string> ();
				m_grid [row] = grids;
			}
			// Cells beyond the list length keep their old values, so a shorter list does not clear
			// the rest of an existing row.
			for (int col = 0; col < rowString.Count; col++) {
				grids [col] = rowString [col];
			}
			
			return true;
		}

		public bool SetRow(int row, string[] rowString)
		{
			return SetRow (row, new List<string>(rowString));
		}

		public string[] GetRow(int row)
		{
			if (FileRead == false)
				return null;
			else
			{
				Dictionary<int, string> grids = null;
				if (m_grid.TryGetValue(row, out grids))
				{
					// The array is sized by the cell count but filled from column 0 up to the
					// first missing column, so after a gap the remaining slots stay null.
					string[] rowString = new string[grids.Count];
					string grid=null;
					for (int col = 0; grids.TryGetValue(col, out grid); col++)
					{
						rowString[col] = grid;
					}
					return rowString;
				}
				else
					return null;
			}
		}

		public bool SetGrid(int row, int column, string gridString)
		{
			if (m_grid.TryGetValue (row, out Dictionary<int, string> grids) == false) {
				grids = new Dictionary<int, string> ();
				m_grid [row] = grids;
			}

			grids [column] = gridString;
			return true;
		}

		public string GetGrid(int row, int column)
		{
			if (FileRead == false)
				return string.Empty;
			else
			{
				Dictionary<int, string> grids = null;
				if (m_grid.TryGetValue(row, out grids))
				{
					string grid = string.Empty;
					if (grids.TryGetValue(column, out grid))
						return grid;
					else
						return string.Empty;
				}
				else
					return string.Empty;
			}
		}

		public bool SetGrid(int row, string header, string gridString)
		{
			int column;
			// An unknown header name fails here rather than adding a column.
			if (m_headerReverse.TryGetValue(header, out column) == false)
				return false;
			return SetGrid (row, column, gridString);
		}

		public string GetGrid(int row, string header)
		{
			if (FileRead == false)
				return string.Empty;
			else
			{
				int column;
				if (m_headerReverse.TryGetValue(header, out column))
				{
					return GetGrid(row, column);
				}
				else
					return string.Empty;
			}
		}
	}

	public class CSVManager
	{
		/// <summary>
		/// Shared cache; the public constructor still allows separate caches.
		/// </summary>
		public static readonly CSVManager Instance = new CSVManager();

		private string m_folderPrefix = string.Empty;

		private Dictionary<string, CSVFile> m_files = new Dictionary<string, CSVFile>();

		public CSVManager()
		{
		}

		public string FolderPrefix
		{
			get
			{
				return m_folderPrefix;
			}
			set
			{
				m_folderPrefix = value;
				// Adds a trailing slash so getFullName can join by plain concatenation. The
				// default empty prefix has no slash, so names are used as given.
				if (!m_folderPrefix.EndsWith("/"))
				{
					m_folderPrefix = m_folderPrefix + "/";
				}
			}
		}

		private string getFullName(string file)
		{
			return m_folderPrefix + file;
		}

		public CSVFile OpenFile(string file)
		{
			string fileName = getFullName(file);

			// The cache key includes the prefix, so the same file under another prefix is a
			// separate entry.
			if (m_files.TryGetValue(fileName, out CSVFile csvFile)){
				return csvFile;
			}

			csvFile = new CSVFile(fileName);

			// Failed reads are not cached, so each later OpenFile reads the disk again and returns
			// null while the file stays unreadable.
			if (csvFile.FileRead == true)
			{
				m_files[fileName] = csvFile;
				return csvFile;
			}
			else
			{
				return null;
			}
		}

		public bool CloseFile(string file)
		{
			string fileName = getFullName(file);
			// Removes only the cached instance; the file on disk and any references callers still
			// hold are untouched.
			if (m_files.ContainsKey(fileName) == true)
			{
				m_files.Remove(fileName);
				return true;
			}
			return false;
		}
	}
}
