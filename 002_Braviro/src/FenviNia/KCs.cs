namespace FenviNia
{
    // What SqlStatementBuilder.Execute runs: the insert, the update, the insert and on its failure the
    // update, or neither.
    enum Priority
    {
        Insert,
        Update,
        Default,
        Delete,
        Low = Insert,
        Normal = Insert,
        High = Update,
        Ninguna = Insert,
        PorCodigo = Update,
        c_update_records = Update,
        c_create_update_records = Default,
        c_delete_records = Delete
    }

    enum Phase
    {
        Initial,
        Middle,
        Final,
        Last
    }
}
