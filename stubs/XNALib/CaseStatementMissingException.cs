// Stand-in for the maker's XNALib (written from the game's calls, not from the original).
using System;

namespace XNALib
{
    /// <summary>Thrown by a switch that met a value it has no case for.</summary>
    public class CaseStatementMissingException : Exception
    {
        public CaseStatementMissingException()
            : base("A case statement is missing for this value.")
        {
        }
    }
}
