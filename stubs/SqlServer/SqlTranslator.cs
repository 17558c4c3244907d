// Stands in for SQL Server: turns the few T-SQL forms the library sends into MariaDB's: drops
// (nolock) hints, "exec p a1, a2" becomes CALL p(a1, a2, NULL...), "select ... from p(args)"
// on a procedure p becomes CALL p(args, NULL...), and BEGIN/COMMIT/ROLLBACK TRANSACTION become
// START TRANSACTION/COMMIT/ROLLBACK. Everything else passes unchanged.
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace SqlServerStub
{
	public static class SqlTranslator
	{
		static readonly Regex s_NoLock = new Regex(@"(\bwith\s*)?\(\s*nolock\s*\)", RegexOptions.IgnoreCase);
		static readonly Regex s_Exec = new Regex(@"^\s*exec(ute)?\s+(?<name>[\w.\[\]]+)(?<args>([\s;].*)?)$",
			RegexOptions.IgnoreCase | RegexOptions.Singleline);
		static readonly Regex s_SelectFrom = new Regex(@"^\s*select\s.*?\sfrom\s+(?<name>[\w.\[\]]+)\s*\((?<args>.*)\)[\s;]*$",
			RegexOptions.IgnoreCase | RegexOptions.Singleline);
		static readonly Regex s_BareWord = new Regex(@"^[^\W\d]\w*$");
		static readonly Regex s_Tran = new Regex(@"^\s*(?<verb>begin|commit|rollback)\s+tran(saction)?[\s;]*$", RegexOptions.IgnoreCase);

		/// <summary>
		/// MariaDB's text for psSql. pfParamCount gives a procedure's parameter count, or -1 when
		/// no procedure has that name.
		/// </summary>
		public static string Translate(string psSql, Func<string, int> pfParamCount)
		{
			string lsSql = s_NoLock.Replace(psSql, " ");
			Match loMatch = s_Tran.Match(lsSql);
			if (loMatch.Success)
			{
				string lsVerb = loMatch.Groups["verb"].Value.ToUpperInvariant();
				return lsVerb == "BEGIN" ? "START TRANSACTION" : lsVerb;
			}
			loMatch = s_Exec.Match(lsSql);
			if (loMatch.Success)
			{
				List<string> laArgs = SplitArgs(loMatch.Groups["args"].Value.Trim().TrimEnd(';'));
				for (int i = 0; i < laArgs.Count; i++)
				{
					// T-SQL reads a bare word in an EXEC argument list as a string.
					if (laArgs[i].Equals("default", StringComparison.OrdinalIgnoreCase))
						laArgs[i] = "NULL";
					else if (s_BareWord.IsMatch(laArgs[i]) && !laArgs[i].Equals("null", StringComparison.OrdinalIgnoreCase))
						laArgs[i] = "'" + laArgs[i] + "'";
				}
				return Call(ProcName(loMatch.Groups["name"].Value), laArgs, pfParamCount);
			}
			loMatch = s_SelectFrom.Match(lsSql);
			if (loMatch.Success)
			{
				string lsName = ProcName(loMatch.Groups["name"].Value);
				if (pfParamCount(lsName) >= 0)
					return Call(lsName, SplitArgs(loMatch.Groups["args"].Value), pfParamCount);
			}
			return lsSql;
		}

		/// <summary>CALL name(args) with NULL for each missing trailing parameter.</summary>
		public static string Call(string psName, List<string> paArgs, Func<string, int> pfParamCount)
		{
			int lnCount = pfParamCount(psName);
			while (paArgs.Count < lnCount)
				paArgs.Add("NULL");
			return "CALL " + psName + "(" + string.Join(", ", paArgs) + ")";
		}

		/// <summary>A procedure name without brackets or owner ("[dbo].[p]" -> "p").</summary>
		public static string ProcName(string psName)
		{
			string lsName = psName.Replace("[", "").Replace("]", "");
			return lsName.Substring(lsName.LastIndexOf('.') + 1);
		}

		/// <summary>Splits an argument list at the commas outside quotes and parentheses.</summary>
		private static List<string> SplitArgs(string psArgs)
		{
			List<string> laArgs = new List<string>();
			if (psArgs.Trim().Length == 0)
				return laArgs;
			StringBuilder loArg = new StringBuilder();
			bool lbQuoted = false;
			int lnDepth = 0;
			foreach (char c in psArgs)
			{
				if (c == '\'')
					lbQuoted = !lbQuoted;	// a doubled '' flips twice and stays inside
				else if (!lbQuoted && c == '(')
					lnDepth++;
				else if (!lbQuoted && c == ')')
					lnDepth--;
				else if (!lbQuoted && lnDepth == 0 && c == ',')
				{
					laArgs.Add(loArg.ToString().Trim());
					loArg.Clear();
					continue;
				}
				loArg.Append(c);
			}
			laArgs.Add(loArg.ToString().Trim());
			return laArgs;
		}
	}
}
