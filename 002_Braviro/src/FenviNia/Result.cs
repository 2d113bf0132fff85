namespace FenviNia
{
    enum Result
    {
        Success=0,
        // SqlStatementBuilder2 builds its insert for this one value, which every caller passes.
        INSERT = Success,
        Insert = Success,
        None = Success
    }



}//fin namespace
