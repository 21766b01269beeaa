/*
 * A static logging front end that forwards messages to three delegates the host sets. Errors and
 * warnings fall back to a less specific delegate when theirs is unset, and server activity lines
 * are formatted for the plain logger.
 */
using System.Diagnostics;

namespace Dorvimex.Core.Libraries
{
	/// <summary>
	/// Sends messages to delegates that are set from outside. Every call is removed at compile time
	/// unless DORVIMEX_DEBUG_LOG is defined.
	/// </summary>
	public class DorvimexLogger
	{
		public delegate void LogMsg (object msg);
		/// <summary>
		/// All three delegates are null until the host assigns them; while none is set, every call
		/// does nothing.
		/// </summary>
		public static LogMsg m_logger = null;
		public static LogMsg m_warnLogger = null;
		public static LogMsg m_errorLogger = null;

		private DorvimexLogger()
		{}

		[Conditional("DORVIMEX_DEBUG_LOG")]
		public static void Log(object msg)
		{
			if (m_logger != null)
			{
				m_logger(msg);
			}
		}

		[Conditional("DORVIMEX_DEBUG_LOG")]
		public static void LogError(object msg)
		{
			// Errors go to the first non-null delegate among the error, warning and plain loggers.
			if (m_errorLogger != null)
			{
				m_errorLogger("ERROR: " + msg);
			}
			else if (m_warnLogger != null)
			{
				m_warnLogger("ERROR: " + msg);
			}
			else if (m_logger != null)
			{
				m_logger("ERROR: " + msg);
			}
		}

		[Conditional("DORVIMEX_DEBUG_LOG")]
		public static void LogWarning(object msg)
		{
			if (m_warnLogger != null) 
			{
				m_warnLogger("ERROR: " + msg);
			}
			else if (m_logger != null)
			{
				m_logger ("ERROR: " + msg);
			}
		}

		[Conditional ("DORVIMEX_DEBUG_LOG")]
		public static void LogServerActivity(string id, string operation, params object[] parameters)
		{
			// Builds text such as "Player 7 moved with (1, 3)" from id 7, operation moved and
			// arguments 1, null, 3. Null arguments are skipped, and with no arguments the bracket
			// part is left out.
			if (m_logger != null)
			{
				string log = string.Empty;
                if (id != null && id != string.Empty)
                {
                    log += "Player " + id + " ";
                }
                else
                {
                    log += "Player ";
                }
				log += operation;
				if (parameters.Length > 0)
				{
					log += " with (";
					for (int i=0; i<parameters.Length; i++)
					{
						if (parameters[i] != null)
						{
							if (i != 0) log += ", ";
							log += parameters[i].ToString();
						}
					}
					log += ")";
				}
				m_logger(log);
			}
		}
	}

}
