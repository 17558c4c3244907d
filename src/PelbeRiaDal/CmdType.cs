using System;

namespace PelbeRiaDal
{
	/// <summary>
	/// How CDAL reads the text it is given. StoredProcedure and Text run "exec name args", and
	/// TableValuedFunction runs "select * from name(args)". With no arguments the text runs as given.
	/// </summary>
	public enum CmdType
	{
		StoredProcedure,
		Text,
		TableValuedFunction
	}
}
