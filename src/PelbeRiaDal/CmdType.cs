using System;

namespace PelbeRiaDal
{
	/// <summary>
	/// How CDAL reads the text it is given. Every procedure alias runs "exec name args", the text
	/// aliases run the text as given, and TableValuedFunction runs "select * from name(args)".
	/// With no arguments the text runs as given, whatever the alias.
	/// </summary>
	public enum CmdType
	{
		StoredProcedure,
		StoreProcedure,
		StoreProc,
		SP,
		StoreProcedure_SP,
		Sql,
		SQL,
		Text,
		Text_T,
		SqlString,
		SqlQuery,
		SQLText,
		SQLStatement,
		Script,
		TableValuedFunction
	}
}
