namespace FenviNia
{
    enum Result
    {
        Success=0,
        // InsertStatementBuilder builds its insert for this one value, which every caller passes.
        INSERT = Success,
        Insert = Success,
        None = Success
    }



}//fin namespace
